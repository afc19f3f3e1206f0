/*
 * Supplies the Time Format and Zone entry for the grid's configuration pages. Each read of Control
 * creates a new TimeFormatAndZoneControl. The inherited grid is passed to that control's
 * constructor. The text properties are localized lookups by fixed keys, and the icons are embedded
 * normal and error images in two sizes.
 */
using System.Drawing;

using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.PropertyControl;
using ElleLix.Visualization.GraphicLibraryPublic;
using ElleLix.AlarmGrid.Properties;

namespace ElleLix.AlarmGrid.UI.ConfigurationData
{
    class TimeFormatAndZoneConfigData : BaseConfigurationData
    {
        public TimeFormatAndZoneConfigData(AlarmClient ControlGrid) : base(ControlGrid)
        {
        }
        #region IObjectConfigurationData Members

        /// <summary>
        /// Every read constructs a new control, so callers must reuse the returned instance rather
        /// than reading the property again.
        /// </summary>
        public override ICustomConfigurationControl Control
        {
            get
            {
                // The grid goes in through the constructor, so the control has it before any of
                // its own initialization runs.
                TimeFormatAndZoneControl control = new TimeFormatAndZoneControl(m_gridcontrol);

                return control;
            }
        }

        #endregion

        #region IConfigurationData Members

        public override string Description
        {
            get
            {
                // The localized description is resolved on every read, not cached.
                return StringUtil.GetDescription("TimeFormatAndZoneControl_Description");
            }
        }

        public override string DisplayName
        {
            get
            {
                return StringUtil.GetDescription("TimeFormatAndZoneControl_Name");
            }
        }

        public override Image LargeIcon
        {
            get
            {
                return Resources.Time_Settings_48x48;
            }
        }

        public override Image LargeIcon_Error
        {
            get
            {
                // The error icons mirror the normal ones in 48 and 16 pixel sizes.
                return Resources.Time_Settings_Error_48x48;
            }
        }

        public override Image SmallIcon
        {
            get
            {
                return Resources.Time_Settings_16x16;
            }
        }

        public override Image SmallIcon_Error
        {
            get
            {
                return Resources.Time_Settings_Error_16x16;
            }
        }

        #endregion
    }
}
