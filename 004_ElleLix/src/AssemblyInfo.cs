using System.Reflection;


// General Information about an assembly is controlled through the following 
// set of attributes. Change these attribute values to modify the information
// associated with an assembly.
[assembly: AssemblyTitle("Widget Package")]
[assembly: AssemblyDescription("")]
[assembly: AssemblyConfiguration("")]
[assembly: AssemblyCompany("Galleto")]
[assembly: AssemblyProduct("Common Libraries")]
[assembly: AssemblyCopyright("Copyright © ElleLix 2016")]
[assembly: AssemblyTrademark("ElleLix®")]
