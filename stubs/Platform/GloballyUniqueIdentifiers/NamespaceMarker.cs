// Stand-in for the platform library namespace ArchestrA.GloballyUniqueIdentifiers, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ArchestrA.GloballyUniqueIdentifiers
{
    internal static class NamespaceMarker
    {
    }
}
