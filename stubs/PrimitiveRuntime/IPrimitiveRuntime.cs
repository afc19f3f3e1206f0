// Stand-in for the platform's runtime-primitive contract: what the platform calls on a runtime
// primitive. Initialize hands in the site, Startup the platform's services and registration, then
// Execute runs every scan and SetHandler on each write to one of the primitive's attributes.
using System;
using ArchestrA.Security;
using ElleLix.Core;

namespace ArchestrA.MessageExchange
{
    public interface IPrimitiveRuntime
    {
        void Initialize(Int16 primitiveId, IPrimitiveRuntimeSite pSite);
        void Startup(IMxSystemConnection pMxConnection, ISecurityChecker pSecurityChecker, ref tagPlatformRegistrationInformation pPlatformInfo, ref tagClusterRegistrationInformation pClusterInfo);
        void Execute();
        void SetHandler(ref AttributeHandle pHandle, ref SetInfo pInfo, IMxValue pMxValue, ref MxStatus pStatus);
        string GetStatusDescription(Int16 shDetailedErrorCode);
        void SetScanState(bool bOnScan);
        void Shutdown();
    }
}
