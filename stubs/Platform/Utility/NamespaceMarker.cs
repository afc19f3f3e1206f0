// Stand-in for the platform library namespace ArchestrA.Utility, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ArchestrA.Utility
{
    internal static class NamespaceMarker
    {
    }
}
