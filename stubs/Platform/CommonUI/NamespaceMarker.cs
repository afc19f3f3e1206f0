// Stand-in for the platform library namespace ArchestrA.CommonUI, which the trend chart names only in a using
// directive: this placeholder makes the namespace exist.
namespace ArchestrA.CommonUI
{
    internal static class NamespaceMarker
    {
    }
}
