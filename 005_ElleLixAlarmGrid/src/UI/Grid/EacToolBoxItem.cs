namespace ElleLix.AlarmGrid.UI.Grid
{
    using System.Drawing;
    using ElleLix.AlarmGrid.UI.CommonWindows;
    using ElleLix.Visualization.GraphicLibraryPublic;

    /// <summary>
    /// The toolbox name and both 24x24 images come from the assembly resources, so changing them
    /// changes what the toolbox shows.
    /// </summary>
    public class EACToolboxItem : IaaToolBoxItem
    {
        #region IaaToolboxItem Specifics
        /// <summary>
        /// Gets the display name.
        /// </summary>
        public string DisplayName => ElleLix.AlarmGrid.Properties.Resources.EAC_Name;

        /// <summary>
        /// Gets the disabled image.
        /// </summary>
        public Image DisabledImage => ElleLix.AlarmGrid.Properties.Resources.Alarm_Grid_Disabled_24x24;

        /// <summary>
        /// Gets the enabled image.
        /// </summary>
        public Image EnabledImage => ElleLix.AlarmGrid.Properties.Resources.Alarm_Grid_24x24;
        #endregion
    }
}
