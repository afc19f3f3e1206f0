using System.Drawing;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Text and background colour of alarms that returned to normal.
   /// </summary>
   public class RTNColor
   {
      public Color ForeGround { get; set; }
      public Color BackGround { get; set; }
   }
}
