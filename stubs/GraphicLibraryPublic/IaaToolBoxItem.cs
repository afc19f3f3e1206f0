// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the editor toolbox entry of a control.
using System.Drawing;

namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IaaToolBoxItem
    {
        string DisplayName { get; }
        Image EnabledImage { get; }
        Image DisabledImage { get; }
    }
}
