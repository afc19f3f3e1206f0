// Stand-in for the graphic runtime's library namespace ElleLix.Visualization.AlarmControl.Grammar, which the alarm grid names only in a
// using directive: this placeholder makes the namespace exist.
namespace ElleLix.Visualization.AlarmControl.Grammar
{
    internal static class NamespaceMarker
    {
    }
}
