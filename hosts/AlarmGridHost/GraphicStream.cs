// Start of 005: the graphic's stream that holds a control's saved data, as the editor writes it and the runtime
// reads it back.
using System.IO;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace AlarmGridHost
{
    /// <summary>
    /// One MemoryStream backs both a reader and a writer that share its position, so each read or
    /// write continues where the last one stopped.
    /// </summary>
    public class GraphicStream : IBinaryReader2, IBinaryWriter
    {
        private readonly MemoryStream stream;
        private readonly BinaryReader reader;
        private readonly BinaryWriter writer;

        public GraphicStream(byte[] data = null)
        {
            // A stream over given bytes cannot grow, so writing past their end throws; either way
            // the position starts at zero.
            stream = data == null ? new MemoryStream() : new MemoryStream(data);
            reader = new BinaryReader(stream);
            writer = new BinaryWriter(stream);
        }

        /// <summary>
        /// ToArray returns the whole content regardless of the current position.
        /// </summary>
        public byte[] ToArray() => stream.ToArray();

        public bool ReadBoolean() => reader.ReadBoolean();
        public byte[] ReadBytes(int count) => reader.ReadBytes(count);
        public int ReadInt32() => reader.ReadInt32();
        public uint ReadUInt32() => reader.ReadUInt32();
        /// <summary>
        /// Strings are length-prefixed by BinaryWriter, which is the form ReadString expects.
        /// </summary>
        public string ReadString() => reader.ReadString();
        public long GetCurrentStreamPosition() => stream.Position;
        /// <summary>
        /// Setting the position moves both reader and writer, since they share the stream.
        /// </summary>
        public void SeekStream(long position) => stream.Position = position;
        public void Write(bool value) => writer.Write(value);
        public void Write(byte[] value) => writer.Write(value);
        public void Write(int value) => writer.Write(value);
        public void Write(uint value) => writer.Write(value);
        public void Write(string value) => writer.Write(value);
    }
}
