/*
 * Supplies the Runtime Behavior entry for the grid's configuration pages. Each read of Control
 * creates a new RuntimeBehaviorControl and gives it the inherited grid reference. The name and
 * description come from localized strings looked up by fixed keys. The four image properties
 * return embedded normal and error icons in 48 and 16 pixel sizes.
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
    class RuntimeBehaviorConfigData : BaseConfigurationData
    {
        public RuntimeBehaviorConfigData(AlarmClient ControlGrid) : base(ControlGrid)
        {
        }

        #region IObjectConfigurationData Members

        /// <summary>
        /// A fresh control is built per read, so any settings made on one instance are not seen on
        /// another.
        /// </summary>
        public override ICustomConfigurationControl Control
        {
            get
            {
                RuntimeBehaviorControl control = new RuntimeBehaviorControl();

                // The grid is set through a property, not through the constructor as the time
                // settings entry does.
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
                // The display text depends on this resource key, and the name key follows the same
                // naming pattern.
                return StringUtil.GetDescription("RuntimeBehaviorControl_Description");
            }
        }

        public override string DisplayName
        {
            get
            {
                return StringUtil.GetDescription("RuntimeBehaviorControl_Name");
            }
        }

        public override Image LargeIcon
        {
            get
            {
                return Resources.Run_Time_Behavior_48x48;
            }
        }

        public override Image LargeIcon_Error
        {
            get
            {
                // The error icon resources are named differently from the normal ones, so both
                // names must be kept in step with the resource file.
                return Resources.Run_TimeBehaviorError_48x48;
            }
        }

        public override Image SmallIcon
        {
            get
            {
                return Resources.Run_Time_Behavior_16x16;
            }
        }

        public override Image SmallIcon_Error
        {
            get
            {
                return Resources.Run_TimeBehaviorError_16x16;
            }
        }

        #endregion
    }
}
