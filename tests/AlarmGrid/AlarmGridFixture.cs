using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using AlarmGridHost;
using ElleLix.AlarmGrid.UI.Grid;

namespace HmiSuite.Tests.AlarmGrid
{
    // Starts the alarm grid as hosts/AlarmGridHost does (run-time site, configuration from the graphic's stream, the
    // window shown: OnStartup and OnShow), on copies of the host's alarm and tag files that a test may rewrite.
    // Dispose closes the window (OnHide, OnShutDown).
    public sealed class AlarmGridFixture : IDisposable
    {
        public static readonly string HostDir = Path.GetDirectoryName(typeof(AlarmGridHostForm).Assembly.Location);
        private readonly string dir = Path.Combine(Path.GetTempPath(), "alarmgrid-" + Guid.NewGuid().ToString("N"));

        public AlarmGridHostForm Form { get; }
        public AlarmClient Grid => Form.Grid;
        public string AlarmFile { get; }
        public string TagFile { get; }

        // config: a configuration file beside the host (config.xml: current alarms; config-recent.xml: recent alarms
        // and events) or a path; waitForRows: wait until the first rows are shown; starting: runs before the window is
        // shown (e.g. to handle the grid's events); instance: the grid's instance name, which the site gives it.
        public AlarmGridFixture(string config = "config.xml", bool waitForRows = true, Action<AlarmClient> starting = null, string instance = null)
        {
            Directory.CreateDirectory(dir);
            AlarmFile = Path.Combine(dir, "alarms.xml");
            TagFile = Path.Combine(dir, "tags.txt");
            File.Copy(Path.Combine(HostDir, "alarms.xml"), AlarmFile);
            File.Copy(Path.Combine(HostDir, "tags.txt"), TagFile);
            Environment.SetEnvironmentVariable("ALARMMGR_ALARM_FILE", AlarmFile);
            Form = new AlarmGridHostForm(Path.Combine(HostDir, config), TagFile, instance);
            starting?.Invoke(Grid);
            Form.Show();
            if (waitForRows)
                WaitFor(() => Grid.RowCount > 0);
        }

        // Changes the alarm file (its <Alarms> element), as the alarm manager's alarms change.
        public void EditAlarms(Action<XElement> edit)
        {
            XDocument file = XDocument.Load(AlarmFile);
            edit(file.Root);
            file.Save(AlarmFile);
        }

        // Runs the window's messages until the condition holds or the time is up; returns the condition.
        public bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        // Runs the window's messages for the given time (timers tick meanwhile).
        public void Pump(int milliseconds) => WaitFor(() => false, milliseconds);

        public void Dispose()
        {
            if (!Form.IsDisposed)
                Form.Close();
            Form.Dispose();
            Environment.SetEnvironmentVariable("ALARMMGR_ALARM_FILE", null);
            Directory.Delete(dir, true);
        }
    }
}
