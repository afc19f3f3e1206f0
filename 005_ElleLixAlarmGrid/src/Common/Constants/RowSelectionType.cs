namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// How many rows the operator can select.
   /// </summary>
   public enum RowSelectionType
   {
      None,
      Single,
      Multiple
   }
}
