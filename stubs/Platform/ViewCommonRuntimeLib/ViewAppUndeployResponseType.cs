// Stand-in for the viewer's common runtime library (ViewCommonRuntimeLib): what an undeploy request
// asks of the viewer node.
namespace ViewCommonRuntimeLib
{
    public enum ViewAppUndeployResponseType
    {
        CheckInUse = 1,
        ShutdownView = 2
    }
}
