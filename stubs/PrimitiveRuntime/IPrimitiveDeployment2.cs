// Stand-in for the platform's runtime-primitive contract: where the deployment finds the
// primitive's file and the resource it delivers with it.
namespace ArchestrA.MessageExchange
{
    public interface IPrimitiveDeployment2
    {
        void GetPrimitiveInfo2(out string pFilename, out string pResourceName);
    }
}
