using System.Drawing;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Colours of acknowledged alarms by priority band.
   /// </summary>
   public class Acknowledge : AlarmColorProperty
   {
      public Acknowledge()
         : base(Color.Black, Color.White)
      {
      }
   }
}
