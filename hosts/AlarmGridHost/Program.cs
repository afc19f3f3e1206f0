// Start of 005: does the graphic runtime's part for the alarm grid and no more.
// Usage: AlarmGridHost.exe [config.xml]   (default: config.xml beside the program; the alarms come from the file
// named by ALARMMGR_ALARM_FILE, default alarms.xml beside the program; tag values from tags.txt beside it)
using System;
using System.IO;
using System.Windows.Forms;

namespace AlarmGridHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("ALARMMGR_ALARM_FILE")))
                Environment.SetEnvironmentVariable("ALARMMGR_ALARM_FILE", Path.Combine(dir, "alarms.xml"));
            Application.EnableVisualStyles();
            Application.Run(new AlarmGridHostForm(args.Length > 0 ? args[0] : Path.Combine(dir, "config.xml"), Path.Combine(dir, "tags.txt")));
        }
    }
}
