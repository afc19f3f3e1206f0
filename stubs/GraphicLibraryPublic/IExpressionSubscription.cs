// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the site service that keeps expressions up to date.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IExpressionSubscription
    {
        void Subscribe(IExpression expression, IExpressionDataChangeCallback callback, int userData, out int handle);
        void Activate(int handle);
        void Suspend(int handle);
        void Unsubscribe(int handle);
    }
}
