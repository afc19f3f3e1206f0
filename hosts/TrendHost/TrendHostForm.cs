using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI;

namespace TrendHost
{
    /// <summary>
    /// The trend application's window: the chart with its time-range picker above it, one historian
    /// server logged on to the historian's database, the samples container, and the pens for the
    /// tags asked for, over the last span (historical mode) or as real-time pens (real-time mode).
    /// </summary>
    public sealed class TrendHostForm : Form
    {
        /// <summary>The server the samples belong to, whose Runtime database the logon reaches.</summary>
        public const string ServerName = "localhost";

        private static readonly Color[] s_rtColors = { Color.Blue, Color.Red, Color.Green, Color.DarkOrange, Color.Purple };

        private readonly string[] m_tags;
        private readonly TimeSpan m_span;

        /// <summary>Logs on with the user and password given; with no user, with integrated security.</summary>
        public TrendHostForm(string dataFile, string[] tags, TimeSpan span, bool realTime, string user, string password)
        {
            Text = "Trend";
            ClientSize = new Size(900, 560);
            Samples = new SampleData(dataFile);
            m_tags = (tags != null && tags.Length > 0) ? tags : Samples.TagNames;
            m_span = span;

            InstallRetrievalStyles();
            Chart = new aaChartControl(realTime);
            Chart.Dock = DockStyle.Fill;
            Controls.Add(Chart);
            aaTimeRangePicker picker = Chart.TimeRangePicker;
            picker.Dock = DockStyle.Top;
            Controls.Add(picker);

            Servers = aaServersFactory.Create(true);
            Server = (aaServer)Servers.Add(ServerName, false);
            Samples.DefineTags(Server);
            Server.IntegratedSecurity = string.IsNullOrEmpty(user);
            Server.UserName = user;
            Server.Password = password;
            string error;
            if (!Server.LogOn(out error))
            {
                throw new InvalidOperationException(string.Format("Cannot log on to the historian's database on {0}: {1}", ServerName, error));
            }
            Chart.Servers = Servers;
            Chart.CurrentServer = Server;
            Container = new SampleTrendContainer(Chart, Samples);
            Chart.TrendContainer = Container;
        }

        public aaChartControl Chart { get; private set; }

        /// <summary>
        /// As setup does: the retrieval styles shipped with the chart (Trend folder beside the program)
        /// go to the program data folder the trend reads them from, unless the copy there is as new.
        /// </summary>
        private static void InstallRetrievalStyles()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "ArchestrA", "ActiveFactory", "Trend");
            Directory.CreateDirectory(folder);
            foreach (string file in new[] { "RetrievalStyles.xml", "RetrievalStyles.xsd" })
            {
                string source = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Trend", file);
                string target = Path.Combine(folder, file);
                if (!File.Exists(target) || File.GetLastWriteTimeUtc(source) > File.GetLastWriteTimeUtc(target))
                {
                    File.Copy(source, target, true);
                }
            }
        }

        public IServersInterface Servers { get; private set; }

        public aaServer Server { get; private set; }

        public SampleData Samples { get; private set; }

        public SampleTrendContainer Container { get; private set; }

        /// <summary>Once the window is up: the pens, then the time span, which fetches the data.</summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            if (Chart.RTTrendControlMode)
            {
                for (int i = 0; i < m_tags.Length; i++)
                {
                    aaTag tag = Servers.CreateTag(ServerName, m_tags[i], false);
                    RTPenData pen = new RTPenData(true, m_tags[i], m_tags[i], tag.Description, m_tags[i], s_rtColors[i % s_rtColors.Length],
                                                  ServerName, tag.Units, new PenStyle(1, DashStyle.Solid, 2, aaTrendValueFormat.Decimal, 0, 0), m_tags[i]);
                    Chart.AddRTTag(new aaRTTrendItem(Chart, pen, tag, tag.MinEU, tag.MaxEU));
                }
            }
            else
            {
                Chart.AddTags(Chart.GetTagsFromSource(Server, m_tags));
            }
            DateTime end = DateTime.Now;
            Chart.SetTrendTimeSpan(end - m_span, end, aaTimeRangeEnumeration.Custom);
            if (Chart.RTTrendControlMode)
            {
                // A real-time chart takes the span at a refresh, then shows its pens live.
                Chart.RefreshData();
                Chart.LiveMode = true;
            }
        }
    }
}
