// Stand-in for the platform library namespace ArchestrA.GRAccess, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ArchestrA.GRAccess
{
    internal static class NamespaceMarker
    {
    }
}
