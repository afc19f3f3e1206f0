// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): a control whose edits the editor can undo and redo.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IUndoRedo
    {
        void ProcessUndoRedo(object property, object value);
        void Dispose(object property, object value);
    }
}
