// Stand-in for the platform library namespace aaAFCommonTypes, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace aaAFCommonTypes
{
    internal static class NamespaceMarker
    {
    }
}
