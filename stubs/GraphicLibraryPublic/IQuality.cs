// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the quality of an expression's value.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IQuality
    {
        GraphicLibraryQuality GraphicLibraryQuality { get; }
    }
}
