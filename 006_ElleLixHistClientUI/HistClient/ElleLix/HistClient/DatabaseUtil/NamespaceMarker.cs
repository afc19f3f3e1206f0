// The product's namespace ElleLix.HistClient.DatabaseUtil, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ElleLix.HistClient.DatabaseUtil
{
    internal static class NamespaceMarker
    {
    }
}
