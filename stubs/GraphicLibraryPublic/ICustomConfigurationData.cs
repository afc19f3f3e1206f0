// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): one configuration page of a control: its name, icons and page control.
using System.Drawing;

namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface ICustomConfigurationData
    {
        string DisplayName { get; }
        string Description { get; }
        Image SmallIcon { get; }
        Image SmallIcon_Error { get; }
        Image LargeIcon { get; }
        Image LargeIcon_Error { get; }
        bool HasErrors { get; }
        ICustomConfigurationControl Control { get; }
    }
}
