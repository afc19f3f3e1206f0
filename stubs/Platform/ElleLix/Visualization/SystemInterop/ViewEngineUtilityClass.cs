// Stand-in for the view engine's interop library: the view engine utility coclass.
namespace ElleLix.Visualization.SystemInterop
{
    public class ViewEngineUtilityClass : IViewEngineUtility
    {
    }
}
