/*
 * Build, product and component metadata held as compile-time string constants in two classes that
 * cannot be instantiated, with no logic or state.
 */
using System.Reflection;

namespace CymeTix
{
	internal sealed class Versioning
	{
		public const string Company = "Ixvoto Systems, Inc.";
		public const string Product = "Historian Client";
		public const string Copyright = "(c) 2014 Ixvoto Systems, Inc.";
		public const string Trademark = "Galleto and ArchestrA are trademarks of Ixvoto Systems, Inc.";
		public const string Configuration = "Release";

		/// <summary>
		/// Strings keep leading zeros; const values are compiled into callers, so changing one
		/// requires rebuilding them.
		/// </summary>
		public const string BuildNumber = "0933";
		public const string BuildMaintenanceNumber = "0";

		// the AssemblyVersion is listed below (must be in standard .NET form)
		public const string AssemblyVersion = "5.0";

		private Versioning()
		{
		}
	}
	internal sealed class ComponentVersioning
	{
		public const string ComponentVersion = "0036";
		public const string ComponentMaintenanceVersion = "0000";
		public const string ComponentName = "DundasWinChart";

		/// <summary>
		/// Private constructor, as in Versioning, blocks instances.
		/// </summary>
		private ComponentVersioning()
		{
		}
	}
}
