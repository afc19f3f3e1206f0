using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The designer part of the chart: its child controls (chart, splitter, pen list), the context
    /// menu, print document and timers, with their texts from aaChartControl.resources (applyResources).
    /// </summary>
    public partial class aaChartControl
    {
        private ComponentResourceManager resources;

        private void InitializeComponent()
        {
            this.components = new Container();
            this.resources = new ComponentResourceManager(typeof(aaChartControl));
            this.contextMenu = new ContextMenu();
            this.cmiPaste = new MenuItem();
            this.cmiDelete = new MenuItem();
            this.menuItem3 = new MenuItem();
            this.cmiAddAnnotation = new MenuItem();
            this.menuItem11 = new MenuItem();
            this.cmiTagList = new MenuItem();
            this.cmi3D = new MenuItem();
            this.cmiAnnotateChart = new MenuItem();
            this.menuItem1 = new MenuItem();
            this.cmiAbsoluteTime = new MenuItem();
            this.cmiRelativeTime = new MenuItem();
            this.menuItem2 = new MenuItem();
            this.cmiStatistics = new MenuItem();
            this.cmiDataLog = new MenuItem();
            this.cmiNarrow = new MenuItem();
            this.cmiWide = new MenuItem();
            this.menuItem9 = new MenuItem();
            this.cmiProperties = new MenuItem();
            this.cmiOptions = new MenuItem();
            this.cmiLicenseStatus = new MenuItem();
            this.menuItem10 = new MenuItem();
            this.cmiRefresh = new MenuItem();
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.m_liveModeTimer = new Timer(this.components);
            this.m_annotationTimer = new Timer(this.components);
            this.m_FreezeModeTimer = new Timer(this.components);
            this.chartImplementation = new Dundas.Charting.WinControl.Chart();
            this.splitterList = new Splitter();
            this.trendItemsList = new aaTrendItemEditor();
            this.chartImplementation.BeginInit();
            this.SuspendLayout();
            //
            // contextMenu
            //
            this.contextMenu.MenuItems.AddRange(new MenuItem[] {
                this.cmiPaste, this.cmiDelete, this.menuItem3, this.cmiAddAnnotation, this.menuItem11,
                this.cmiTagList, this.cmi3D, this.cmiAnnotateChart, this.menuItem1, this.cmiAbsoluteTime,
                this.cmiRelativeTime, this.menuItem2, this.cmiStatistics, this.cmiDataLog, this.menuItem9,
                this.cmiProperties, this.cmiOptions, this.cmiLicenseStatus, this.menuItem10, this.cmiRefresh });
            this.contextMenu.Popup += new EventHandler(this.contextMenu_Popup);
            this.cmiDataLog.MenuItems.AddRange(new MenuItem[] { this.cmiNarrow, this.cmiWide });
            this.cmiAbsoluteTime.RadioCheck = true;
            this.cmiRelativeTime.RadioCheck = true;
            this.cmiPaste.Click += new EventHandler(this.cmiPaste_Click);
            this.cmiDelete.Click += new EventHandler(this.cmiDelete_Click);
            this.cmiAddAnnotation.Click += new EventHandler(this.cmiAddAnnotation_Click);
            this.cmiTagList.Click += new EventHandler(this.cmiTagList_Click);
            this.cmi3D.Click += new EventHandler(this.cmi3D_Click);
            this.cmiAnnotateChart.Click += new EventHandler(this.cmiAnnotateChart_Click);
            this.cmiAbsoluteTime.Click += new EventHandler(this.cmiAbsoluteTime_Click);
            this.cmiRelativeTime.Click += new EventHandler(this.cmiRelativeTime_Click);
            this.cmiStatistics.Click += new EventHandler(this.cmiStatistics_Click);
            this.cmiNarrow.Click += new EventHandler(this.cmiNarrow_Click);
            this.cmiWide.Click += new EventHandler(this.cmiWide_Click);
            this.cmiProperties.Click += new EventHandler(this.cmiProperties_Click);
            this.cmiOptions.Click += new EventHandler(this.cmiOptions_Click);
            this.cmiLicenseStatus.Click += new EventHandler(this.cmiLicenseStatus_Click);
            this.cmiRefresh.Click += new EventHandler(this.cmiRefresh_Click);
            //
            // printDocument
            //
            this.printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_BeginPrint);
            this.printDocument.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_EndPrint);
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            //
            // timers: live refresh, annotation debounce, freeze (counts seconds)
            //
            this.m_liveModeTimer.Interval = 1000;
            this.m_liveModeTimer.Tick += new EventHandler(this.m_liveModeTimer_Tick);
            this.m_annotationTimer.Interval = 500;
            this.m_FreezeModeTimer.Interval = TOGGLE_CHART_TYPE_MS;
            this.m_FreezeModeTimer.Tick += new EventHandler(this.m_FreezeModeTimer_Tick);
            //
            // chartImplementation
            //
            this.chartImplementation.Dock = DockStyle.Fill;
            this.chartImplementation.Name = "chartImplementation";
            //
            // splitterList
            //
            this.splitterList.Dock = DockStyle.Bottom;
            this.splitterList.Name = "splitterList";
            //
            // trendItemsList
            //
            this.trendItemsList.Dock = DockStyle.Bottom;
            this.trendItemsList.Name = "trendItemsList";
            this.trendItemsList.TagListRows = 4;
            //
            // aaChartControl
            //
            this.AllowDrop = true;
            this.Controls.Add(this.chartImplementation);
            this.Controls.Add(this.splitterList);
            this.Controls.Add(this.trendItemsList);
            this.Name = "aaChartControl";
            this.Size = new System.Drawing.Size(600, 400);
            this.Load += new EventHandler(this.aaTrend_Load);
            this.DragEnter += new DragEventHandler(this.aaTrend_DragEnter);
            this.DragOver += new DragEventHandler(this.aaTrend_DragOver);
            this.DragDrop += new DragEventHandler(this.aaTrend_DragDrop);
            this.SystemColorsChanged += new EventHandler(this.aaTrend_SystemColorsChanged);
            this.applyResources();
            this.chartImplementation.EndInit();
            this.ResumeLayout(false);
        }
    }
}
