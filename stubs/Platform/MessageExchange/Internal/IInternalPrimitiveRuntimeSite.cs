// Stand-in for the platform's messaging library: the internal side of a runtime primitive's site,
// which holds the value a set handler hands back to the writer ("set out" value).
namespace ArchestrA.MessageExchange.Internal
{
    public interface IInternalPrimitiveRuntimeSite
    {
        IMxValue GetSystemSetOutMxValue();
    }
}
