/*
 * Supplies the Query Filters entry for the alarm grid's configuration pages. Each read of Control
 * builds a new QueryFiltersControl and points it at the grid field inherited from the base class.
 * The name and description are localized strings looked up by fixed keys. The image properties
 * return embedded resources for the normal and error icons. Of the three entries shown, this is
 * the only one that also overrides the expand and collapse images.
 */
using System.Drawing;

using ElleLix.AlarmGrid.Common.Log;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.PropertyControl;
using ElleLix.Visualization.GraphicLibraryPublic;
using ElleLix.AlarmGrid.Properties;

namespace ElleLix.AlarmGrid.UI.ConfigurationData
{
    class QueryFiltersConfigData : BaseConfigurationData
    {
        public QueryFiltersConfigData(AlarmClient ControlGrid) : base(ControlGrid)
        {
        }

        #region IObjectConfigurationData Members

        /// <summary>
        /// Returns a new control on every read, so code that reads Control twice gets two separate
        /// instances and should keep the first reference.
        /// </summary>
        public override ICustomConfigurationControl Control
        {
            get
            {
                QueryFiltersControl control = new QueryFiltersControl();
                // The grid is assigned after construction, so the control has no grid until this
                // line runs.
                control.GridControl = m_gridcontrol;
               
                return control;
            }
        }

        #endregion

        #region IConfigurationData Members

        public override string Description
        {
            get
            {
                // The text comes from the localization lookup, so renaming the key here without
                // matching the resource leaves the page without its description.
                return StringUtil.GetDescription("QueryFilterControl_Description");
            }
        }

        public override string DisplayName
        {
            get
            {
                return StringUtil.GetDescription("QueryFilterControl_Name");
            }
        }

        public override Image LargeIcon
        {
            get
            {
                return Resources.Query_Filters_48x48;
            }
        }

        /// <summary>
        /// Error variants are separate images, kept in the same sizes as the normal icons.
        /// </summary>
        public override Image LargeIcon_Error
        {
            get
            {
                return Resources.Query_Filters_Error_48x48;
            }
        }

        public override Image SmallIcon
        {
            get
            {
                return Resources.Query_Filters_16x16;
            }
        }

        public override Image SmallIcon_Error
        {
            get
            {
                return Resources.Query_Filters_Error_16x16;
            }
        }

        /// <summary>
        /// Images for the 20-pixel expand and collapse toggles of the query filter section.
        /// </summary>
        public override Image QueryFilters_Expand
        {
            get { return Resources.Query_Filters_Expand20; }
        }

        public override Image QueryFilters_Collapse
        {
            get { return Resources.Query_Filters_Collapse20; }
        }
        #endregion
    }
}
