using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ElleLix.HistClient.UI;
using TrendHost;

namespace HmiSuite.Tests.TrendChart
{
    /// <summary>
    /// The chart started as hosts/TrendHost starts it: the host's window (chart, time-range picker,
    /// the server logged on to the historian's database, stubs/alarmdb, with the host's login, the
    /// samples container, pens for the tags over the last hours), shown.
    /// </summary>
    public sealed class TrendFixture : IDisposable
    {
        public const string User = "histuser", Password = "alarmpass";

        public TrendFixture(params string[] tags) : this(false, 24, tags)
        {
        }

        public TrendFixture(bool realTime, double hours, params string[] tags)
        {
            Form = new TrendHostForm(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples.csv"), tags, TimeSpan.FromHours(hours), realTime, User, Password);
            Form.Show();
            Application.DoEvents();
        }

        public TrendHostForm Form { get; private set; }

        public aaChartControl Chart
        {
            get { return Form.Chart; }
        }

        /// <summary>The chart's pen by index.</summary>
        public aaTrendItem Pen(int index)
        {
            return (aaTrendItem)Chart.Items[index];
        }

        /// <summary>Runs the window's messages and timers until the condition holds or the time is up.</summary>
        public bool PumpUntil(Func<bool> condition, int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition() && watch.ElapsedMilliseconds < milliseconds)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
            return condition();
        }

        public void Dispose()
        {
            Chart.AppIsQuitting = true;
            Form.Dispose();
        }
    }
}
