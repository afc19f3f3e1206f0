using System.IO;
using System.Xml;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// An XML document that resolves no external resources and refuses DTDs, so that a file
    /// read from disk or the web cannot pull in other files or expand entities.
    /// </summary>
    public class SecureXmlDocument : XmlDocument
    {
        public SecureXmlDocument()
        {
            XmlResolver = null;
        }

        public override void Load(string filename)
        {
            using (XmlReader reader = XmlReader.Create(filename, CreateSettings()))
            {
                Load(reader);
            }
        }

        public override void Load(Stream inStream)
        {
            using (XmlReader reader = XmlReader.Create(inStream, CreateSettings()))
            {
                Load(reader);
            }
        }

        public override void LoadXml(string xml)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(xml), CreateSettings()))
            {
                Load(reader);
            }
        }

        private static XmlReaderSettings CreateSettings()
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return settings;
        }
    }
}
