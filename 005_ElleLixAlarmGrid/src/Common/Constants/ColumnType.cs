namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Value type of a column; decides how a filter value is written.
   /// </summary>
   public enum ColumnType
   {
      String,
      Text,
      Numeric,
      Time,
      Duration,
      Range,
      AlarmState,
      Guid
   }
}
