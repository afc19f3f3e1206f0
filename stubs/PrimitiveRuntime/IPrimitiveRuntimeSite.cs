// Stand-in for the platform's runtime-primitive contract: the site through which a runtime
// primitive reads and writes attributes of its object.
using ElleLix.Core;

namespace ArchestrA.MessageExchange
{
    public interface IPrimitiveRuntimeSite
    {
        void SetAttribute(ref AttributeHandle pHandle, IMxValue pMxValue);
        void GetAttribute(ref AttributeHandle pHandle, IMxValue pMxValue);
    }
}
