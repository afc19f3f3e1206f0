// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the editor service that records undoable edits.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IUndoRedoService
    {
        void AddUndoRedo(object property, object value, string description, IUndoRedo target);
    }
}
