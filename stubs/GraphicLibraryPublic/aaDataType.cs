// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): the type of an expression's value.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public enum aaDataType
    {
        aaDataType_Integer,
        aaDataType_Float,
        aaDataType_Double,
        aaDataType_String
    }
}
