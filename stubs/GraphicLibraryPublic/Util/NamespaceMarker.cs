// Stand-in for the graphic runtime's library namespace ElleLix.Visualization.GraphicLibraryPublic.Util, which the alarm grid names only in a
// using directive: this placeholder makes the namespace exist.
namespace ElleLix.Visualization.GraphicLibraryPublic.Util
{
    internal static class NamespaceMarker
    {
    }
}
