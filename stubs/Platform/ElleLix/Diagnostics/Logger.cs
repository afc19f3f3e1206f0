// Stand-in for the platform's logging library (ElleLix.Diagnostics.Logger): writes to Trace.
// IsLoaded tells whether this process has set up its logger identity; ResetLoggerCheck drops it so that
// the next LogSetIdentityName sets it up again.
using ArchestrA.Diagnostics;

namespace ElleLix.Diagnostics
{
    public static class Logger
    {
        private static readonly TraceLog s_log = new TraceLog();

        public static bool IsLoaded { get { return s_log.IdentityName != null; } }
        public static void ResetLoggerCheck() { s_log.IdentityName = null; }
        public static void LogSetIdentityName(string identityName) { s_log.IdentityName = identityName; }
        public static int LogRegisterCustomFlag(string flagName) { return s_log.RegisterCustomFlag(flagName); }
        public static void LogCustom(int flag, string message) { s_log.Custom(flag, message); }
        public static void LogTrace(string message) { s_log.Write("Trace", message); }
        public static void LogInfo(string message) { s_log.Write("Info", message); }
        public static void LogWarning(string message) { s_log.Write("Warning", message); }
        public static void LogError(string message) { s_log.Write("Error", message); }
    }
}
