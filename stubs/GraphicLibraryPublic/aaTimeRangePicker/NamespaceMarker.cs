// Stand-in for the graphic runtime's library namespace aaTimeRangePicker, which the alarm grid names only in a
// using directive: this placeholder makes the namespace exist.
namespace aaTimeRangePicker
{
    internal static class NamespaceMarker
    {
    }
}
