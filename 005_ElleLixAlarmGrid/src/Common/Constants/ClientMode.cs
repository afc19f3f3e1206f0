namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Values of the grid's ClientMode.
   /// </summary>
   public static class ClientMode
   {
      public const int Alarm = 1;
      public const int Event = 2;
      public const int Alarms_History = 3;
      public const int Historical_Events = 4;
      public const int Summary = 5;
   }
}
