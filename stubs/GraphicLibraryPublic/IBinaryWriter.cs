// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): writes a control's binary configuration.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IBinaryWriter
    {
        void Write(bool value);
        void Write(byte[] value);
        void Write(int value);
        void Write(uint value);
        void Write(string value);
    }
}
