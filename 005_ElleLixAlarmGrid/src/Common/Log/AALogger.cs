/*
 * Passes each grid log message unchanged to the platform logger, mapping Error, Trace and Warn to
 * its matching error, trace and warning calls.
 */
namespace ElleLix.AlarmGrid.Common.Log
{
   /// <summary>
   /// Log that writes to the platform logger.
   /// </summary>
   public class AALogger : ILog
   {
      public void Error(string message)
      {
         ArchestrA.Diagnostics.Logger.LogError(message);
      }

      public void Trace(string message)
      {
         ArchestrA.Diagnostics.Logger.LogTrace(message);
      }

      public void Warn(string message)
      {
         ArchestrA.Diagnostics.Logger.LogWarning(message);
      }
   }
}
