// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): told when a subscribed expression's value changes.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IExpressionDataChangeCallback
    {
        void OnExpressionDataChange(int userData);
    }
}
