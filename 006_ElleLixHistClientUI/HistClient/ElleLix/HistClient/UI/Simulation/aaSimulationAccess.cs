using System;
using System.Globalization;
using Microsoft.Win32;

namespace ElleLix.HistClient.UI.Simulation
{
    /// <summary>
    /// Access to a simulated clock that a simulator publishes in the registry under
    /// HKEY_CURRENT_USER\Software\ElleLix\HistClient\Simulation: Enabled (1 = simulated time),
    /// SimulatedStartUtc and RealStartUtc (round-trip UTC times: the simulated time at the real
    /// moment the run started), Speed (simulated seconds per real second) and ResetFlag (changed
    /// by the simulator on every reset). The values are read at most once a second.
    /// </summary>
    public static class aaSimulationAccess
    {
        private const string KeyName = @"Software\ElleLix\HistClient\Simulation";
        private static readonly object s_lock = new object();
        private static DateTime s_readAt = DateTime.MinValue;
        private static bool s_enabled;
        private static DateTime s_simulatedStartUtc;
        private static DateTime s_realStartUtc;
        private static double s_speed = 1;
        private static long s_resetFlag;

        /// <summary>Whether the trend runs on simulated time rather than the servers' clocks.</summary>
        public static bool IsSimTime
        {
            get
            {
                lock (s_lock)
                {
                    Refresh();
                    return s_enabled;
                }
            }
        }

        /// <summary>The simulator's reset counter; a change means the simulated history restarted.</summary>
        public static long GetSimResetFlag
        {
            get
            {
                lock (s_lock)
                {
                    Refresh();
                    return s_resetFlag;
                }
            }
        }

        /// <summary>The simulated current time (UTC).</summary>
        internal static DateTime SimulatedUtcNow
        {
            get
            {
                lock (s_lock)
                {
                    Refresh();
                    DateTime now = DateTime.UtcNow;
                    return s_simulatedStartUtc.AddTicks((long)((now - s_realStartUtc).Ticks * s_speed));
                }
            }
        }

        private static void Refresh()
        {
            DateTime now = DateTime.UtcNow;
            if (now - s_readAt < TimeSpan.FromSeconds(1) && now >= s_readAt)
            {
                return;
            }
            s_readAt = now;
            s_enabled = false;
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
                {
                    if (key == null)
                    {
                        return;
                    }
                    s_simulatedStartUtc = ReadTime(key, "SimulatedStartUtc", now);
                    s_realStartUtc = ReadTime(key, "RealStartUtc", now);
                    double speed;
                    s_speed = double.TryParse(Convert.ToString(key.GetValue("Speed", "1"), CultureInfo.InvariantCulture),
                        NumberStyles.Float, CultureInfo.InvariantCulture, out speed) ? speed : 1;
                    s_resetFlag = Convert.ToInt64(key.GetValue("ResetFlag", 0L), CultureInfo.InvariantCulture);
                    s_enabled = Convert.ToInt32(key.GetValue("Enabled", 0), CultureInfo.InvariantCulture) != 0;
                }
            }
            catch (Exception ex)
            {
                ElleLix.Diagnostics.Logger.LogWarning("Simulation settings unreadable: " + ex.Message);
            }
        }

        private static DateTime ReadTime(RegistryKey key, string name, DateTime defaultValue)
        {
            DateTime time;
            return DateTime.TryParse(Convert.ToString(key.GetValue(name), CultureInfo.InvariantCulture), CultureInfo.InvariantCulture,
                DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out time) ? time : defaultValue;
        }
    }
}
