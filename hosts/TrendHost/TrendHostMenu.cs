/*
 * Builds the main menu for one chart: each entry's click runs a lambda that calls that chart, so
 * the commands are the chart's own methods, a few of them combined, and the menu keeps no state.
 * File carries opening, import, saving, picture and data export, and printing. Edit carries undo
 * and redo, annotation, auto-scaling, freeze and run, and the sign-on reset.
 */
using System;
using System.Windows.Forms;
using ElleLix.HistClient.UI;
using ElleLix.HistClient.Util;

namespace TrendHost
{
    /// <summary>
    /// The trend application's menu bar: the chart's file, export, print and edit commands, and what
    /// a script of the application calls (freeze, run, single sign-on reset).
    /// </summary>
    internal static class TrendHostMenu
    {
        public static MainMenu Create(aaChartControl chart)
        {
            MainMenu menu = new MainMenu();
            // Save writes to the chart's current FileName once the chart has been saved before,
            // and otherwise behaves as Save as.
            menu.MenuItems.Add(new MenuItem("&File", new[]
            {
                Item("&New", () => chart.FileNew()),
                Item("&Open...", () => chart.FileOpen()),
                Item("&Import .crv...", () =>
                {
                    string file = null;
                    string[] files;
                    if (aaSandBox.ChooseOpenFileName("Trend (*.crv)|*.crv", 1, false, ref file, out files) == DialogResult.OK)
                    {
                        // The import starts from a new chart and refreshes only if FileOpenCRV
                        // reports success, so a failed import leaves the chart as FileNew left it.
                        chart.FileNew();
                        if (chart.FileOpenCRV(file))
                        {
                            chart.RefreshData();
                        }
                    }
                }),
                Item("&Save", () => { if (chart.HasBeenSaved) chart.FileSave(chart.FileName); else chart.FileSave(); }),
                Item("Save &as...", () => chart.FileSave()),
                Item("Open defaults", () => chart.FileOpenDefault()),
                Item("Save defaults", () => chart.FileSaveDefault()),
                new MenuItem("-"),
                Item("Save &picture...", () => chart.FileSaveImage()),
                Item("Save &data...", () => chart.FileSaveData()),
                new MenuItem("-"),
                Item("&Print...", () => chart.ShowPrintDialog()),
                Item("Print &batch (last day)...", () =>
                {
                    string file = null;
                    string[] files;
                    // Batch print runs only after an OK result and passes the whole files array,
                    // not file, with a one-day range.
                    if (aaSandBox.ChooseOpenFileName(chart.FileFilter, 1, true, ref file, out files) == DialogResult.OK)
                    {
                        chart.PrintTrendBatch(files, aaTimeRangeEnumeration.Day1);
                    }
                }),
            }));
            menu.MenuItems.Add(new MenuItem("&Edit", new[]
            {
                Item("&Undo", () => chart.Undo()),
                Item("&Redo", () => chart.Redo()),
                Item("A&nnotate chart", () => chart.AnnotateChart()),
                Item("&Auto-scale pens", () => chart.ScaleAutoAllTags()),
                Item("&Freeze", () => chart.SetFreezeMode()),
                Item("Ru&n", () => chart.ResetFreezeMode()),
                Item("Reset &sign-on", () => chart.ResetSSOLogin()),
            }));
            return menu;
        }

        /// <summary>
        /// Adapts an Action to the EventHandler that MenuItem expects; the sender and event
        /// arguments are dropped, since no command uses them.
        /// </summary>
        private static MenuItem Item(string text, Action action)
        {
            return new MenuItem(text, delegate { action(); });
        }
    }
}
