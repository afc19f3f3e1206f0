/*
 * Holds build and component identification as compile-time string constants in two sealed classes,
 * whose private constructors keep them from being instantiated, so callers read the constants
 * directly.
 */
namespace CymeTix
{
	/// <summary>
	/// Summary description for Versioning.
	/// </summary>
	public sealed class Versioning
	{
		//Options consts
		public const string				Company									= "MELNOVO Software, LLC";
		public const string				Product									= "MELNOVO Application Server Common";
		public const string				Copyright								= "© 2020 MELNOVO Group plc and its subsidiaries. All rights reserved.";
		public const string				Trademark								= "Refer to: https://sw.vendor.example/legal/trademarks";
		public const string				Configuration							= "Release";
		/// <summary>
		/// Build numbers are strings, so any numeric use needs parsing by the caller.
		/// </summary>
		public const string				BuildNumber								= "4050";
		public const string				BuildMaintenanceNumber					= "2206";
		public const string				BldRevision								= "3";

		private Versioning()
		{
		}
	}

	/// <summary>
	/// Summary description for ComponentVersion.
	/// </summary>
	public sealed class ComponentVersioning
	{
		/// <summary>
		/// Stored as strings, these versions keep their four-digit zero-padded form.
		/// </summary>
		public const string				ComponentVersion						= "0019";
		public const string				ComponentMaintenanceVersion				= "0000";
		public const string				ComponentName							= "InTouchProxyEditor";

		private ComponentVersioning()
		{
		}
	}
}
