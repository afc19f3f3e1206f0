// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the run-time life cycle of a control.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IRuntimeEvents
    {
        void OnStartup();
        void OnShow();
        void OnHide();
        void OnShutDown();
        void OnOwningObjectChange(string newOwningObject);
    }
}
