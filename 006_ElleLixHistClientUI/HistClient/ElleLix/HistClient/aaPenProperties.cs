using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient
{
    /// <summary>
    /// The colour, width and dash style of a pen, and how they are kept in XML: the attributes
    /// COLOR, WIDTH and STYLE of the pen's element.
    /// </summary>
    public class aaPenProperties
    {
        private const string ColorAttributeName = "COLOR";
        private const string WidthAttributeName = "WIDTH";
        private const string StyleAttributeName = "STYLE";

        public aaPenProperties()
            : this(Color.Black, 1, DashStyle.Solid)
        {
        }

        public aaPenProperties(Color color, int width, DashStyle dashStyle)
        {
            Color = color;
            Width = width;
            DashStyle = dashStyle;
        }

        public Color Color { get; set; }

        public int Width { get; set; }

        public DashStyle DashStyle { get; set; }

        public aaDashStyle Style
        {
            get { return DashStyle; }
            set { DashStyle = value; }
        }

        /// <summary>A new pen read from the element's tool; a copy of defaultPen where there is no element or attribute.</summary>
        public static aaPenProperties CreateFromXml(aaXmlTools tool, aaPenProperties defaultPen)
        {
            aaPenProperties pen = (defaultPen != null) ? new aaPenProperties(defaultPen.Color, defaultPen.Width, defaultPen.DashStyle) : new aaPenProperties();
            pen.SetFromXml(tool);
            return pen;
        }

        /// <summary>A new pen read from the element; a black solid pen of width 1 where attributes are missing.</summary>
        public static aaPenProperties CreateFromXml(XmlElement element)
        {
            using (aaXmlTools tool = new aaXmlTools(element))
            {
                return CreateFromXml(tool, null);
            }
        }

        /// <summary>Copies of the pens, so that changing them leaves the originals alone.</summary>
        public static aaPenProperties[] CopyArray(aaPenProperties[] pens)
        {
            if (pens == null)
            {
                return null;
            }
            aaPenProperties[] copy = new aaPenProperties[pens.Length];
            for (int i = 0; i < pens.Length; i++)
            {
                if (pens[i] != null)
                {
                    copy[i] = new aaPenProperties(pens[i].Color, pens[i].Width, pens[i].DashStyle);
                }
            }
            return copy;
        }

        public static void AddAttributes(aaXmlTools tool, Color color, int width, DashStyle dashStyle)
        {
            tool.AddColorAttribute(ColorAttributeName, color);
            tool.AddNewAttribute(WidthAttributeName, width);
            tool.AddNewAttribute(StyleAttributeName, dashStyle.ToString());
        }

        /// <summary>Writes one child element called name for each pen, in order.</summary>
        public static void CreateXml(SecureXmlDocument document, XmlElement parent, string name, aaPenProperties[] pens)
        {
            foreach (aaPenProperties pen in pens)
            {
                XmlElement element = document.CreateElement(name);
                parent.AppendChild(element);
                (pen ?? new aaPenProperties()).CreateXml(document, element);
            }
        }

        /// <summary>Reads the child elements called name into the pens, in order, as far as both go.</summary>
        public static void PopulateFromXml(XmlElement parent, string name, aaPenProperties[] pens)
        {
            if (parent == null)
            {
                return;
            }
            int index = 0;
            foreach (XmlNode node in parent.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.Name != name)
                {
                    continue;
                }
                if (index >= pens.Length)
                {
                    break;
                }
                using (aaXmlTools tool = new aaXmlTools(element))
                {
                    pens[index] = CreateFromXml(tool, pens[index]);
                }
                index++;
            }
        }

        public void CreateXml(SecureXmlDocument document, XmlElement element)
        {
            using (aaXmlTools tool = new aaXmlTools(document, element))
            {
                CreateXml(tool);
            }
        }

        public void CreateXml(aaXmlTools tool)
        {
            AddAttributes(tool, Color, Width, DashStyle);
        }

        /// <summary>Takes the attributes present on the tool's element; a null tool changes nothing.</summary>
        public void SetFromXml(aaXmlTools tool)
        {
            if (tool == null)
            {
                return;
            }
            Color = tool.ColorAttribute(ColorAttributeName, Color);
            Width = tool.IntAttribute(WidthAttributeName, Width);
            string style = tool.StringAttribute(StyleAttributeName);
            DashStyle dashStyle;
            if (style != null && Enum.TryParse(style, out dashStyle))
            {
                DashStyle = dashStyle;
            }
        }
    }
}
