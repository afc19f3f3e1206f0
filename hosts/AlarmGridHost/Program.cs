// Start of 005: does the graphic runtime's part for the alarm grid and no more.
// Usage: AlarmGridHost.exe [config.xml [instance]]   (default: config.xml beside the program; the alarms come from the
// file named by ALARMMGR_ALARM_FILE, default alarms.xml beside the program; tag values from tags.txt beside it;
// instance: the grid's instance name, which keys its user query file)
//        AlarmGridHost.exe --design [config.xml|config.bin]   (the editor's part: the property pages, undo and redo,
// and Save, which writes the configuration as XML and as the graphic's binary stream, .xml and .bin; a .bin file is
// loaded by the runtime as it is)
// Historical configurations beside the program: config-history.xml (alarm database), config-rest.xml (historian REST),
// config-like.xml (historian's Runtime database by SQL); they need stubs/alarmdb/start.sh or stubs/HistorianRest running.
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
            if (args.Length > 0 && args[0] == "--design")
                Application.Run(new DesignForm(args.Length > 1 ? args[1] : Path.Combine(dir, "config.xml")));
            else
                Application.Run(new AlarmGridHostForm(args.Length > 0 ? args[0] : Path.Combine(dir, "config.xml"), Path.Combine(dir, "tags.txt"), args.Length > 1 ? args[1] : null));
        }
    }
}
