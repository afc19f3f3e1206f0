using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("HmiSuite.Tests")]
