// Stand-in for the platform's runtime-primitive contract: the registration of the platform that
// hosts the primitive.
namespace ArchestrA.MessageExchange
{
    public struct tagPlatformRegistrationInformation
    {
        public string platformName;
    }
}
