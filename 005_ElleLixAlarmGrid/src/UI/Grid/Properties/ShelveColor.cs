using System.Drawing;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Text and background colour of shelved alarms.
   /// </summary>
   public class ShelveColor
   {
      public Color ForeGround { get; set; } = Color.Black;
      public Color BackGround { get; set; } = Color.LightGray;
   }
}
