// Stand-in for the platform library namespace ArchestrA.Client.Provider, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ArchestrA.Client.Provider
{
    internal static class NamespaceMarker
    {
    }
}
