using System.Drawing;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Colours of unacknowledged alarms in the flash phase by priority band.
   /// </summary>
   public class Flash : AlarmColorProperty
   {
      public Flash()
         : base(Color.White, Color.Red)
      {
      }
   }
}
