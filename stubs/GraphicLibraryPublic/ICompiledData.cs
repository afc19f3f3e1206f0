// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): what a compile collects (passed along only).
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface ICompiledData
    {
    }
}
