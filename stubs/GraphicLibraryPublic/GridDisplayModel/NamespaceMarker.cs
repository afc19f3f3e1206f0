// Stand-in for the graphic runtime's library namespace GridDisplayModel, which the alarm grid names only in a
// using directive: this placeholder makes the namespace exist.
namespace GridDisplayModel
{
    internal static class NamespaceMarker
    {
    }
}
