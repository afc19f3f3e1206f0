using System.Drawing;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Colours of unacknowledged alarms by priority band.
   /// </summary>
   public class Unacknowledge : AlarmColorProperty
   {
      public Unacknowledge()
         : base(Color.Red, Color.White)
      {
      }
   }
}
