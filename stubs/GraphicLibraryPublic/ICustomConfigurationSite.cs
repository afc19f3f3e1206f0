// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the editor site of a configuration page (passed along only).
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface ICustomConfigurationSite
    {
    }
}
