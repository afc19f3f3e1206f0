namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Kind of time format.
   /// </summary>
   public enum TimeFormatType
   {
      USENETFORMAT,
      USERDEFINED
   }
}
