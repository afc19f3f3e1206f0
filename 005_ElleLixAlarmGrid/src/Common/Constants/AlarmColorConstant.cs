using System;
using System.Drawing;
using System.Xml;

namespace ElleLix.AlarmGrid.Common.Constants
{
	/// <summary>
	/// Alarm Color Constants
	/// </summary>
	internal class AlarmColorConstant
	{ 
		/// <summary>
		/// Hidden constructor
		/// </summary>
		private AlarmColorConstant()
		{
		}

		/// <summary>
		/// Read color from xml file
		/// </summary>
		/// <param name="nodeIn"> XmlNode</param>
		/// <returns>Color</returns>
		internal static Color GetColorFromXMLElement(XmlNode nodeIn)
		{
			// A channel whose attribute is missing or empty stays 0. For example, only R="200"
			// yields (255, 200, 0, 0).
			int R = 0;
			int G = 0;
			int B = 0;

			// nodeIn must be an element, because Attributes is null for other node kinds.
			XmlNode xmlTemp = nodeIn.Attributes.GetNamedItem(AlarmColorConstant.m_xmlAttr_Color_R);
			if (xmlTemp != null && !string.IsNullOrEmpty(xmlTemp.Value))
			{
				// int.Parse throws on non-numeric text, and a value outside 0 to 255 makes
				// Color.FromArgb throw.
				R = int.Parse(xmlTemp.Value);
			}

			xmlTemp = nodeIn.Attributes.GetNamedItem(AlarmColorConstant.m_xmlAttr_Color_G);
			if (xmlTemp != null && !string.IsNullOrEmpty(xmlTemp.Value))
			{
				G = int.Parse(xmlTemp.Value);
			}

			xmlTemp = nodeIn.Attributes.GetNamedItem(AlarmColorConstant.m_xmlAttr_Color_B);
			if (xmlTemp != null && !string.IsNullOrEmpty(xmlTemp.Value))
			{
				B = int.Parse(xmlTemp.Value);
			}

			//the alpha value is not used, it is always set to 255.
			return Color.FromArgb(255, R, G, B);
		}

		/// <summary>
		/// Save color to xml file
		/// </summary>
		/// <param name="doc">XmlDocument</param>
		/// <param name="nodeIn">XmlNode</param>
		/// <param name="color">Color</param>
		internal static void CreateColorElement(XmlDocument doc, XmlNode nodeIn, Color color)
		{
			// Alpha is not written, and the reader always restores 255. SetNamedItem replaces an
			// attribute of the same name, so saving twice keeps one set.
			XmlAttribute attr = doc.CreateAttribute(AlarmColorConstant.m_xmlAttr_Color_R);
			attr.Value = color.R.ToString();
			nodeIn.Attributes.SetNamedItem(attr);

			attr = doc.CreateAttribute(AlarmColorConstant.m_xmlAttr_Color_G);
			attr.Value = color.G.ToString();
			nodeIn.Attributes.SetNamedItem(attr);

			attr = doc.CreateAttribute(AlarmColorConstant.m_xmlAttr_Color_B);
			attr.Value = color.B.ToString();
			nodeIn.Attributes.SetNamedItem(attr);
		}

		/// <summary>
		/// Exception Constants
		/// </summary>
		internal class ExceptionConstant
		{
			/// <summary>
			/// AlarmColor is null
			/// </summary>
			public const string ALARM_COLOR_NULL = "The AlarmColor property of AlarmControlGrid control is null.";

			/// <summary>
			/// Hidden constructor
			/// </summary>
			private ExceptionConstant()
			{
			}
		}

		internal static string m_xmlElm_Colors = "Colors";
		internal static string m_xmlElm_EventColor = "Event";
		internal static string m_xmlElm_HeadingColor = "Heading";
		internal static string m_xmlElm_WindowColor = "WindowColor";
		internal static string m_xmlElm_TextColor = "TextColor";
		internal static string m_xmlElm_BackGroundColor = "BackGroundColor";
		internal static string m_xmlElm_FlashUnAckAlarms = "FlashUnAckAlarms";
		internal static string m_xmlElm_ShelveColor = "ShelveColor";
		/// <summary>
		/// The reader and writer share these names. Renaming one makes colours saved earlier read
		/// back as 0.
		/// </summary>
		internal static string m_xmlAttr_Color_R = "R";
		internal static string m_xmlAttr_Color_G = "G";
		internal static string m_xmlAttr_Color_B = "B";
	}
}
