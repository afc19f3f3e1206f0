// Stand-in for the platform's runtime-primitive contract: the registration of the platform's
// cluster; no member is read.
namespace ArchestrA.MessageExchange
{
    public struct tagClusterRegistrationInformation
    {
    }
}
