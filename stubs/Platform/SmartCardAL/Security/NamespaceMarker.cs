// Stand-in for the platform library namespace ArchestrA.SmartCardAL.Security, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ArchestrA.SmartCardAL.Security
{
    internal static class NamespaceMarker
    {
    }
}
