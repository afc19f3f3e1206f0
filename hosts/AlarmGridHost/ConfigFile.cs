// Start of 005: the grid's configuration file as the graphic editor saves it and the runtime loads it: a file
// ending in ".bin" holds the grid's binary stream, any other file an XML document whose root holds <AlarmClient>.
using System.IO;
using System.Xml;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace AlarmGridHost
{
    public static class ConfigFile
    {
        public static bool IsBinary(string file) => Path.GetExtension(file).ToLowerInvariant() == ".bin";

        // An XML configuration is loaded through the graphic's stream, as the runtime loads it, so the grid shows its
        // configured mode and columns.
        public static void Load(IWellKnownClientControl control, string file)
        {
            control.Load(new GraphicStream(IsBinary(file) ? File.ReadAllBytes(file) : AlarmGridHostForm.Graphic(file)));
        }

        public static void Save(IWellKnownClientControl control, string file)
        {
            if (IsBinary(file))
            {
                GraphicStream stream = new GraphicStream();
                control.Save(stream);
                File.WriteAllBytes(file, stream.ToArray());
                return;
            }
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("AlarmGridHost"));
            control.Save(doc, doc.DocumentElement);
            doc.Save(file);
        }
    }
}
