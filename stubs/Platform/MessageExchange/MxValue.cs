// Stand-in for the platform's messaging library: the interop interface of the MxValue coclass.
namespace ArchestrA.MessageExchange
{
    public interface MxValue : IMxValue
    {
    }
}
