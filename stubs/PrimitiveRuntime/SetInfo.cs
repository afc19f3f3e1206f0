// Stand-in for the platform's runtime-primitive contract: how an attribute write reached the primitive.
namespace ArchestrA.MessageExchange
{
    public struct SetInfo
    {
        public ECALLCONTEXTFLAG callContext;
    }
}
