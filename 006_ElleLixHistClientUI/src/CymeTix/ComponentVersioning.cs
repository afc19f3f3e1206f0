/*
 * Holds compile-time string constants that identify this component and its version numbers.
 */
#region Auto generated versioning code

namespace CymeTix
{
    internal sealed class ComponentVersioning
    {
        public const string ComponentVersion = "0355";
        public const string ComponentMaintenanceVersion = "0000";
        public const string ComponentName = "TrendObject";

        /// <summary>
        /// Private, so the class is never instantiated.
        /// </summary>
        private ComponentVersioning()
        {
        }
    }
}
#endregion
