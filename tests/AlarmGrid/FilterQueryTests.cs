using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.PopupWindow;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace HmiSuite.Tests.AlarmGrid
{
    public class FilterQueryTests
    {
        private static List<string> Column(AlarmClient grid, string column)
        {
            return Enumerable.Range(1, grid.RowCount).Select(r => grid.GetItem(r, column)).ToList();
        }

        // True once the grid shows rows and every row's column value is one of the values.
        private static bool ShowsOnly(AlarmGridFixture host, string column, params string[] values)
        {
            return host.WaitFor(() => host.Grid.RowCount > 0 && Column(host.Grid, column).All(values.Contains));
        }

        private static IEnumerable<Control> Descendants(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        // A valid alarm query becomes the default filter's criteria and the grid requeries with it; an
        // invalid one leaves the criteria as they were.
        [Fact]
        public void AlarmQuery_IsConvertedToTheDefaultFilter_AndRequeried()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                host.Grid.AlarmQuery = @"\Process!Utilities";
                Assert.Equal("(Provider = 'Process' AND Group = 'Utilities')", host.Grid.QueryFilters.DefaultFilter.FilterCriteria);
                Assert.True(ShowsOnly(host, "Group", "Utilities"));
                host.Grid.AlarmQuery = @"Galaxy!Area1";
                Assert.Equal("(Provider = 'Process' AND Group = 'Utilities')", host.Grid.QueryFilters.DefaultFilter.FilterCriteria);
            }
        }

        // The filter sent to the historian over REST: a class at or above a bound keeps the bound's class, and a
        // quote in a value is doubled, as OData writes it.
        [Fact]
        public void ODataFilter_KeepsTheBoundsClass_AndDoublesQuotes()
        {
            Column alarmClass = new Column("Class", "Class", ColumnType.Text, true, 80, 0);
            Column group = new Column("Group", "Group", ColumnType.Text, true, 80, 1);
            Assert.Equal("('Alarm_Class' ge 'Critical' or IsAlarm eq false)", new Oper(FilterOperator.LargeOrEqualTo).GetSaveODataScript(alarmClass, "Critical"));
            Assert.Equal("'Source_Area' eq 'O''Hare'", new Oper(FilterOperator.EqualTo).GetSaveODataScript(group, "O'Hare"));
        }

        // The filter script parser refuses wrong scripts with its errors, and a node cannot move below itself.
        [Fact]
        public void FilterScriptErrors_AreReported()
        {
            List<Column> columns = new List<Column>
            {
                new Column("Provider", "Provider", ColumnType.Text, true, 100, 1),
                new Column("Group", "Group", ColumnType.Text, true, 100, 2),
                new Column("Priority", "Priority", ColumnType.Numeric, true, 100, 3),
            };
            Func<string, FilterRootNode> parse = s => new Filter("F", s, columns, true, false).GetFilterTree(columns);
            Assert.Throws<LexicalInvalidCharExceptions>(() => parse("Priority = 5 # 3"));
            Assert.Throws<LexicalInvalidOperatorExceptions>(() => parse("Priority =< 5"));
            Assert.Throws<LexicalWrongNumberExceptions>(() => parse("Priority = 5x"));
            Assert.Throws<LexicalWrongStringExceptions>(() => parse("Group = 'Area1"));
            Assert.Throws<BracketNotMatchException>(() => parse("(Priority = 5 AND Group = 'A'"));
            Assert.Throws<BracketNotMatchException>(() => parse("Priority = 5)"));
            Assert.Throws<AndOrNotMatchException>(() => parse("Priority = 5 AND Group = 'A' OR Group = 'B'"));
            Assert.Throws<InvalidColumnException>(() => parse("Colour = 'red'"));

            FilterRootNode root = parse("Provider = 'Galaxy' AND (Group = 'A' OR Group = 'B')");
            FilterAndOrNode or = (FilterAndOrNode)((FilterAndOrNode)root.ChildNode).ChildNodes[1];
            Assert.Throws<MoveNodeToChildException>(() => root.ChildNode.MoveTo(or.ChildNodes[0]));
        }

        // The filter editor builds a filter from a column, an operator and a value; as a runtime filter it
        // narrows the grid.
        [Fact]
        public void EditFilterForm_BuildsAFilter_ThatNarrowsTheGrid()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                FilterList favourites = host.Grid.QueryFilters.FavoriteFilters;
                Filter filter = new Filter("Boilers", string.Empty, null, true, false);
                using (EditFilterForm form = new EditFilterForm { GridControl = host.Grid, Filter = filter, Filters = favourites, QueriesFilters = favourites, Root = filter.GetFilterTree(null) })
                {
                    form.Shown += (s, e) =>
                    {
                        ListBox columns = Find<ListBox>(form, "lstColumns");
                        columns.SelectedItems.Clear();
                        columns.SelectedItem = columns.Items.Cast<Column>().Single(c => c.ColumnName == "Group");
                        Find<Button>(form, "btnAddNode").PerformClick();
                        TreeView tree = Find<TreeView>(form, "tvFilterTree");
                        Rectangle node = tree.Nodes[0].Bounds;
                        typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance)
                            .Invoke(tree, new object[] { new MouseEventArgs(MouseButtons.Left, 1, node.X + 2, node.Y + 2, 0) });
                        Find<ComboBox>(form, "cmbOperators").SelectedItem = "=";
                        Find<TextBox>(form, "txtValue").Text = "Boilers";
                        Find<Button>(form, "btnSetValue").PerformClick();
                        Find<Button>(form, "btnOK").PerformClick();
                    };
                    Assert.Equal(DialogResult.OK, form.ShowDialog());
                    filter.FilterCriteria = form.Root.GetScriptForSave();
                }
                Assert.Equal("Group = 'Boilers'", filter.FilterCriteria);
                favourites.Add(filter);
                host.Grid.RunQuery("Boilers", true);
                Assert.True(ShowsOnly(host, "Group", "Boilers"));
            }
        }

        // Favourites exported to a file are loaded by the script calls, appended (a
        // favourite of the same name stays) or overwritten, and run as the grid's query.
        [Fact]
        public void FavouriteQueries_FromAFile_AreAppendedOrOverwritten_AndRun()
        {
            string file = Path.GetTempFileName();
            try
            {
                using (AlarmGridFixture host = new AlarmGridFixture())
                {
                    FilterList export = new FilterList { new Filter("Plant", "(Provider = 'Process' AND Group = 'Utilities')", null, false, false) };
                    Assert.True(export.Export(file));
                    host.Grid.RunQueryFromFile(file, "Plant", false);
                    Assert.True(ShowsOnly(host, "Group", "Utilities"));

                    export[0].FilterCriteria = "(Provider = 'Process' AND Group = 'Packaging')";
                    export.Export(file);
                    host.Grid.LoadQueryFilterFile(file, "Append");
                    Assert.Contains("Utilities", host.Grid.QueryFilters.GetFilterByName("Plant").FilterCriteria);
                    host.Grid.LoadQueryFilterFile(file, "Overwrite");
                    host.Grid.RunQuery("Plant", false);
                    Assert.True(ShowsOnly(host, "Group", "Packaging"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The grid instance's queries and filters saved at run time (UserQueryFilter_NNN.xml, mapped in
        // InstancesMap.dat) replace the configured ones when the grid starts again.
        [Fact]
        public void UserQueries_AreSavedPerInstance_AndLoadedAtTheNextStart()
        {
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Galleto");
            DateTime start = DateTime.Now.AddSeconds(-1);
            try
            {
                using (AlarmGridFixture host = new AlarmGridFixture())
                {
                    host.Grid.QueryFilters.FavoriteFilters.Add(new Filter("Mine", "(Provider = 'Galaxy' AND Group = 'Area1')", null, false, false));
                    host.Grid.QueryFilters.Save(host.Grid);
                }
                Assert.Contains(Directory.GetFiles(folder, "UserQueryFilter_*.xml"), f => File.GetLastWriteTime(f) >= start);
                using (AlarmGridFixture host = new AlarmGridFixture())
                    Assert.Equal("(Provider = 'Galaxy' AND Group = 'Area1')", host.Grid.QueryFilters.GetFilterByName("Mine").FilterCriteria);
            }
            finally
            {
                // The user file would be loaded by every later grid: remove it.
                foreach (string f in Directory.GetFiles(folder, "UserQueryFilter_*.xml").Where(f => File.GetLastWriteTime(f) >= start))
                    File.Delete(f);
            }
        }

        // A <ref> placeholder in the query is resolved through the host's expressions.
        [Fact]
        public void ReferenceInTheQuery_IsResolvedFromTheHostsTags()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                File.AppendAllText(host.TagFile, "CurrentArea=Boilers\n");
                host.Grid.AlarmQuery = @"\Galaxy!<CurrentArea>";
                Assert.True(ShowsOnly(host, "Group", "Boilers"));
            }
        }

        // A bare alarm-group name is expanded from the application's alarm-group file (found through the
        // HMI profile) into the OR of its providers' queries; a provider naming a hot-backup pair is not filtered on.
        [Fact]
        public void AlarmGroupName_IsExpandedFromTheAlarmGroupFile()
        {
            string dir = Path.Combine(Path.GetTempPath(), "almgrp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "almgrp.ini"), "[Plant]\nProvider1=\\Galaxy!Boilers\nProvider2=\\Process!Utilities\n");
            File.WriteAllText(Path.Combine(dir, "profile.ini"), "[InTouch]\nApplicationDirectory=" + dir + "\n");
            File.WriteAllText(Path.Combine(dir, "HotBackup.ini"), "[HotBackup]\nGalaxy=\\\\Node1\\Galaxy,\\\\Node2\\Galaxy\n");
            Environment.SetEnvironmentVariable("ITAPPPATH_PROFILE", Path.Combine(dir, "profile.ini"));
            try
            {
                using (AlarmGridFixture host = new AlarmGridFixture())
                {
                    host.Grid.AlarmQuery = "Plant";
                    Assert.Equal("(Provider = 'Galaxy' AND Group = 'Boilers') OR (Provider = 'Process' AND Group = 'Utilities')",
                        host.Grid.QueryFilters.DefaultFilter.FilterCriteria);
                    Assert.True(ShowsOnly(host, "Group", "Boilers", "Utilities"));
                    Assert.Contains("Utilities", Column(host.Grid, "Group"));
                    // Galaxy names a hot-backup pair (HotBackup.ini beside the alarm-group file): its alarms come from
                    // either provider of the pair, so the filter of the grid's rows sets no provider condition.
                    Assert.Equal(string.Empty, host.Grid.QueryFilters.DefaultFilter.FilterScript);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("ITAPPPATH_PROFILE", null);
                Directory.Delete(dir, true);
            }
        }

        // A condition typed in the column filter row of historical alarms filters the rows of every page.
        [Fact]
        public void ColumnFilterRow_FiltersTheHistoricalAlarms()
        {
            using (AlarmGridFixture host = new AlarmGridFixture("config-history.xml", waitForRows: false))
            {
                Assert.True(host.WaitFor(() => host.Grid.RowCount == 57, 20000));
                DataGridView view = Descendants(host.Grid).OfType<DataGridView>().First();
                view.CurrentCell = view[view.Columns["Group"].Index, 0];
                view.BeginEdit(true);
                view.EditingControl.Text = "Area2";
                view.NotifyCurrentCellDirty(true);
                view.EndEdit();
                Assert.True(host.WaitFor(() => host.Grid.GetColumnFilterStatus()));
                Assert.True(ShowsOnly(host, "Group", "Area2"));
                Assert.Equal(host.Grid.RowCount, host.Grid.GetFilteredRowCount());
            }
        }

        // With the group-by header on (ShowGroupByHeader, as the runtime-behaviour page sets it), the alarms read
        // from the database show the group-by box above the grid; a column picked in it groups the rows: one group row per value, holding its rows; a click on a group row
        // expands it, another collapses it.
        [Fact]
        public void GroupByHeader_GroupsTheRows_ThatExpandAndCollapse()
        {
            using (AlarmGridFixture host = new AlarmGridFixture("config-history.xml", false, g => g.ShowGroupByHeader = true))
            {
                Assert.True(host.WaitFor(() => host.Grid.RowCount == 57, 20000));
                List<int> counts = Column(host.Grid, "Group").GroupBy(g => g).Select(g => g.Count()).OrderBy(n => n).ToList();
                UltraGrid grid = Descendants(host.Grid).OfType<UltraGrid>().Single();
                Label box = Descendants(grid).OfType<Label>().Single(l => l.GetType().Name == "GroupByBoxView");
                Assert.True(host.WaitFor(() => box.Visible));
                box.ContextMenuStrip.Show(box, Point.Empty);
                box.ContextMenuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "Group").PerformClick();
                box.ContextMenuStrip.Close();
                Assert.True(host.WaitFor(() => grid.Rows.Count == counts.Count && grid.Rows.All(r => r is UltraGridGroupByRow)));
                Assert.Equal(counts, grid.Rows.Select(r => ((UltraGridGroupByRow)r).Rows.Count).OrderBy(n => n).ToList());

                DataGridView view = Descendants(grid).OfType<DataGridView>().Single();
                int collapsed = view.RowCount, first = collapsed - grid.Rows.Count; // below the filter row
                Action clickFirst = () => typeof(DataGridView).GetMethod("OnCellMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(view, new object[] { new DataGridViewCellMouseEventArgs(0, first, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
                clickFirst();
                Assert.Equal(collapsed + ((UltraGridGroupByRow)grid.Rows[0]).Rows.Count, view.RowCount);
                clickFirst();
                Assert.Equal(collapsed, view.RowCount);
            }
        }

        // The sort script calls and a header click order the rows; the sort form's Reset goes back to the
        // configured order.
        [Fact]
        public void SortCalls_OrderTheRows()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                Func<string, bool> sortedBy = column => host.WaitFor(() =>
                {
                    List<string> values = Column(host.Grid, column);
                    return values.Zip(values.Skip(1), (a, b) => string.Compare(a, b, StringComparison.CurrentCulture) <= 0).All(ok => ok);
                });
                List<string> configured = Column(host.Grid, "Name");
                Assert.True(host.Grid.SetSortCriteria("Name:-1"));
                Assert.True(host.WaitFor(() => Column(host.Grid, "Name").SequenceEqual(configured.OrderByDescending(n => n, StringComparer.CurrentCulture))));
                host.Grid.SetSort(3);
                Assert.True(sortedBy("Group"));

                DataGridView view = Descendants(host.Grid).OfType<DataGridView>().First();
                typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view,
                    new object[] { new DataGridViewCellMouseEventArgs(view.Columns["Name"].Index, -1, 1, 1, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)) });
                Assert.True(sortedBy("Name"));
                // Four header clicks, Shift adding the last three as levels, sort ascending by all four in turn.
                UltraGrid grid = Descendants(host.Grid).OfType<UltraGrid>().First();
                MethodInfo headerClicked = typeof(UltraGridBase).GetMethod("OnViewHeaderClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                string[] keys = { "Provider", "Group", "Class", "Name" };
                foreach (string key in keys)
                    headerClicked.Invoke(grid, new object[] { grid.DisplayLayout.Bands[0].Columns[key], key != keys[0] });
                StringComparer text = StringComparer.CurrentCultureIgnoreCase;
                Assert.True(host.WaitFor(() =>
                {
                    List<string[]> rows = Enumerable.Range(1, host.Grid.RowCount).Select(r => keys.Select(k => host.Grid.GetItem(r, k)).ToArray()).ToList();
                    return rows.SequenceEqual(rows.OrderBy(r => r[0], text).ThenBy(r => r[1], text).ThenBy(r => r[2], text).ThenBy(r => r[3], text));
                }));
                using (RuntimeSortingForm form = new RuntimeSortingForm(host.Grid))
                {
                    form.Shown += (s, e) => Find<Button>(form, "btnReset").PerformClick();
                    Assert.Equal(DialogResult.OK, form.ShowDialog());
                }
                Assert.True(host.WaitFor(() => Column(host.Grid, "Name").SequenceEqual(configured)));
            }
        }
    }
}
