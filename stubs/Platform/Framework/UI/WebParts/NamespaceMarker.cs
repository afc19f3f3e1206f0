// Stand-in for the platform library namespace ArchestrA.Framework.UI.WebParts, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ArchestrA.Framework.UI.WebParts
{
    internal static class NamespaceMarker
    {
    }
}
