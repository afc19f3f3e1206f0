using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Reads and writes the attributes and child elements of one XML element. Values are
    /// written culture-independently; a reader returns the given default (or leaves the ref
    /// value) when the attribute is missing or does not parse.
    /// </summary>
    public class aaXmlTools : IDisposable
    {
        private const string WrappedAttribute = "WRAPPED";

        private XmlDocument m_document;
        private XmlElement m_element;

        public aaXmlTools(XmlDocument document, XmlElement element)
        {
            m_document = document;
            m_element = element;
        }

        public aaXmlTools(XmlElement element)
            : this(element.OwnerDocument, element)
        {
        }

        public XmlElement Element
        {
            get { return m_element; }
        }

        public void Dispose()
        {
            m_document = null;
            m_element = null;
        }

        /// <summary>
        /// The file in the user's application data folder of the product, below the given
        /// folder; the folders are created.
        /// </summary>
        public static string ApplicationDataPath(string folder, string fileName)
        {
            string path = Path.Combine(Path.Combine(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                aaUtilities.GetCompanyName()), aaUtilities.GetProductName()), folder);
            Directory.CreateDirectory(path);
            return Path.Combine(path, fileName);
        }

        /// <summary>
        /// Stores the element's attributes and children as one encoded text, so that the saved
        /// element is read back only through <see cref="UnwrapElement"/>.
        /// </summary>
        public void Wrap()
        {
            string xml = m_element.OuterXml;
            m_element.RemoveAll();
            m_element.SetAttribute(WrappedAttribute, "1");
            m_element.InnerText = Convert.ToBase64String(Encoding.UTF8.GetBytes(xml));
        }

        /// <summary>
        /// Puts a wrapped child element of parent back in its plain form and returns it; an
        /// element that is not wrapped is returned as it is.
        /// </summary>
        public static XmlElement UnwrapElement(XmlDocument document, XmlElement parent, XmlElement element)
        {
            if (element.GetAttribute(WrappedAttribute) != "1")
            {
                return element;
            }
            SecureXmlDocument plain = new SecureXmlDocument();
            plain.LoadXml(Encoding.UTF8.GetString(Convert.FromBase64String(element.InnerText)));
            XmlElement unwrapped = (XmlElement)document.ImportNode(plain.DocumentElement, true);
            parent.ReplaceChild(unwrapped, element);
            return unwrapped;
        }

        public XmlElement AddChild(string name)
        {
            XmlElement child = m_document.CreateElement(name);
            m_element.AppendChild(child);
            return child;
        }

        public aaXmlTools AddChildTool(string name)
        {
            return new aaXmlTools(m_document, AddChild(name));
        }

        /// <summary>The tool of the first child element with the name; null if there is none.</summary>
        public aaXmlTools SelectChildTool(string name)
        {
            XmlElement child = m_element.SelectSingleNode(name) as XmlElement;
            return child == null ? null : new aaXmlTools(m_document, child);
        }

        public void AddNewAttribute(string name, string value)
        {
            m_element.SetAttribute(name, value);
        }

        public void AddNewAttribute(string name, bool value)
        {
            m_element.SetAttribute(name, XmlConvert.ToString(value));
        }

        public void AddNewAttribute(string name, int value)
        {
            m_element.SetAttribute(name, XmlConvert.ToString(value));
        }

        public void AddNewAttribute(string name, long value)
        {
            m_element.SetAttribute(name, XmlConvert.ToString(value));
        }

        public void AddNewAttribute(string name, double value)
        {
            AddDoubleAttribute(name, value);
        }

        public void AddNewAttribute(string name, TimeSpan value)
        {
            m_element.SetAttribute(name, XmlConvert.ToString(value));
        }

        /// <summary>Any other value, enumerations by name.</summary>
        public void AddNewAttribute(string name, object value)
        {
            m_element.SetAttribute(name, Convert.ToString(value, CultureInfo.InvariantCulture));
        }

        /// <summary>A double in round-trip precision.</summary>
        public void AddDoubleAttribute(string name, double value)
        {
            m_element.SetAttribute(name, value.ToString("R", CultureInfo.InvariantCulture));
        }

        public void AddColorAttribute(string name, Color value)
        {
            m_element.SetAttribute(name, XmlConvert.ToString(value.ToArgb()));
        }

        /// <summary>The attribute's text; null when it is missing.</summary>
        public string StringAttribute(string name)
        {
            XmlAttribute attribute = m_element.GetAttributeNode(name);
            return attribute == null ? null : attribute.Value;
        }

        public string StringAttribute(string name, string defaultValue)
        {
            return StringAttribute(name) ?? defaultValue;
        }

        public bool BoolAttribute(string name, bool defaultValue)
        {
            BoolAttribute(name, ref defaultValue);
            return defaultValue;
        }

        public void BoolAttribute(string name, ref bool value)
        {
            string text = StringAttribute(name);
            bool parsed;
            if (text != null && TryParseBool(text, out parsed))
            {
                value = parsed;
            }
        }

        public int IntAttribute(string name, int defaultValue)
        {
            IntAttribute(name, ref defaultValue);
            return defaultValue;
        }

        public void IntAttribute(string name, ref int value)
        {
            int parsed;
            if (int.TryParse(StringAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                value = parsed;
            }
        }

        public long LongAttribute(string name, long defaultValue)
        {
            LongAttribute(name, ref defaultValue);
            return defaultValue;
        }

        public void LongAttribute(string name, ref long value)
        {
            long parsed;
            if (long.TryParse(StringAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out parsed))
            {
                value = parsed;
            }
        }

        public double DoubleAttribute(string name, double defaultValue)
        {
            DoubleAttribute(name, ref defaultValue);
            return defaultValue;
        }

        public void DoubleAttribute(string name, ref double value)
        {
            double parsed;
            if (double.TryParse(StringAttribute(name), NumberStyles.Float, CultureInfo.InvariantCulture, out parsed))
            {
                value = parsed;
            }
        }

        /// <summary>
        /// A double from files of older versions, which wrote some values in the culture of the
        /// machine: read culture-independently first, then in the current culture.
        /// </summary>
        public void DeprecatedDoubleAttribute(string name, ref double value)
        {
            string text = StringAttribute(name);
            double parsed;
            if (double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed)
                || double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out parsed))
            {
                value = parsed;
            }
        }

        public TimeSpan TimeSpanAttribute(string name, TimeSpan defaultValue)
        {
            string text = StringAttribute(name);
            if (text == null)
            {
                return defaultValue;
            }
            try
            {
                return XmlConvert.ToTimeSpan(text);
            }
            catch (FormatException)
            {
                TimeSpan parsed;
                return TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out parsed) ? parsed : defaultValue;
            }
        }

        /// <summary>A colour written as its ARGB number, or given by name or as #RRGGBB.</summary>
        public Color ColorAttribute(string name, Color defaultValue)
        {
            string text = StringAttribute(name);
            if (text == null)
            {
                return defaultValue;
            }
            int argb;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out argb))
            {
                return Color.FromArgb(argb);
            }
            try
            {
                return ColorTranslator.FromHtml(text);
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        private static bool TryParseBool(string text, out bool value)
        {
            switch (text.Trim().ToLowerInvariant())
            {
                case "true":
                case "1":
                    value = true;
                    return true;
                case "false":
                case "0":
                    value = false;
                    return true;
                default:
                    value = false;
                    return false;
            }
        }
    }
}
