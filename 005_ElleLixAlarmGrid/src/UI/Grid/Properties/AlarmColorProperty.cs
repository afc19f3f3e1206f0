/*
 * Keeps the priority ranges and colours of one alarm kind in parallel arrays indexed 1 to BANDS,
 * and writes or reads them in the binary and XML settings that AlarmColor drives. Only bands 1 to
 * 4 go out and come back. Slot 0 and RTN are not written here; AlarmColor stores the shared RTN
 * once.
 */
using System.Drawing;
using System.Xml;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Colours of alarms of one kind (acknowledged, unacknowledged or flashing) by priority band.
   /// Slot 0 of each array is unused; slots 1 to 4 are the bands.
   /// </summary>
   public class AlarmColorProperty
   {
      internal const int BANDS = 4;
      private const string BAND = "Band";

      public AlarmColorProperty(Color fore, Color back)
      {
         // The default bands split 1 to 999 into four quarters: 1-250, 251-500, 501-750 and
         // 751-999.
         FromPri = new[] { 0, 1, 251, 501, 751 };
         ToPri = new[] { 0, 250, 500, 750, 999 };
         State = new[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
         ForeGround = new Color[BANDS + 1];
         BackGround = new Color[BANDS + 1];
         // Slot 0 also gets the colours, so every slot holds a colour even though slot 0 is never
         // saved.
         for (int i = 0; i <= BANDS; i++)
         {
            ForeGround[i] = fore;
            BackGround[i] = back;
         }
         RTN = new RTNColor { ForeGround = fore, BackGround = back };
      }

      public int[] FromPri { get; set; }
      public int[] ToPri { get; set; }
      public string[] State { get; set; }
      public Color[] ForeGround { get; set; }
      public Color[] BackGround { get; set; }

      /// <summary>
      /// Colours of returned-to-normal alarms of this kind (AlarmColor gives both kinds its one RTN colour).
      /// </summary>
      public RTNColor RTN { get; set; }

      internal void Save(IBinaryWriter writer)
      {
         // Writes four ints per band in the order From, To, text ARGB, background ARGB, which is
         // 16 ints in all; Load must read them in the same order.
         for (int i = 1; i <= BANDS; i++)
         {
            writer.Write(FromPri[i]);
            writer.Write(ToPri[i]);
            writer.Write(ForeGround[i].ToArgb());
            writer.Write(BackGround[i].ToArgb());
         }
      }

      internal void Load(IBinaryReader reader)
      {
         // Values go into the existing arrays, so each array must have at least BANDS + 1 slots if
         // a setter has replaced it.
         for (int i = 1; i <= BANDS; i++)
         {
            FromPri[i] = reader.ReadInt32();
            ToPri[i] = reader.ReadInt32();
            ForeGround[i] = Color.FromArgb(reader.ReadInt32());
            BackGround[i] = Color.FromArgb(reader.ReadInt32());
         }
      }

      internal void SaveXML(XmlDocument doc, XmlNode node)
      {
         for (int i = 1; i <= BANDS; i++)
         {
            // Elements are named Band1 to Band4, with From and To as attributes and colour
            // children for the text and the background.
            XmlElement band = doc.CreateElement(BAND + i);
            band.SetAttribute("From", FromPri[i].ToString());
            band.SetAttribute("To", ToPri[i].ToString());
            XmlElement text = doc.CreateElement(AlarmColorConstant.m_xmlElm_TextColor);
            AlarmColorConstant.CreateColorElement(doc, text, ForeGround[i]);
            XmlElement back = doc.CreateElement(AlarmColorConstant.m_xmlElm_BackGroundColor);
            AlarmColorConstant.CreateColorElement(doc, back, BackGround[i]);
            band.AppendChild(text);
            band.AppendChild(back);
            node.AppendChild(band);
         }
      }

      internal void LoadXML(XmlNode node)
      {
         for (int i = 1; i <= BANDS; i++)
         {
            XmlElement band = node.SelectSingleNode(BAND + i) as XmlElement;
            // A missing band keeps its current values.
            if (band == null)
               continue;
            // A From or To that is missing or not an integer makes int.Parse throw, after the
            // earlier bands have already changed.
            FromPri[i] = int.Parse(band.GetAttribute("From"));
            ToPri[i] = int.Parse(band.GetAttribute("To"));
            XmlNode text = band.SelectSingleNode(AlarmColorConstant.m_xmlElm_TextColor);
            if (text != null)
               ForeGround[i] = AlarmColorConstant.GetColorFromXMLElement(text);
            XmlNode back = band.SelectSingleNode(AlarmColorConstant.m_xmlElm_BackGroundColor);
            if (back != null)
               BackGround[i] = AlarmColorConstant.GetColorFromXMLElement(back);
         }
      }
   }
}
