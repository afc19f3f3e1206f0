// Stand-in for the platform's runtime-primitive contract: the second version of the site.
namespace ArchestrA.MessageExchange
{
    public interface IPrimitiveRuntimeSite2 : IPrimitiveRuntimeSite
    {
    }
}
