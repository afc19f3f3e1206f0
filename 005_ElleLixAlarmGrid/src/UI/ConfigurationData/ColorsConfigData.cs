using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Properties;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.PropertyControl;
using ElleLix.Visualization.GraphicLibraryPublic;
using System.Drawing;

namespace ElleLix.AlarmGrid.UI.ConfigurationData
{
    /// <summary>
    /// The Colors Configuration Data Class
    /// </summary>
    internal class ColorsConfigData : BaseConfigurationData
    {
        /// <summary>
        /// Gets the control.
        /// </summary>
        /// <value>The control.</value>
        public override ICustomConfigurationControl Control
        {
            get
            {
                // A new ColorsControl is returned on every read. The grid is assigned after
                // construction, not through the constructor.
                ColorsControl obj = new ColorsControl();
                obj.GridControl = m_gridcontrol;
                return obj;
            }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        /// <returns></returns>
        public override string Description
        {
            get
            {
                // Both texts are looked up by resource key on each read rather than cached.
                return StringUtil.GetDescription("ColorsControl_Description");
            }
        }

        /// <summary>
        /// Gets the name of the display.
        /// </summary>
        /// <value>The name of the display.</value>
        /// <returns></returns>
        public override string DisplayName
        {
            get
            {
                return StringUtil.GetDescription("ColorsControl_Name");
            }
        }

        /// <summary>
        /// Gets the large icon.
        /// </summary>
        /// <value>The large icon.</value>
        /// <returns></returns>
        public override Image LargeIcon
        {
            get
            {
                // These four overrides replace the base class's generic page icons with the color
                // page images, normal and error, at 48 and 16 pixels.
                return Resources.Color_48x48;
            }
        }

        /// <summary>
        /// Gets the large icon_ error.
        /// </summary>
        /// <value>The large icon_ error.</value>
        /// <returns></returns>
        public override Image LargeIcon_Error
        {
            get
            {
                return Resources.Color_Error_48x48;
            }
        }

        /// <summary>
        /// Gets the small icon.
        /// </summary>
        /// <value>The small icon.</value>
        /// <returns></returns>
        public override Image SmallIcon
        {
            get
            {
                return Resources.Color_16x16;
            }
        }

        /// <summary>
        /// Gets the small icon_ error.
        /// </summary>
        /// <value>The small icon_ error.</value>
        /// <returns></returns>
        public override Image SmallIcon_Error
        {
            get
            {
                return Resources.Color_Error_16x16;
            }
        }

        /// <summary>
        /// Initializes a new instance of the ColorsConfigData class.
        /// </summary>
        /// <param name="ControlGrid">The control grid.</param>
        public ColorsConfigData(AlarmClient ControlGrid) :
            base(ControlGrid)
        { }
    }
}
