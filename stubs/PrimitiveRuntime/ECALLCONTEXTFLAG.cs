// Stand-in for the platform's runtime-primitive contract: the caller of an attribute write.
namespace ArchestrA.MessageExchange
{
    public enum ECALLCONTEXTFLAG
    {
        MX_API_CALL
    }
}
