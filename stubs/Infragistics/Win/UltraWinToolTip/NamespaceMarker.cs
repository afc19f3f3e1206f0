// Stand-in for the grid UI library's (Infragistics WinForms) namespace Infragistics.Win.UltraWinToolTip: 005 names it only in a
// using line and uses none of its types, so this internal marker only makes the namespace exist.
namespace Infragistics.Win.UltraWinToolTip
{
    internal static class NamespaceMarker
    {
    }
}
