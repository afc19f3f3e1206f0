// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the site service that shows a control's error state (asked for only).
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IUpdateErrorStatus
    {
    }
}
