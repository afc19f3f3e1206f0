namespace ElleLix.AlarmGrid.UI.Grid
{
   /// <summary>
   /// Security mode of the viewer application.
   /// </summary>
   public enum INTOUCHSECMODE
   {
      eNone,
      eInTouch,
      eOS,
      eArchestrA
   }
}
