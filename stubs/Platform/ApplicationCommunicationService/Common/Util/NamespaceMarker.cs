// Stand-in for the platform library namespace ArchestrA.ApplicationCommunicationService.Common.Util, which the alarm grid names only in a using
// directive: this placeholder makes the namespace exist.
namespace ArchestrA.ApplicationCommunicationService.Common.Util
{
    internal static class NamespaceMarker
    {
    }
}
