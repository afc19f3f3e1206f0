// Stand-in for the graphic runtime's library namespace ElleLix.Visualization.GraphicDataAccess, which the alarm grid names only in a
// using directive: this placeholder makes the namespace exist.
namespace ElleLix.Visualization.GraphicDataAccess
{
    internal static class NamespaceMarker
    {
    }
}
