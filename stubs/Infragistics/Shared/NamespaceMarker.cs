// Stand-in for the grid UI library's (Infragistics WinForms) namespace Infragistics.Shared: 005 names it only in a
// using line and uses none of its types, so this internal marker only makes the namespace exist.
namespace Infragistics.Shared
{
    internal static class NamespaceMarker
    {
    }
}
