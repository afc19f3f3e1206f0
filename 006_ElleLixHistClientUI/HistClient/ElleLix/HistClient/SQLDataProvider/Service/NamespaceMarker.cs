// The product's namespace ElleLix.HistClient.SQLDataProvider.Service, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ElleLix.HistClient.SQLDataProvider.Service
{
    internal static class NamespaceMarker
    {
    }
}
