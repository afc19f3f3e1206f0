// Stand-in for the platform's messaging library: the callback through which the platform answers
// a write made over an mx connection.
namespace ArchestrA.MessageExchange
{
    public interface IMxCallback
    {
        void OnDataChange(int userData);
        void OnSetAttributeResult(int hRef, ref MxStatus pMxStatus, string pStatusDescription, IMxValue pMxValueOut);
    }
}
