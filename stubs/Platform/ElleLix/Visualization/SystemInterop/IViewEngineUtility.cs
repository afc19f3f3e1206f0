// Stand-in for the view engine's interop library (ElleLix.Visualization.SystemInterop): the view
// engine utility object; runtime primitives only create and release it.
namespace ElleLix.Visualization.SystemInterop
{
    public interface IViewEngineUtility
    {
    }
}
