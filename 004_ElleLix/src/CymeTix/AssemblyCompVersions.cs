/*
 * Compile-time string constants for the product's company, build and component version details,
 * grouped in two sealed classes that exist only to hold them.
 */
using System.Runtime.CompilerServices;

namespace CymeTix
{
    /// <summary>
    /// provide the timestamp of the main Acme installer
    /// </summary>
    sealed class Versioning
    {
		public const string Company = "MELNOVO Software, LLC";
        public const string Product = "ElleLix Common";
        public const string Copyright = "Copyright © 2019 MELNOVO Group plc and its subsidiaries. All rights reserved.";
        public const string Trademark = "Refer to https://sw.melnovo.com/legal/trademarks";
		public const string Configuration = "Release";

        //PBuildNumberFINAL
        public const string BuildNumber = "6300";
        //PBuildMaintenanceNumberFINAL
        public const string BuildMaintenanceNumber = "1512";
        //PBuildMaintenanceNumberFINAL
        public const string BldRevision = "6";

        /// <summary>
        /// The private constructor keeps the class from being instantiated, so its members are
        /// reached only as Versioning.Name.
        /// </summary>
        private Versioning(){}
    }

    /// <summary>
    /// Unlike Versioning, this class is public, so its constants are visible outside the assembly.
    /// </summary>
    public sealed class ComponentVersioning
    {
        /// <summary>
        /// These values are strings, so leading zeros such as in "0140" are kept.
        /// </summary>
        public const string ComponentVersion = "0140";
        public const string ComponentMaintenanceVersion = "0000";
        public const string ComponentName = "WidgetPackage";

        private ComponentVersioning() { }
    }
}
