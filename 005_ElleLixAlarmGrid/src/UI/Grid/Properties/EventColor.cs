using System;
using System.Drawing;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.UI.Action;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Text and background colour of event rows; a change raises ColorEvent.
   /// </summary>
   public class EventColor : IDisposable
   {
      private Color m_ForeGround = Color.Black;
      private Color m_BackGround = Color.White;

      public event ColorEventHandler ColorEvent;

      public Color ForeGround
      {
         get { return m_ForeGround; }
         set { m_ForeGround = value; OnColorChanged(); }
      }

      public Color BackGround
      {
         get { return m_BackGround; }
         set { m_BackGround = value; OnColorChanged(); }
      }

      private void OnColorChanged()
      {
         ColorEventHandler handler = ColorEvent;
         if (handler != null)
            handler(ColorProperties.EventColor);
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
