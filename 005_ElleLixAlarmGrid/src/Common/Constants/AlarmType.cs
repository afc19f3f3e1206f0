namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Limit alarm types.
   /// </summary>
   public enum AlarmType
   {
      LoLo,
      Lo,
      Hi,
      HiHi
   }
}
