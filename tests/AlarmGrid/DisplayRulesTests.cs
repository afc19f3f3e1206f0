using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.PopupWindow;
using ElleLix.HistClient.Util;
using ElleLix.Visualization.GraphicLibraryPublic;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace HmiSuite.Tests.AlarmGrid
{
    // The grid's display rules as the host runs it: expression compile, return-to-normal colour, the time zone's round
    // trip through the XML, and the query the user left running.
    public class DisplayRulesTests
    {
        private static int RowOf(AlarmClient grid, string name) =>
            Enumerable.Range(1, grid.RowCount).FirstOrDefault(row => grid.GetItem(row, "Name") == name);

        // The host compiles the grid's expressions; Compile hands the host's data on to each stored expression
        // (here: the operator's tag is gone from the tag file, so each compiled expression reports its error).
        [Fact]
        public void Compile_ReachesTheGridsExpressions()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                IWellKnownClientControl control = host.Grid;
                control.GetExpressions(out List<IExpression> expressions);
                Assert.NotEmpty(expressions);
                File.WriteAllText(host.TagFile, "# no tags\n");
                Assert.True(host.WaitFor(() => expressions.All(e => e.Value == null)));
                control.Compile(null);
                Assert.All(expressions, e => Assert.True(e.HasError));
            }
        }

        // The return-to-normal colour of the configuration (the colours page's one RTN colour) colours the
        // unacknowledged returned-to-normal rows.
        [Fact]
        public void ReturnToNormalColour_ColoursTheRtnRows()
        {
            string config = Path.GetTempFileName();
            XDocument xml = XDocument.Load(Path.Combine(AlarmGridFixture.HostDir, "config.xml"));
            XElement rtn = xml.Descendants("RTN").Single();
            rtn.Element("TextColor").SetAttributeValue("G", 128);
            rtn.Element("BackGroundColor").SetAttributeValue("B", 0);
            xml.Save(config);
            try
            {
                using (AlarmGridFixture host = new AlarmGridFixture(config))
                {
                    UltraGridRow row = host.Grid.Controls.OfType<UltraGrid>().First().Rows[RowOf(host.Grid, "Tank1.Level.Dev.Major") - 1];
                    Assert.Equal("UNACK_RTN", host.Grid.GetItem(row.Index + 1, "State"));
                    Assert.True(host.WaitFor(() => row.Appearance.ForeColor.ToArgb() == Color.FromArgb(0, 128, 0).ToArgb()
                        && row.Appearance.BackColor.ToArgb() == Color.Yellow.ToArgb()));
                }
            }
            finally
            {
                File.Delete(config);
            }
        }

        // A zone chosen by its display name is kept through the XML save and load; an unknown zone
        // gives the client's zone.
        [Fact]
        public void TimeZone_IsKeptThroughTheXml()
        {
            aaTimeZone india = new aaServers().TimeZones.GetTimeZoneByRegistryName("Asia/Kolkata");
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("AlarmGridHost"));
            using (AlarmClient grid = new AlarmClient())
            {
                grid.TimeZone.TimeZone = india.DisplayName;
                Assert.Equal(india.StandardName, grid.TimeZone.m_TimeZone);
                ((IWellKnownClientControl)grid).Save(doc, doc.DocumentElement);
                using (AlarmClient copy = new AlarmClient { HideErrors = true })
                {
                    ((IWellKnownClientControl)copy).Load(doc.DocumentElement);
                    Assert.Equal(india.StandardName, copy.TimeZone.m_TimeZone);
                    Assert.Equal(india.DisplayName, copy.TimeZone.TimeZone);
                }
                // An unknown zone falls back to the client's zone.
                ((XmlElement)doc.SelectSingleNode("//*[@TimeZone]")).SetAttribute("TimeZone", "(UTC+09:00) Atlantis/Nowhere");
                using (AlarmClient copy = new AlarmClient { HideErrors = true })
                {
                    ((IWellKnownClientControl)copy).Load(doc.DocumentElement);
                    Assert.Equal(new aaServers().TimeZones.LocalTimeZone.DisplayName, copy.TimeZone.TimeZone);
                }
            }
        }

        // The query the user ran and kept (query favourites, OK) is the one that runs, alone ticked, when this
        // grid instance starts again; another instance keeps its own queries.
        [Fact]
        public void RunningQuery_RunsAgainAfterARestart()
        {
            const string name = "DisplayRulesRestart", instance = "DisplayRulesTests.Grid1";
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Galleto");
            Func<AlarmGridFixture, bool> showsUtilities = host =>
                host.WaitFor(() => host.Grid.RowCount > 0 && Enumerable.Range(1, host.Grid.RowCount).All(r => host.Grid.GetItem(r, "Group") == "Utilities"));
            try
            {
                using (AlarmGridFixture host = new AlarmGridFixture(instance: instance))
                {
                    host.Grid.QueryFilters.FavoriteFilters.Add(new Filter(name, "(Provider = 'Process' AND Group = 'Utilities')", null, false, false));
                    host.Grid.RunQuery(name, false);
                    Assert.True(showsUtilities(host));
                    using (QueryFiltersForm form = new QueryFiltersForm { GridControl = host.Grid })
                    {
                        form.Shown += (s, e) => form.BeginInvoke(new Action(((Button)form.Controls.Find("btnOK", true).Single()).PerformClick));
                        Assert.Equal(DialogResult.OK, form.ShowDialog());
                    }
                }
                using (AlarmGridFixture host = new AlarmGridFixture(instance: instance))
                {
                    Assert.True(showsUtilities(host));
                    Assert.Equal(new[] { name }, host.Grid.QueryFilters.GetAllQueries().Where(f => f.IsSelected).Select(f => f.FilterName));
                    Assert.Equal(name, host.Grid.Favorite);
                }
                using (AlarmGridFixture host = new AlarmGridFixture())
                    Assert.Null(host.Grid.QueryFilters.GetFilterByName(name));
            }
            finally
            {
                foreach (string f in Directory.GetFiles(folder, "UserQueryFilter_*.xml").Where(f => File.ReadAllText(f).Contains(name)))
                    File.Delete(f);
            }
        }
    }
}
