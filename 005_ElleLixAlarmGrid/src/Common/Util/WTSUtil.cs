/*
 * Reports the domain and machine name seen by the user of the current process's Windows session.
 * Each public method first maps the process to its session with ProcessIdToSessionId. It then uses
 * the local Environment values or asks Remote Desktop Services about the session through
 * GetClientInfo. A failed session lookup yields an empty string rather than an exception.
 */
#region Using Directives

using System;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
#endregion

namespace ElleLix.AlarmGrid.Common.Util
{
    /// <summary>
    /// Get system identity related info util class
    /// </summary>
    public sealed class WTSUtil
    {
        /// <summary>
        /// Returns nonzero on success and writes the process's session id.
        /// </summary>
        [DllImport("Kernel32", EntryPoint = "ProcessIdToSessionId")]
        public extern static int ProcessIdToSessionId(int procId, out int sessId);
        /// <summary>
        /// Returns the session attached to the physical console.
        /// </summary>
        [DllImport("Kernel32", EntryPoint = "WTSGetActiveConsoleSessionId")]
        public extern static int WTSGetActiveConsoleSessionId();
        /// <summary>
        /// With IntPtr.Zero as the server handle the query goes to the local server, and the
        /// returned text is marshaled into the StringBuilder.
        /// </summary>
        [DllImport("Wtsapi32.dll", EntryPoint = "WTSQuerySessionInformation")]
        public static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, WTSInfoClass wtsInfoClass, out StringBuilder ppBuffer, out int pBytesReturned);
        // WTS_INFO_CLASS
        public enum WTSInfoClass
        {
            /// <summary>
            /// The enum travels as its integer, so the members must keep the native WTS_INFO_CLASS
            /// order, starting at zero.
            /// </summary>
            WTSInitialProgram,
            WTSApplicationName,
            WTSWorkingDirectory,
            WTSOEMId,
            WTSSessionId,
            WTSUserName,
            WTSWinStationName,
            WTSDomainName,
            WTSConnectState,
            WTSClientBuildNumber,
            WTSClientName,
            WTSClientDirectory,
            WTSClientProductId,
            WTSClientHardwareId,
            WTSClientAddress,
            WTSClientDisplay,
            WTSClientProtocolType
        }

        /// <summary>
        /// Specific widnows version logging function for debugging purpose
        /// </summary>
        /// <param name="caozuo"></param>
        public static void WriteLog(string caozuo)
        {
        }
        /// <summary>
        /// Session 0 counts as local and uses Environment.UserDomainName. Any other session reports
        /// the domain recorded for that session.
        /// </summary>
        public static string GetDomainName()
        {
            string userDomainName;

            int pid = Process.GetCurrentProcess().Id;
            int sessId = 0;
            if (ProcessIdToSessionId(pid, out sessId) != 0)
            {
                if (sessId == 0)
                {
                    userDomainName = Environment.UserDomainName;
                    return userDomainName;
                }
                else
                {
                    string tmpstr = "";
                    tmpstr = GetClientInfo(sessId, WTSInfoClass.WTSDomainName);
                    return tmpstr.ToString();
                }
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Unlike GetDomainName, this compares against the active console session rather than
        /// session 0. On the console it returns the local machine name; otherwise it returns the
        /// client name the session reports.
        /// </summary>
        public static string GetMachineName()
        {
            string machineName;
            int pid = Process.GetCurrentProcess().Id;
            int sessId = 0;
            int currentSessionId = 0;
            if (ProcessIdToSessionId(pid, out sessId) != 0)
            {
                currentSessionId = WTSGetActiveConsoleSessionId();
                if (sessId == currentSessionId)
                {
                    machineName = Environment.MachineName;
                    return machineName;
                }
                else
                {
                    string tmpstr = "";
                    tmpstr = GetClientInfo(sessId, WTSInfoClass.WTSClientName);

                    return tmpstr.ToString();
                }

            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// Any failure or exception yields an empty string, and a successful answer is trimmed.
        /// </summary>
        private static string GetClientInfo(int sessId, WTSInfoClass wtsInfoClass)
        {
            try
            {
                int size = 0;
                IntPtr ptrRegLocation = IntPtr.Zero;
                StringBuilder tmpstr = new StringBuilder();
                bool success = WTSQuerySessionInformation(IntPtr.Zero, sessId, wtsInfoClass, out tmpstr, out size);
                if (success)
                {
                    return tmpstr.ToString().Trim();
                }
            }
            catch
            { }
            return "";
        }

    }

}
