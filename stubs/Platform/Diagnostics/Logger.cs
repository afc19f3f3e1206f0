// Stand-in for the platform's logging library (ArchestrA.Diagnostics.Logger): writes to Trace.
namespace ArchestrA.Diagnostics
{
    /// <summary>
    /// All calls share one TraceLog, so the identity name and custom flags hold process-wide.
    /// </summary>
    public static class Logger
    {
        private static readonly TraceLog s_log = new TraceLog();

        public static void LogSetIdentityName(string identityName) { s_log.IdentityName = identityName; }
        public static int LogRegisterCustomFlag(string flagName) { return s_log.RegisterCustomFlag(flagName); }
        public static void LogCustom(int flag, string message) { s_log.Custom(flag, message); }
        public static void LogTrace(string message) { s_log.Write("Trace", message); }
        public static void LogInfo(string message) { s_log.Write("Info", message); }
        public static void LogWarning(string message) { s_log.Write("Warning", message); }
        public static void LogError(string message) { s_log.Write("Error", message); }
        public static void LogEntryExit(string message) { s_log.Write("EntryExit", message); }
    }
}
