// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): a binary reader whose stream position can be read and set.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IBinaryReader2 : IBinaryReader
    {
        long GetCurrentStreamPosition();
        void SeekStream(long position);
    }
}
