namespace ElleLix.AlarmGrid.UI {
    
    
    /// <summary>
    ///   Strongly-typed resource class for the EAC_Description resources: Descriptions of the configuration pages and their undo entries.
    ///   The resources are looked up under the base name ArchestrA.AlarmGrid.UI.EAC_Description, as StringUtil does.
    /// </summary>
    internal class EAC_Description {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal EAC_Description() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArchestrA.AlarmGrid.UI.EAC_Description", typeof(EAC_Description).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AlarmModeControl_Description {
            get {
                return ResourceManager.GetString("AlarmModeControl_Description", resourceCulture);
            }
        }

        internal static string Colors_Undo_Descrition {
            get {
                return ResourceManager.GetString("Colors_Undo_Descrition", resourceCulture);
            }
        }

        internal static string ColumnsDetail_Undo_Descrition {
            get {
                return ResourceManager.GetString("ColumnsDetail_Undo_Descrition", resourceCulture);
            }
        }

        internal static string QueryFilter_Undo_Descrition {
            get {
                return ResourceManager.GetString("QueryFilter_Undo_Descrition", resourceCulture);
            }
        }

        internal static string RuntimeBehavior_Undo_Descrition {
            get {
                return ResourceManager.GetString("RuntimeBehavior_Undo_Descrition", resourceCulture);
            }
        }

        internal static string TimeFormatAndZoneControl_Description {
            get {
                return ResourceManager.GetString("TimeFormatAndZoneControl_Description", resourceCulture);
            }
        }
    }
}
