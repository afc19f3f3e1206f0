namespace ElleLix.AlarmGrid.Common.Log
{
   /// <summary>
   /// Log of the grid.
   /// </summary>
   public interface ILog
   {
      void Error(string message);
      void Trace(string message);
      void Warn(string message);
   }
}
