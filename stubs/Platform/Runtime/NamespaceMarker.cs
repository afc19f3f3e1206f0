// Stand-in for the platform library namespace ArchestrA.Runtime, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ArchestrA.Runtime
{
    internal static class NamespaceMarker
    {
    }
}
