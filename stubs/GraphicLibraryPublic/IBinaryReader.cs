// Stand-in for the graphic runtime/editor's public host interfaces (ElleLix.Visualization.GraphicLibraryPublic): reads a control's saved binary configuration.
namespace ElleLix.Visualization.GraphicLibraryPublic
{
    public interface IBinaryReader
    {
        bool ReadBoolean();
        byte[] ReadBytes(int count);
        int ReadInt32();
        uint ReadUInt32();
        string ReadString();
    }
}
