namespace ElleLix.AlarmGrid.UI {
    
    
    /// <summary>
    ///   Strongly-typed resource class for the EAC resources: General texts of the grid UI.
    ///   The resources are looked up under the base name ArchestrA.AlarmGrid.UI.EAC, as StringUtil does.
    /// </summary>
    internal class EAC {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal EAC() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArchestrA.AlarmGrid.UI.EAC", typeof(EAC).Assembly);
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
        
        internal static string ShelveCommentForm_ShelveTitle {
            get {
                return ResourceManager.GetString("ShelveCommentForm_ShelveTitle", resourceCulture);
            }
        }

        internal static string ShelveCommentForm_UnShelveTitle {
            get {
                return ResourceManager.GetString("ShelveCommentForm_UnShelveTitle", resourceCulture);
            }
        }

        internal static string StatusBar_Connected {
            get {
                return ResourceManager.GetString("StatusBar_Connected", resourceCulture);
            }
        }

        internal static string StatusBar_CurrentAlarms {
            get {
                return ResourceManager.GetString("StatusBar_CurrentAlarms", resourceCulture);
            }
        }

        internal static string StatusBar_HistoricalAlarms {
            get {
                return ResourceManager.GetString("StatusBar_HistoricalAlarms", resourceCulture);
            }
        }

        internal static string StatusBar_HistoricalAlarmsAndEvents {
            get {
                return ResourceManager.GetString("StatusBar_HistoricalAlarmsAndEvents", resourceCulture);
            }
        }

        internal static string StatusBar_HistoricalEvents {
            get {
                return ResourceManager.GetString("StatusBar_HistoricalEvents", resourceCulture);
            }
        }

        internal static string StatusBar_InProgress {
            get {
                return ResourceManager.GetString("StatusBar_InProgress", resourceCulture);
            }
        }

        internal static string StatusBar_NotConnected {
            get {
                return ResourceManager.GetString("StatusBar_NotConnected", resourceCulture);
            }
        }

        internal static string StatusBar_RecentAlarmsAndEvents {
            get {
                return ResourceManager.GetString("StatusBar_RecentAlarmsAndEvents", resourceCulture);
            }
        }

        internal static string Success_HistoryBlocks {
            get {
                return ResourceManager.GetString("Success_HistoryBlocks", resourceCulture);
            }
        }
    }
}
