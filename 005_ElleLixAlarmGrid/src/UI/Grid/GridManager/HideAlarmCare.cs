namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
   /// <summary>
   /// Selection of live alarm rows in the alarm manager's list.
   /// </summary>
   public class HideAlarmCare
   {
      /// <summary>
      /// How a row range is selected: Clear deselects, Reset selects, Toggle flips; Range marks a
      /// whole-range request (Range | Reset selects every row of the range).
      /// </summary>
      public enum AlarmSelectionType : short
      {
         Clear = 0x00,
         Reset = 0x01,
         Toggle = 0x02,
         Range = 0x20
      }
   }
}
