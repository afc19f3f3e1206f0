using System;
using System.Drawing;
using ElleLix.AlarmGrid.UI.Grid.Properties;

namespace ElleLix.AlarmGrid.Entity.Configuration
{
   /// <summary>
   /// The colour settings of the grid as one value, for the Colors page and its undo entries.
   /// </summary>
   public class ColorsProperty : ICloneable, IDisposable
   {
      public ColorsProperty()
      {
         AlarmColor = new AlarmColor();
         EventColor = new EventColor();
         HeadingColor = new HeadingColor();
         ShelveColor = new ShelveColor();
      }

      public AlarmColor AlarmColor { get; set; }
      public EventColor EventColor { get; set; }
      public HeadingColor HeadingColor { get; set; }
      public ShelveColor ShelveColor { get; set; }
      public Color GridColor { get; set; }
      public Color WindowColor { get; set; }
      public bool FlashUnAckAlarms { get; set; }

      public object Clone()
      {
         return MemberwiseClone();
      }

      /// <summary>
      /// Drops the references to the colour objects, which the grid keeps using.
      /// </summary>
      public void Dispose()
      {
         AlarmColor = null;
         EventColor = null;
         HeadingColor = null;
         ShelveColor = null;
      }
   }
}
