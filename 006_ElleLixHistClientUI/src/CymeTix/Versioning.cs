/*
 * Holds compile-time string constants for product, ownership, build configuration and version
 * numbers, gathered in one class that has no instances.
 */
#region Auto generated versioning code
using System.Reflection;

namespace CymeTix
{
    internal sealed class Versioning
    {
        public const string Company = "Northwind Traders";
        public const string Product = "Historian Client";
        public const string Copyright = "(c) 2014 Northwind Traders";
        public const string Trademark = "Fabrikam and ArchestrA are trademarks of Northwind Traders";
        public const string Configuration = "Release";
        /// <summary>
        /// Kept as strings, so leading zeros survive.
        /// </summary>
        public const string BuildNumber = "0933";
        public const string BuildMaintenanceNumber = "0";
        public const string AssemblyVersion = "5.0";

        /// <summary>
        /// Private, so the class cannot be instantiated.
        /// </summary>
        private Versioning()
        {
        }
    }
}
#endregion
