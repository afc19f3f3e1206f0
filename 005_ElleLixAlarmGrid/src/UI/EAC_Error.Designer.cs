namespace ElleLix.AlarmGrid.UI {
    
    
    /// <summary>
    ///   Strongly-typed resource class for the EAC_Error resources: Error and warning texts.
    ///   The resources are looked up under the base name ArchestrA.AlarmGrid.UI.EAC_Error, as StringUtil does.
    /// </summary>
    internal class EAC_Error {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal EAC_Error() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("ArchestrA.AlarmGrid.UI.EAC_Error", typeof(EAC_Error).Assembly);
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
        
        internal static string Error_HidingLimitExceed {
            get {
                return ResourceManager.GetString("Error_HidingLimitExceed", resourceCulture);
            }
        }

        internal static string Error_HistoryBlocksConnection {
            get {
                return ResourceManager.GetString("Error_HistoryBlocksConnection", resourceCulture);
            }
        }

        internal static string Error_InvalidColumnSet {
            get {
                return ResourceManager.GetString("Error_InvalidColumnSet", resourceCulture);
            }
        }

        internal static string Error_InvalidSortSet {
            get {
                return ResourceManager.GetString("Error_InvalidSortSet", resourceCulture);
            }
        }

        internal static string Error_NoDBName {
            get {
                return ResourceManager.GetString("Error_NoDBName", resourceCulture);
            }
        }

        internal static string Error_NoServerName {
            get {
                return ResourceManager.GetString("Error_NoServerName", resourceCulture);
            }
        }

        internal static string Error_NoUserName {
            get {
                return ResourceManager.GetString("Error_NoUserName", resourceCulture);
            }
        }

        internal static string Warning_FilterLimitExceed {
            get {
                return ResourceManager.GetString("Warning_FilterLimitExceed", resourceCulture);
            }
        }

        internal static string Warning_ReSubscribe {
            get {
                return ResourceManager.GetString("Warning_ReSubscribe", resourceCulture);
            }
        }
    }
}
