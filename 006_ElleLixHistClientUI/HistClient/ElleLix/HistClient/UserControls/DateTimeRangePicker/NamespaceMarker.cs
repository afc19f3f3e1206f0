// The product's namespace ElleLix.HistClient.UserControls.DateTimeRangePicker, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ElleLix.HistClient.UserControls.DateTimeRangePicker
{
    internal static class NamespaceMarker
    {
    }
}
