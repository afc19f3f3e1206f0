/*
 * Groups the colour parts of the alarm grid and keeps one returned-to-normal colour for both
 * acknowledged and unacknowledged alarms, by writing m_RTN into each part's RTN whenever a part or
 * the RTN colour is assigned. Every setter, Load and LoadXML ends by raising ColorEvent with
 * ColorProperties.AlarmColor, so listeners are told once per change. Edits made through a part's
 * arrays, such as Ack.ForeGround[1], raise nothing. Save and Load must keep the same order: the
 * acknowledged, unacknowledged and flashing bands, then the two RTN colours as ARGB integers.
 */
using System;
using System.Drawing;
using System.Xml;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.UI.Action;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Alarm colours: acknowledged, unacknowledged and flashing alarms by priority band, and
   /// returned-to-normal alarms (one colour, which Ack.RTN and Unack.RTN share). Assigning a part
   /// raises ColorEvent.
   /// </summary>
   public class AlarmColor : IDisposable
   {
      private Acknowledge m_Ack = new Acknowledge();
      private Unacknowledge m_Unack = new Unacknowledge();
      private Flash m_Flash = new Flash();
      private RTNColor m_RTN = new RTNColor { ForeGround = Color.Black, BackGround = Color.White };

      public event ColorEventHandler ColorEvent;

      public AlarmColor()
      {
         // The parts are built with their own RTN colours, and this replaces them with the shared
         // one before any save or load.
         m_Ack.RTN = m_Unack.RTN = m_RTN;
      }

      public Acknowledge Ack
      {
         get { return m_Ack; }
         // The incoming part's own RTN is discarded in favour of the shared colour.
         set { m_Ack = value; m_Ack.RTN = m_RTN; OnColorChanged(); }
      }

      public Unacknowledge Unack
      {
         get { return m_Unack; }
         set { m_Unack = value; m_Unack.RTN = m_RTN; OnColorChanged(); }
      }

      public Flash Flash
      {
         get { return m_Flash; }
         set { m_Flash = value; OnColorChanged(); }
      }

      public RTNColor RTN
      {
         get { return m_RTN; }
         // Assigns the same value to all three references, so later reads of Ack.RTN and Unack.RTN
         // return it.
         set { m_RTN = m_Ack.RTN = m_Unack.RTN = value; OnColorChanged(); }
      }

      /// <summary>
      /// Start priorities of the bands 2 to 4 (slots 1 to 3), as the acknowledged colours have them.
      /// </summary>
      public int[] Range
      {
         // Builds a new array on each read, taken from the acknowledged part only; with the
         // default bands it is {0, 251, 501, 751}.
         get { return new[] { 0, m_Ack.FromPri[2], m_Ack.FromPri[3], m_Ack.FromPri[4] }; }
      }

      private void OnColorChanged()
      {
         // The handler is copied first, so an unsubscribe between the null check and the call
         // cannot leave a null to invoke.
         ColorEventHandler handler = ColorEvent;
         if (handler != null)
            handler(ColorProperties.AlarmColor);
      }

      public void Save(IBinaryWriter writer)
      {
         m_Ack.Save(writer);
         m_Unack.Save(writer);
         m_Flash.Save(writer);
         writer.Write(m_RTN.ForeGround.ToArgb());
         writer.Write(m_RTN.BackGround.ToArgb());
      }

      public void Load(IBinaryReader reader)
      {
         m_Ack.Load(reader);
         m_Unack.Load(reader);
         m_Flash.Load(reader);
         m_RTN.ForeGround = Color.FromArgb(reader.ReadInt32());
         m_RTN.BackGround = Color.FromArgb(reader.ReadInt32());
         OnColorChanged();
      }

      public void SaveXML(XmlDocument doc, XmlNode node)
      {
         m_Ack.SaveXML(doc, node.AppendChild(doc.CreateElement("Ack")));
         m_Unack.SaveXML(doc, node.AppendChild(doc.CreateElement("Unack")));
         m_Flash.SaveXML(doc, node.AppendChild(doc.CreateElement("Flash")));
         XmlNode rtn = node.AppendChild(doc.CreateElement("RTN"));
         AlarmColorConstant.CreateColorElement(doc, rtn.AppendChild(doc.CreateElement(AlarmColorConstant.m_xmlElm_TextColor)), m_RTN.ForeGround);
         AlarmColorConstant.CreateColorElement(doc, rtn.AppendChild(doc.CreateElement(AlarmColorConstant.m_xmlElm_BackGroundColor)), m_RTN.BackGround);
      }

      public void LoadXML(XmlNode node)
      {
         XmlNode part = node.SelectSingleNode("Ack");
         // A missing part keeps its current colours, yet ColorEvent is still raised at the end.
         if (part != null) m_Ack.LoadXML(part);
         part = node.SelectSingleNode("Unack");
         if (part != null) m_Unack.LoadXML(part);
         part = node.SelectSingleNode("Flash");
         if (part != null) m_Flash.LoadXML(part);
         part = node.SelectSingleNode("RTN");
         if (part != null)
         {
            XmlNode color = part.SelectSingleNode(AlarmColorConstant.m_xmlElm_TextColor);
            if (color != null) m_RTN.ForeGround = AlarmColorConstant.GetColorFromXMLElement(color);
            color = part.SelectSingleNode(AlarmColorConstant.m_xmlElm_BackGroundColor);
            if (color != null) m_RTN.BackGround = AlarmColorConstant.GetColorFromXMLElement(color);
         }
         OnColorChanged();
      }

      /// <summary>
      /// Drops the subscribers of ColorEvent.
      /// </summary>
      public void Dispose()
      {
         ColorEvent = null;
      }
   }
}
