/*
 * Shows one of four tables built from a trend chart (narrow data, wide data, statistics or
 * annotations) in a read-only grid, and lets the user save it, print it, change data options, or
 * edit and delete annotations. NarrowData, WideData, Statistics and Annotations each set
 * m_formType and menu visibility, then call InitializeData. InitializeData rebinds the grid to a
 * view from aaTrendData, updates the status bar and calls FormatDataGrid, which builds the column
 * styles, records annotation column ordinals and sizes the columns and the form. Printing spreads
 * one job over repeated PrintPage calls, keeping its place in m_currentRow, which BeginPrint
 * resets. Grid cells and printed cells both get their text from FormattedValue, so times on screen
 * and on paper are shifted into the same time zone.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Threading;

using ElleLix.Diagnostics;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    internal class aaTrendDataForm : Form
    {
        // The class is responsible for showing data grid
        private MenuItem menuItemFile;
        private MenuItem menuItemFileSaveAs;
        private MenuItem menuItem19;
        private MenuItem menuItemFilePageSetup;
        private MenuItem menuItemFilePrintPreview;
        private MenuItem menuItemFilePrint;
        private MenuItem menuItem25;
        private MenuItem menuItemFileExit;
        private StatusBar statusBar;
        private MainMenu mainMenu;
        private PrintDocument printDocument;
        private MenuItem menuItemAnnotations;
        private MenuItem menuItemAnnotationsEdit;
        private MenuItem menuItemAnnotationsDelete;
        private MenuItem menuItemOptions;
        private MenuItem menuItemOptionsBetweenCursors;
        private MenuItem menuItemOptionsBetweenGraphStartEnd;
        private MenuItem menuItem1;
        private MenuItem menuItemOptionsActualValues;
        private MenuItem menuItemOptionsMessages;
        private aaDataGrid dataGrid;

        /// <summary>
        /// Supplies the status bar row count, the delete confirmation, error box titles and the
        /// printed page number text.
        /// </summary>
        private static readonly aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");
        private Container components = null;
        /// <summary>
        /// Stays null until the TimeZone getter first runs and fills it with the local zone.
        /// </summary>
        private aaTimeZone m_timeZone = null;
       
        /// <summary>
        /// Index of the next DataView row to print. BeginPrint resets it and PrintPage advances it,
        /// so it carries the position from one page of a job to the next.
        /// </summary>
        private int m_currentRow;
        /// <summary>
        /// Captured once per print job, so every page footer of that job shows the same time.
        /// </summary>
        private DateTime m_printTime;
        /// <summary>
        /// Chooses the view InitializeData loads and whether the annotation delete acts. Until an
        /// entry method runs it holds Narrow, the enum's first value.
        /// </summary>
        private aaDataFormTypes m_formType;
        /// <summary>
        /// Ordinal of the plain annotation column, or -1 when the view has none. FormatDataGrid
        /// sets it and the edit and delete handlers read it.
        /// </summary>
        private int m_annotationObjectColumn = -1;
        /// <summary>
        /// Ordinal of the annotation column named "HiddenColumn", used in place of the plain one
        /// when the trend has hierarchical names selected.
        /// </summary>
        private int m_HierarchicalannotationObjectColumn = -1;
        private aaChartControl m_trend = null;
        [PermissionSet(SecurityAction.Demand, Name = "Execution"),
        SecurityPermissionAttribute(SecurityAction.Assert, ControlThread = true)]
        public aaTrendDataForm()
        {
            // Create Graphics object fails when display is not set UI Culture with current environment.
            Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
            InitializeComponent();
        }

        /// <summary>
        /// The grid's data source is cleared before the grid is disposed, so the grid drops its
        /// binding to the current view first.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (dataGrid != null)
                {
                    dataGrid.DataSource = null;
                    dataGrid.Dispose();
                }

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Almost every property is read from the form's resources, keyed by control name, so text,
        /// layout and visibility follow the UI culture the constructor sets first. This method also
        /// wires the print events, menu clicks, the two menu popups and Load.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(aaTrendDataForm));
            this.printDocument = new System.Drawing.Printing.PrintDocument();
            this.statusBar = new System.Windows.Forms.StatusBar();
            this.mainMenu = new System.Windows.Forms.MainMenu();
            this.menuItemFile = new System.Windows.Forms.MenuItem();
            this.menuItemFileSaveAs = new System.Windows.Forms.MenuItem();
            this.menuItem19 = new System.Windows.Forms.MenuItem();
            this.menuItemFilePageSetup = new System.Windows.Forms.MenuItem();
            this.menuItemFilePrintPreview = new System.Windows.Forms.MenuItem();
            this.menuItemFilePrint = new System.Windows.Forms.MenuItem();
            this.menuItem25 = new System.Windows.Forms.MenuItem();
            this.menuItemFileExit = new System.Windows.Forms.MenuItem();
            this.menuItemAnnotations = new System.Windows.Forms.MenuItem();
            this.menuItemAnnotationsEdit = new System.Windows.Forms.MenuItem();
            this.menuItemAnnotationsDelete = new System.Windows.Forms.MenuItem();
            this.menuItemOptions = new System.Windows.Forms.MenuItem();
            this.menuItemOptionsBetweenCursors = new System.Windows.Forms.MenuItem();
            this.menuItemOptionsBetweenGraphStartEnd = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemOptionsActualValues = new System.Windows.Forms.MenuItem();
            this.menuItemOptionsMessages = new System.Windows.Forms.MenuItem();
            this.dataGrid = new ElleLix.HistClient.UI.aaDataGrid();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // printDocument
            // 
            this.printDocument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_BeginPrint);
            this.printDocument.EndPrint += new System.Drawing.Printing.PrintEventHandler(this.printDocument_EndPrint);
            this.printDocument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
            // 
            // statusBar
            // 
            this.statusBar.AccessibleDescription = resources.GetString("statusBar.AccessibleDescription");
            this.statusBar.AccessibleName = resources.GetString("statusBar.AccessibleName");
            this.statusBar.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("statusBar.Anchor")));
            this.statusBar.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("statusBar.BackgroundImage")));
            this.statusBar.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("statusBar.Dock")));
            this.statusBar.Enabled = ((bool)(resources.GetObject("statusBar.Enabled")));
            this.statusBar.Font = ((System.Drawing.Font)(resources.GetObject("statusBar.Font")));
            this.statusBar.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("statusBar.ImeMode")));
            this.statusBar.Location = ((System.Drawing.Point)(resources.GetObject("statusBar.Location")));
            this.statusBar.Name = "statusBar";
            this.statusBar.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("statusBar.RightToLeft")));
            this.statusBar.Size = ((System.Drawing.Size)(resources.GetObject("statusBar.Size")));
            this.statusBar.TabIndex = ((int)(resources.GetObject("statusBar.TabIndex")));
            this.statusBar.Text = resources.GetString("statusBar.Text");
            this.statusBar.Visible = ((bool)(resources.GetObject("statusBar.Visible")));
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFile,
            this.menuItemAnnotations,
            this.menuItemOptions});
            this.mainMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mainMenu.RightToLeft")));
            // 
            // menuItemFile
            // 
            this.menuItemFile.Enabled = ((bool)(resources.GetObject("menuItemFile.Enabled")));
            this.menuItemFile.Index = 0;
            this.menuItemFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemFileSaveAs,
            this.menuItem19,
            this.menuItemFilePageSetup,
            this.menuItemFilePrintPreview,
            this.menuItemFilePrint,
            this.menuItem25,
            this.menuItemFileExit});
            this.menuItemFile.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemFile.Shortcut")));
            this.menuItemFile.ShowShortcut = ((bool)(resources.GetObject("menuItemFile.ShowShortcut")));
            this.menuItemFile.Text = resources.GetString("menuItemFile.Text");
            this.menuItemFile.Visible = ((bool)(resources.GetObject("menuItemFile.Visible")));
            // 
            // menuItemFileSaveAs
            // 
            this.menuItemFileSaveAs.Enabled = ((bool)(resources.GetObject("menuItemFileSaveAs.Enabled")));
            this.menuItemFileSaveAs.Index = 0;
            this.menuItemFileSaveAs.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemFileSaveAs.Shortcut")));
            this.menuItemFileSaveAs.ShowShortcut = ((bool)(resources.GetObject("menuItemFileSaveAs.ShowShortcut")));
            this.menuItemFileSaveAs.Text = resources.GetString("menuItemFileSaveAs.Text");
            this.menuItemFileSaveAs.Visible = ((bool)(resources.GetObject("menuItemFileSaveAs.Visible")));
            this.menuItemFileSaveAs.Click += new System.EventHandler(this.menuItemFileSaveAs_Click);
            // 
            // menuItem19
            // 
            this.menuItem19.Enabled = ((bool)(resources.GetObject("menuItem19.Enabled")));
            this.menuItem19.Index = 1;
            this.menuItem19.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem19.Shortcut")));
            this.menuItem19.ShowShortcut = ((bool)(resources.GetObject("menuItem19.ShowShortcut")));
            this.menuItem19.Text = resources.GetString("menuItem19.Text");
            this.menuItem19.Visible = ((bool)(resources.GetObject("menuItem19.Visible")));
            // 
            // menuItemFilePageSetup
            // 
            this.menuItemFilePageSetup.Enabled = ((bool)(resources.GetObject("menuItemFilePageSetup.Enabled")));
            this.menuItemFilePageSetup.Index = 2;
            this.menuItemFilePageSetup.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemFilePageSetup.Shortcut")));
            this.menuItemFilePageSetup.ShowShortcut = ((bool)(resources.GetObject("menuItemFilePageSetup.ShowShortcut")));
            this.menuItemFilePageSetup.Text = resources.GetString("menuItemFilePageSetup.Text");
            this.menuItemFilePageSetup.Visible = ((bool)(resources.GetObject("menuItemFilePageSetup.Visible")));
            this.menuItemFilePageSetup.Click += new System.EventHandler(this.menuItemFilePageSetup_Click);
            // 
            // menuItemFilePrintPreview
            // 
            this.menuItemFilePrintPreview.Enabled = ((bool)(resources.GetObject("menuItemFilePrintPreview.Enabled")));
            this.menuItemFilePrintPreview.Index = 3;
            this.menuItemFilePrintPreview.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemFilePrintPreview.Shortcut")));
            this.menuItemFilePrintPreview.ShowShortcut = ((bool)(resources.GetObject("menuItemFilePrintPreview.ShowShortcut")));
            this.menuItemFilePrintPreview.Text = resources.GetString("menuItemFilePrintPreview.Text");
            this.menuItemFilePrintPreview.Visible = ((bool)(resources.GetObject("menuItemFilePrintPreview.Visible")));
            this.menuItemFilePrintPreview.Click += new System.EventHandler(this.menuItemFilePrintPreview_Click);
            // 
            // menuItemFilePrint
            // 
            this.menuItemFilePrint.Enabled = ((bool)(resources.GetObject("menuItemFilePrint.Enabled")));
            this.menuItemFilePrint.Index = 4;
            this.menuItemFilePrint.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemFilePrint.Shortcut")));
            this.menuItemFilePrint.ShowShortcut = ((bool)(resources.GetObject("menuItemFilePrint.ShowShortcut")));
            this.menuItemFilePrint.Text = resources.GetString("menuItemFilePrint.Text");
            this.menuItemFilePrint.Visible = ((bool)(resources.GetObject("menuItemFilePrint.Visible")));
            this.menuItemFilePrint.Click += new System.EventHandler(this.menuItemFilePrint_Click);
            // 
            // menuItem25
            // 
            this.menuItem25.Enabled = ((bool)(resources.GetObject("menuItem25.Enabled")));
            this.menuItem25.Index = 5;
            this.menuItem25.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem25.Shortcut")));
            this.menuItem25.ShowShortcut = ((bool)(resources.GetObject("menuItem25.ShowShortcut")));
            this.menuItem25.Text = resources.GetString("menuItem25.Text");
            this.menuItem25.Visible = ((bool)(resources.GetObject("menuItem25.Visible")));
            // 
            // menuItemFileExit
            // 
            this.menuItemFileExit.Enabled = ((bool)(resources.GetObject("menuItemFileExit.Enabled")));
            this.menuItemFileExit.Index = 6;
            this.menuItemFileExit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemFileExit.Shortcut")));
            this.menuItemFileExit.ShowShortcut = ((bool)(resources.GetObject("menuItemFileExit.ShowShortcut")));
            this.menuItemFileExit.Text = resources.GetString("menuItemFileExit.Text");
            this.menuItemFileExit.Visible = ((bool)(resources.GetObject("menuItemFileExit.Visible")));
            this.menuItemFileExit.Click += new System.EventHandler(this.menuItemFileExit_Click);
            // 
            // menuItemAnnotations
            // 
            this.menuItemAnnotations.Enabled = ((bool)(resources.GetObject("menuItemAnnotations.Enabled")));
            this.menuItemAnnotations.Index = 1;
            this.menuItemAnnotations.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemAnnotationsEdit,
            this.menuItemAnnotationsDelete});
            this.menuItemAnnotations.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemAnnotations.Shortcut")));
            this.menuItemAnnotations.ShowShortcut = ((bool)(resources.GetObject("menuItemAnnotations.ShowShortcut")));
            this.menuItemAnnotations.Text = resources.GetString("menuItemAnnotations.Text");
            this.menuItemAnnotations.Visible = ((bool)(resources.GetObject("menuItemAnnotations.Visible")));
            this.menuItemAnnotations.Popup += new System.EventHandler(this.menuItemAnnotations_Popup);
            // 
            // menuItemAnnotationsEdit
            // 
            this.menuItemAnnotationsEdit.Enabled = ((bool)(resources.GetObject("menuItemAnnotationsEdit.Enabled")));
            this.menuItemAnnotationsEdit.Index = 0;
            this.menuItemAnnotationsEdit.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemAnnotationsEdit.Shortcut")));
            this.menuItemAnnotationsEdit.ShowShortcut = ((bool)(resources.GetObject("menuItemAnnotationsEdit.ShowShortcut")));
            this.menuItemAnnotationsEdit.Text = resources.GetString("menuItemAnnotationsEdit.Text");
            this.menuItemAnnotationsEdit.Visible = ((bool)(resources.GetObject("menuItemAnnotationsEdit.Visible")));
            this.menuItemAnnotationsEdit.Click += new System.EventHandler(this.menuItemAnnotationsEdit_Click);
            // 
            // menuItemAnnotationsDelete
            // 
            this.menuItemAnnotationsDelete.Enabled = ((bool)(resources.GetObject("menuItemAnnotationsDelete.Enabled")));
            this.menuItemAnnotationsDelete.Index = 1;
            this.menuItemAnnotationsDelete.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemAnnotationsDelete.Shortcut")));
            this.menuItemAnnotationsDelete.ShowShortcut = ((bool)(resources.GetObject("menuItemAnnotationsDelete.ShowShortcut")));
            this.menuItemAnnotationsDelete.Text = resources.GetString("menuItemAnnotationsDelete.Text");
            this.menuItemAnnotationsDelete.Visible = ((bool)(resources.GetObject("menuItemAnnotationsDelete.Visible")));
            this.menuItemAnnotationsDelete.Click += new System.EventHandler(this.menuItemAnnotationsDelete_Click);
            // 
            // menuItemOptions
            // 
            this.menuItemOptions.Enabled = ((bool)(resources.GetObject("menuItemOptions.Enabled")));
            this.menuItemOptions.Index = 2;
            this.menuItemOptions.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemOptionsBetweenCursors,
            this.menuItemOptionsBetweenGraphStartEnd,
            this.menuItem1,
            this.menuItemOptionsActualValues,
            this.menuItemOptionsMessages});
            this.menuItemOptions.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemOptions.Shortcut")));
            this.menuItemOptions.ShowShortcut = ((bool)(resources.GetObject("menuItemOptions.ShowShortcut")));
            this.menuItemOptions.Text = resources.GetString("menuItemOptions.Text");
            this.menuItemOptions.Visible = ((bool)(resources.GetObject("menuItemOptions.Visible")));
            this.menuItemOptions.Popup += new System.EventHandler(this.menuItemOptions_Popup);
            // 
            // menuItemOptionsBetweenCursors
            // 
            this.menuItemOptionsBetweenCursors.Enabled = ((bool)(resources.GetObject("menuItemOptionsBetweenCursors.Enabled")));
            this.menuItemOptionsBetweenCursors.Index = 0;
            this.menuItemOptionsBetweenCursors.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemOptionsBetweenCursors.Shortcut")));
            this.menuItemOptionsBetweenCursors.ShowShortcut = ((bool)(resources.GetObject("menuItemOptionsBetweenCursors.ShowShortcut")));
            this.menuItemOptionsBetweenCursors.Text = resources.GetString("menuItemOptionsBetweenCursors.Text");
            this.menuItemOptionsBetweenCursors.Visible = ((bool)(resources.GetObject("menuItemOptionsBetweenCursors.Visible")));
            this.menuItemOptionsBetweenCursors.Click += new System.EventHandler(this.menuItemOptionsBetweenCursors_Click);
            // 
            // menuItemOptionsBetweenGraphStartEnd
            // 
            this.menuItemOptionsBetweenGraphStartEnd.Enabled = ((bool)(resources.GetObject("menuItemOptionsBetweenGraphStartEnd.Enabled")));
            this.menuItemOptionsBetweenGraphStartEnd.Index = 1;
            this.menuItemOptionsBetweenGraphStartEnd.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemOptionsBetweenGraphStartEnd.Shortcut")));
            this.menuItemOptionsBetweenGraphStartEnd.ShowShortcut = ((bool)(resources.GetObject("menuItemOptionsBetweenGraphStartEnd.ShowShortcut")));
            this.menuItemOptionsBetweenGraphStartEnd.Text = resources.GetString("menuItemOptionsBetweenGraphStartEnd.Text");
            this.menuItemOptionsBetweenGraphStartEnd.Visible = ((bool)(resources.GetObject("menuItemOptionsBetweenGraphStartEnd.Visible")));
            this.menuItemOptionsBetweenGraphStartEnd.Click += new System.EventHandler(this.menuItemOptionsBetweenGraphStartEnd_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Enabled = ((bool)(resources.GetObject("menuItem1.Enabled")));
            this.menuItem1.Index = 2;
            this.menuItem1.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItem1.Shortcut")));
            this.menuItem1.ShowShortcut = ((bool)(resources.GetObject("menuItem1.ShowShortcut")));
            this.menuItem1.Text = resources.GetString("menuItem1.Text");
            this.menuItem1.Visible = ((bool)(resources.GetObject("menuItem1.Visible")));
            // 
            // menuItemOptionsActualValues
            // 
            this.menuItemOptionsActualValues.Enabled = ((bool)(resources.GetObject("menuItemOptionsActualValues.Enabled")));
            this.menuItemOptionsActualValues.Index = 3;
            this.menuItemOptionsActualValues.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemOptionsActualValues.Shortcut")));
            this.menuItemOptionsActualValues.ShowShortcut = ((bool)(resources.GetObject("menuItemOptionsActualValues.ShowShortcut")));
            this.menuItemOptionsActualValues.Text = resources.GetString("menuItemOptionsActualValues.Text");
            this.menuItemOptionsActualValues.Visible = ((bool)(resources.GetObject("menuItemOptionsActualValues.Visible")));
            this.menuItemOptionsActualValues.Click += new System.EventHandler(this.menuItemOptionsActualValues_Click);
            // 
            // menuItemOptionsMessages
            // 
            this.menuItemOptionsMessages.Enabled = ((bool)(resources.GetObject("menuItemOptionsMessages.Enabled")));
            this.menuItemOptionsMessages.Index = 4;
            this.menuItemOptionsMessages.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("menuItemOptionsMessages.Shortcut")));
            this.menuItemOptionsMessages.ShowShortcut = ((bool)(resources.GetObject("menuItemOptionsMessages.ShowShortcut")));
            this.menuItemOptionsMessages.Text = resources.GetString("menuItemOptionsMessages.Text");
            this.menuItemOptionsMessages.Visible = ((bool)(resources.GetObject("menuItemOptionsMessages.Visible")));
            this.menuItemOptionsMessages.Click += new System.EventHandler(this.menuItemOptionsMessages_Click);
            // 
            // dataGrid
            // 
            this.dataGrid.AccessibleDescription = resources.GetString("dataGrid.AccessibleDescription");
            this.dataGrid.AccessibleName = resources.GetString("dataGrid.AccessibleName");
            this.dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dataGrid.Anchor")));
            this.dataGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dataGrid.BackgroundImage")));
            this.dataGrid.CaptionFont = ((System.Drawing.Font)(resources.GetObject("dataGrid.CaptionFont")));
            this.dataGrid.CaptionText = resources.GetString("dataGrid.CaptionText");
            this.dataGrid.CaptionVisible = false;
            this.dataGrid.DataMember = "";
            this.dataGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dataGrid.Dock")));
            this.dataGrid.Enabled = ((bool)(resources.GetObject("dataGrid.Enabled")));
            this.dataGrid.Font = ((System.Drawing.Font)(resources.GetObject("dataGrid.Font")));
            this.dataGrid.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dataGrid.ImeMode")));
            this.dataGrid.Location = ((System.Drawing.Point)(resources.GetObject("dataGrid.Location")));
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.ReadOnly = true;
            this.dataGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dataGrid.RightToLeft")));
            this.dataGrid.Size = ((System.Drawing.Size)(resources.GetObject("dataGrid.Size")));
            this.dataGrid.TabIndex = ((int)(resources.GetObject("dataGrid.TabIndex")));
            this.dataGrid.Visible = ((bool)(resources.GetObject("dataGrid.Visible")));
            // 
            // aaTrendDataForm
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.statusBar);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
            this.Menu = this.mainMenu;
            this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
            this.Name = "aaTrendDataForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Load += new System.EventHandler(this.aaTrendDataForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);

        }

        // interface
        public DataView DataView
        {
            // Returns null until InitializeData has bound a DataView. Most members use it without
            // a null check, so they need a view to be loaded first.
            get{return dataGrid.DataSource as DataView;}
        }

        /// <summary>
        /// The chart whose data, options and annotations every view and menu action reads. The
        /// option and annotation handlers dereference it directly, so it must be set before those
        /// menus are used.
        /// </summary>
        public aaChartControl Trend
        {
            get { return m_trend; }
            set { m_trend = value; }
        }

        public aaTimeZone TimeZone
        {
            // Falls back to the local time zone the first time it is read. Setting null makes the
            // next read fall back again.
            get
            {
                if (m_timeZone == null){m_timeZone = new aaTimeZoneList().LocalTimeZone;}
                return m_timeZone;
            }
            set
            {
                m_timeZone = value;
            }
        }

        /// <summary>
        /// Builds one table style with a formatting column per table column and replaces the grid's
        /// styles with it. It then sizes each column to its content and fits the form width to the
        /// columns. Dates, time spans and annotations are left-aligned and Int32 and double values
        /// right-aligned. Other types are right-aligned only in the wide form.
        /// </summary>
        private void FormatDataGrid()
        {
            using (DataGridTableStyle tableStyle = new DataGridTableStyle())
            {
                tableStyle.AllowSorting = true;
                tableStyle.ColumnHeadersVisible = true;
                tableStyle.ReadOnly = true;
                tableStyle.RowHeadersVisible = false;

                // Reset first, so ordinals from a previous view do not carry into a view that has
                // no annotation columns.
                m_annotationObjectColumn = -1;
                m_HierarchicalannotationObjectColumn = -1;

                foreach (DataColumn column in DataView.Table.Columns)
                {
                    // Each column gets the form's current time zone, so the grid shows times the
                    // same way as printing does.
                    using(DataGridColumnStyle columnStyle = new aaFormattedTextBoxColumn(TimeZone))
                    {
                        if (column.DataType == typeof(DateTime))
                        {
                            columnStyle.Alignment = HorizontalAlignment.Left;
                        }
                            else if (column.DataType == typeof(TimeSpan))
                        {
                            columnStyle.Alignment = HorizontalAlignment.Left;
                        }
                        else if (column.DataType == typeof(Int32))
                        {
                            columnStyle.Alignment = HorizontalAlignment.Right;
                        }
                        else if (column.DataType == typeof(double))
                        {
                            columnStyle.Alignment = HorizontalAlignment.Right;
                        }
                        else if (column.DataType == typeof(aaTrendAnnotation))
                        {
                            columnStyle.Alignment = HorizontalAlignment.Left;
                            // An annotation-typed column is treated as the hierarchical one only
                            // when it is named exactly "HiddenColumn". Any other annotation column
                            // becomes the plain one, and if there are several, the last one wins.
                            if (column.ColumnName.Equals("HiddenColumn"))
                            {
                                m_HierarchicalannotationObjectColumn = column.Ordinal;
                            }
                            else
                            {
                                m_annotationObjectColumn = column.Ordinal;
                            }
                        }
                        else
                        {
                            // if we had more then 2 types of forms, would need to pass in a second parameter
                            columnStyle.Alignment = m_formType == aaDataFormTypes.Wide ?
                                HorizontalAlignment.Right : HorizontalAlignment.Left;
                        }

                        columnStyle.MappingName = column.ColumnName;
                        // An empty or null caption falls back to the column name. PrintPage uses
                        // the same rule for its header row.
                        string header = column.Caption;
                        if (header == null || header.Length == 0)
                        {
                            header = column.ColumnName;
                        }
                        columnStyle.HeaderText = header;

                        tableStyle.GridColumnStyles.Add(columnStyle);
                    }
                }

                // After Clear, this style is the only one, and the rest of the form reaches it as
                // TableStyles[0].
                dataGrid.TableStyles.Clear();
                dataGrid.TableStyles.Add(tableStyle);

                // now that we've added these styles, determine how big to size the grid.
                int sumOfColumnWidths = 0;
                for (int i = 0; i < DataView.Table.Columns.Count; i++)
                {
                    // The hierarchical annotation column is not measured and adds nothing to the
                    // width total. A zero width stops a column from being drawn in the printout.
                    if (i == m_HierarchicalannotationObjectColumn)
                    {
                        // Hiding HierarchicalannotationObjectColumn Column.
                        dataGrid.TableStyles[0].GridColumnStyles[2].Width = 0;
                    }
                    else
                    {
                        // AutoSizeColumn measures every row, so the cost grows with rows times
                        // columns.
                        AutoSizeColumn(i);
                        DataGridColumnStyle style = dataGrid.TableStyles[0].GridColumnStyles[i];
                        sumOfColumnWidths += style.Width;
                    }
                }
                // The form width is the sum of the column widths plus 20, capped at 800. For
                // example, widths of 150, 200 and 120 give 490, and widths summing to 900 give
                // 800. The height is left as it is.
                ClientSize = new Size( Math.Min(800, sumOfColumnWidths + 20), ClientSize.Height);
            }
        }

        // set as internal since the statistics form needs to access it
        internal static string FormattedValue(aaTimeZone timeZone, object v)
        {
            // DBNull becomes the shared null text. A DateTime is treated as UTC, shifted into the
            // given zone and formatted to milliseconds. An annotation is shown by its tag's name,
            // and anything else by ToString.
            if (v is DBNull)
            {
                return aaUtilities.NullText;
            }
            else if (v is DateTime)
            {
                return aaFormatUtilities.FormatToMillisecondPrecision(timeZone.FromUtc((DateTime)v));
            }
            else if (v is aaTrendAnnotation)
            {
                return ((aaTrendAnnotation)v).Tag.Name;
            }
            return v.ToString();
        }

        #region menu stuff

        /// <summary>
        /// Edit and delete are enabled only when the view has rows, so the edit handler always has
        /// a current row to index.
        /// </summary>
        private void menuItemAnnotations_Popup(object sender, EventArgs e)
        {
            menuItemAnnotationsDelete.Enabled = menuItemAnnotationsEdit.Enabled = DataView.Count > 0;
        }

        private void menuItemAnnotationsEdit_Click(object sender, EventArgs e)
        {
            // The current grid row indexes the DataView, so it follows the view's current sort.
            DataRowView row = DataView[dataGrid.CurrentRowIndex];
            aaTrendAnnotation annotation = null;
            // The column is chosen by the trend's naming mode, using ordinals that FormatDataGrid
            // recorded.
            if (Trend.HierarchicalNameSelected)
            {
                annotation = row[m_HierarchicalannotationObjectColumn] as aaTrendAnnotation;
            }
            else
            {
                annotation = row[m_annotationObjectColumn] as aaTrendAnnotation;
            }
            if (annotation != null)
            {
                using(aaTrendAnnotationForm form = new aaTrendAnnotationForm())
                {
                    form.Trend = Trend;
                    form.Annotation = annotation;
                    // The row is rewritten with the edited annotation only when the dialog returns
                    // OK.
                    if(DialogResult.OK == form.ShowDialog(this))
                    {
                        // redisplay the row
                        aaTrendData.SetRowAnnotation(row.Row, annotation, Trend.HierarchicalNameSelected);
                    }
                }
            }
        }

        private void menuItemAnnotationsDelete_Click(object sender, EventArgs e)
        {
            try
            {
                // The Delete key also reaches this handler, so it checks the form type and row
                // count itself.
                if (m_formType == aaDataFormTypes.Annotations && DataView.Count > 0)
                {
                    DataRowView row = DataView[dataGrid.CurrentRowIndex];
                    aaTrendAnnotation annotation = null;
                    if (Trend.HierarchicalNameSelected)
                    {
                        annotation = row[m_HierarchicalannotationObjectColumn] as aaTrendAnnotation;
                    }
                    else
                    {
                        annotation = row[m_annotationObjectColumn] as aaTrendAnnotation;
                    }
                    if (annotation != null &&
                        DialogResult.Yes == aaSandBox.MessageBox(this,
                        s_localizer.Format("aaTrendDataForm_ConfirmDeleteMessage", annotation.Name),
                        s_localizer.GetString("aaTrendDataForm_Confirm"), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question))
                    {
                        string errMessage = null;
                        // The row leaves the view only after the server removal reports success.
                        // Otherwise the message the call filled in is shown and the row stays.
                        if (annotation.RemoveFromServer(ref errMessage))
                        {
                            DataView.Delete(dataGrid.CurrentRowIndex);
                        }
                        else
                        {
                            aaSandBox.MessageBox(this, errMessage, null, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any failure in this handler is logged only; the user sees no message.
                Logger.LogError(ex.ToString());
            }
        }

        private void menuItemOptions_Popup(object sender, EventArgs e)
        {
            // The check marks are read back from the saved options each time the menu opens. Each
            // pair is shown as mutually exclusive.
            menuItemOptionsBetweenCursors.Checked = Trend.OptionsInternal.DataBetweenCursors;
            menuItemOptionsBetweenGraphStartEnd.Checked = !menuItemOptionsBetweenCursors.Checked;

            menuItemOptionsActualValues.Checked = Trend.OptionsInternal.DiscreteLogDisplay == aaDiscreteLogEnum.ActualNumericValues;
            menuItemOptionsMessages.Checked = !menuItemOptionsActualValues.Checked;
        }
        private void menuItemOptionsBetweenCursors_Click(object sender, EventArgs e)
        {
            // Each option handler sets one option, saves the options, then reloads the whole view,
            // which also resets the column styles and the form width.
            Trend.OptionsInternal.DataBetweenCursors = true;
            Trend.OptionsInternal.Save();
            InitializeData();
        }

        private void menuItemOptionsBetweenGraphStartEnd_Click(object sender, EventArgs e)
        {
            Trend.OptionsInternal.DataBetweenCursors = false;
            Trend.OptionsInternal.Save();
            InitializeData();
        }

        private void menuItemOptionsActualValues_Click(object sender, EventArgs e)
        {
            Trend.OptionsInternal.DiscreteLogDisplay = aaDiscreteLogEnum.ActualNumericValues;
            Trend.OptionsInternal.Save();
            InitializeData();
        }

        private void menuItemOptionsMessages_Click(object sender, EventArgs e)
        {
            Trend.OptionsInternal.DiscreteLogDisplay = aaDiscreteLogEnum.AssociatedMessages;
            Trend.OptionsInternal.Save();
            InitializeData();
        }

        private void menuItemFileSaveAs_Click(object sender, EventArgs e)
        {
            // Saving uses the trend options' time zone, not this form's TimeZone property.
            aaUtilities.SaveDataView(DataView, Trend.Options.TimeZone);
        }

        private void menuItemFilePageSetup_Click(object sender, EventArgs e)
        {
            using (PageSetupDialog dialog = new PageSetupDialog())
            {
                try
                {
                    dialog.EnableMetric = true;
                    // Page settings chosen here stay on the shared printDocument and apply to
                    // later previews and prints.
                    dialog.Document = printDocument;
                    dialog.ShowDialog(this);
                }
                catch (Exception ex)
                {
                    aaSandBox.MessageBox(this, "Error in setting up a page: " + ex.Message, s_localizer.GetString("Error_MsgBox_Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Logger.LogError("Error in setting up a page: " + ex.ToString());
                }
            }
        }

        private void menuItemFilePrintPreview_Click(object sender, EventArgs e)
        {
            using (PrintPreviewDialog dialog = new PrintPreviewDialog())
            {
                try
                {
                    // The preview runs the same BeginPrint and PrintPage handlers as a real print,
                    // starting again from row 0.
                    dialog.Document = printDocument;
                    dialog.ShowDialog(this);
                }
                catch (Exception ex)
                {
                    aaSandBox.MessageBox(this, "Error in previewing print: " + ex.Message, s_localizer.GetString("Error_MsgBox_Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Logger.LogError("Error in previewing print: " + ex.ToString());
                }
            }
        }

        private void menuItemFilePrint_Click(object sender, EventArgs e)
        {
            using (PrintDialog dialog = new PrintDialog())
            {
                try
                {
                    dialog.Document = printDocument;
                    // Lets the user choose a page range, which PrintPage handles by skipping rows.
                    dialog.AllowSomePages = true;
                    if (DialogResult.OK == dialog.ShowDialog(this))
                    {
                        printDocument.Print();
                    }
                }
                catch (Exception ex)
                {
                    aaSandBox.MessageBox(this, "Error printing document: " + ex.Message, s_localizer.GetString("Error_MsgBox_Title"),
                        MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Logger.LogError("Error printing document: " + ex.ToString());
                }
            }
        }

        private void menuItemFileExit_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the form when it is shown modally.
            DialogResult = DialogResult.OK;
        }

        #endregion

        #region print document stuff

        private void printDocument_BeginPrint(object sender, PrintEventArgs e)
        {
            // Resets the row position so every print job or preview starts at the first row.
            m_currentRow = 0;
            m_printTime = DateTime.Now;
        }

        private void printDocument_EndPrint(object sender, PrintEventArgs e)
        {

        }

        /// <summary>
        /// Prints one page: a header row, as many data rows as fit, and a footer with the page
        /// number and print time. If the columns are wider than the margins, everything is scaled
        /// down. Page ranges are handled by skipping rows in whole pages.
        /// </summary>
        private void printDocument_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;

            DataGridTableStyle tableStyle = dataGrid.TableStyles[0];
            double scaling = 1.0;
            int width = 0;
            // The total includes every column style; zero-width columns add nothing.
            foreach(DataGridColumnStyle columnStyle in tableStyle.GridColumnStyles)
            {
                width += columnStyle.Width;
            }
            // Scaling only ever shrinks. For example, columns totalling 1000 in a 750-wide margin
            // give 0.75, while narrower columns keep 1.0.
            if (e.MarginBounds.Width < width)
            {
                scaling = ((double)e.MarginBounds.Width) / width;
            }

            // Example: a margin height of 900 and a row height of 18 give 900/18 - 1 = 49 data
            // rows per page.
            int rowHeight = (int)(scaling * tableStyle.PreferredRowHeight);
            // reserve space for page number and date
            int linesPerPage = (e.MarginBounds.Bottom - e.MarginBounds.Top) / rowHeight - 1;

            // With 49 lines per page, m_currentRow 98 gives page 3. A count of 100 rows gives
            // (100+48)/49 = 3 pages, which is a ceiling division.
            int pageNumber = m_currentRow / linesPerPage + 1;
            int totalPages = (DataView.Count + (linesPerPage - 1)) / linesPerPage;

            // okay, this is a bit tricky with the "pages" option.  e.FromPage/e.ToPage
            // isn't useful because we don't know how many rows are on each page...
            // but we can skip pages if needed.

            // check to see if we're trying to print pages
            // 1. step the current row forward by pages
            // 2. Cancel if we've passed ToPage
            if (e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                // 1.
                while (e.PageSettings.PrinterSettings.FromPage > pageNumber)
                {
                    // Whole pages are skipped by advancing rows without drawing. For example,
                    // FromPage 3 with 49 lines moves m_currentRow to 98.
                    m_currentRow += linesPerPage;
                    pageNumber = m_currentRow / linesPerPage + 1;
                }

                // 2. (we also check to see if we've run out of rows to print)
                if (e.PageSettings.PrinterSettings.ToPage < pageNumber || m_currentRow >= DataView.Count)
                {
                    // Cancelling ends the print job without drawing this page.
                    e.Cancel = true;
                    return;
                }
            }

            // The font shrinks with the column scaling and a further 0.96 factor. It is disposed
            // at the end of this method.
            var font = new Font(dataGrid.Font.FontFamily, (float)(dataGrid.Font.SizeInPoints * scaling * .96));

            using(Brush backBrush = new SolidBrush(dataGrid.HeaderBackColor))
            {
                var currentX = new Point(e.MarginBounds.Left, e.MarginBounds.Top);
                foreach(DataColumn column in DataView.Table.Columns)
                {
                    int columnWidth = (int)(scaling * tableStyle.GridColumnStyles[column.Ordinal].Width);
                    // Zero-width columns are skipped here and in the data rows.
                    if (columnWidth > 0)
                    {
                        var r = new Rectangle(currentX, new Size(columnWidth, rowHeight));
                        // An overflow is only traced; the cell is still drawn.
                        if (r.Right > e.MarginBounds.Right)
                        {
                            Logger.LogTrace(this + " Invalid scaling");
                        }

                        g.FillRectangle(backBrush, r);

                        string header = column.Caption;
                        if (header == null || header.Length == 0)
                        {
                            header = column.ColumnName;
                        }
                        g.DrawString(header, font, SystemBrushes.ControlText, r);
                         
                        using(Pen pen = new Pen(dataGrid.GridLineColor))
                        {
                            g.DrawRectangle(pen, r);
                        }

                        currentX.Offset(r.Width, 0);
                    }
                }
            }

            // go until we fill the page
            int numberOnPage = Math.Min(DataView.Count - m_currentRow, linesPerPage);

            // since I group the borders together, lines get merged together
            Point previousPoint = new Point(e.MarginBounds.Left, e.MarginBounds.Top + rowHeight);
            // Each row advances m_currentRow. Cells are placed left to right, each starting at the
            // previous cell's right edge, and the rows begin one row height below the header.
            for (int i = 0; i < numberOnPage; i++)
            {
                DataRowView rowView = DataView[m_currentRow++];
                foreach (DataColumn column in DataView.Table.Columns)
                {
                    int columnWidth = (int)(scaling * tableStyle.GridColumnStyles[column.Ordinal].Width);
                    if (columnWidth > 0)
                    {
                        var r = new Rectangle(previousPoint, new Size(columnWidth, rowHeight));
                        if (r.Right > e.MarginBounds.Right)
                        {
                            Logger.LogTrace(this + " Invalid scaling");
                        }


                        g.DrawString(FormattedValue(TimeZone, rowView[column.Ordinal]), font, SystemBrushes.ControlText, r);

                        using(Pen pen = new Pen(dataGrid.GridLineColor))
                        {
                            g.DrawRectangle(pen, r);
                        }

                        previousPoint = new Point(r.Left + r.Width, r.Top);
                    }
                }
                // The next row starts back at the left margin, one row height lower.
                previousPoint = new Point(e.MarginBounds.Left, previousPoint.Y + rowHeight);
            }

            using(StringFormat format = new StringFormat())
            {
                format.Alignment = StringAlignment.Far;
                format.LineAlignment = StringAlignment.Center;
                format.FormatFlags = StringFormatFlags.NoWrap;
                format.Trimming = StringTrimming.EllipsisCharacter;

                // The footer sits one row height below the bottom margin, with a height of 1.5
                // times the font size in points.
                float fontHeight = font.SizeInPoints * 1.5f;
                RectangleF r2 = new RectangleF(e.MarginBounds.Left, e.MarginBounds.Bottom + rowHeight, e.MarginBounds.Width,
                                               fontHeight);
                // The page number is right-aligned and the print time left-aligned in the same
                // footer rectangle.
                g.DrawString(s_localizer.Format("aaTrendDataForm_PageNumber", pageNumber, totalPages),
                             font, SystemBrushes.WindowText, r2, format);
                format.Alignment = StringAlignment.Near;
                g.DrawString(m_printTime.ToString("G"), font, SystemBrushes.WindowText, r2, format);

                // In a page range, printing stops once the next page would pass ToPage. Otherwise
                // it continues while rows remain.
                if (e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages &&
                    e.PageSettings.PrinterSettings.ToPage < pageNumber + 1)
                {
                    e.HasMorePages = false;
                }
                else
                {
                    e.HasMorePages = m_currentRow < DataView.Count;
                }
            }
            font.Dispose();
        }

        #endregion

        // external interface
        internal void NarrowData()
        {
            // Each entry method sets the form type and menu visibility before loading, because
            // InitializeData and FormatDataGrid read m_formType.
            m_formType = aaDataFormTypes.Narrow;
            menuItemAnnotations.Visible = false;
            menuItemOptions.Visible = true;
            InitializeData();
        }

        internal void WideData()
        {
            m_formType = aaDataFormTypes.Wide;
            menuItemAnnotations.Visible = false;
            menuItemOptions.Visible = true;
            InitializeData();
        }

        internal void Statistics()
        {
            m_formType = aaDataFormTypes.Statistics;
            menuItemAnnotations.Visible = false;
            menuItemOptions.Visible = true;
            InitializeData();

        }

        internal void Annotations()
        {
            m_formType = aaDataFormTypes.Annotations;
            menuItemAnnotations.Visible = true;
            menuItemOptions.Visible = false;
            InitializeData();

        }

        private void InitializeData()
        {
            // The old view is unbound before the new one is built.
            dataGrid.DataSource = null;

            switch(m_formType)
            {
                case aaDataFormTypes.Narrow:
                    dataGrid.DataSource = aaTrendData.NarrowDataView(Trend);
                    break;
                case aaDataFormTypes.Wide:
                    dataGrid.DataSource = aaTrendData.WideDataView(Trend);
                    break;
                case aaDataFormTypes.Statistics:
                    dataGrid.DataSource = aaTrendData.StatisticsView(Trend);
                    break;
                case aaDataFormTypes.Annotations:
                    dataGrid.DataSource = aaTrendData.AnnotationsView(Trend);
                    break;
            }

            // The row count comes from the freshly bound view.
            statusBar.Text = s_localizer.Format("aaTrendDataForm_Rows", DataView.Count);
            // Hands this form to the grid before the column styles are rebuilt.
            dataGrid.SetDataForm(this);
            FormatDataGrid();
        }

        internal bool HandleKey(Keys keyData)
        {
            // Delete is reported as handled in every form type, but it only deletes in the
            // annotations form.
            if (keyData == Keys.Delete)
            {
                if (m_formType == aaDataFormTypes.Annotations)
                {
                    menuItemAnnotationsDelete.PerformClick();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets a column's width to the widest of its cell texts and its header, plus 6. For
        /// example, a widest cell of 84.3 and a header of 60 give 90. Measuring with the grid's own
        /// handle and font matches what the screen draws.
        /// </summary>
        private void AutoSizeColumn(int column)
        {
            using(Graphics g = Graphics.FromHwnd(dataGrid.Handle))
            {
                float maxWidth = 0;
                int rows = DataView.Count;
                for (int i = 0; i < rows; i++)
                {
                    SizeF s = g.MeasureString(dataGrid[i, column].ToString(), dataGrid.Font);
                    if (s.Width > maxWidth)
                    {
                        maxWidth = s.Width;
                    }
                }

                DataGridColumnStyle columnStyle = dataGrid.TableStyles[0].GridColumnStyles[column];
                SizeF s2 = g.MeasureString(columnStyle.HeaderText, dataGrid.Font);
                if (s2.Width > maxWidth) { maxWidth = s2.Width; }

                columnStyle.Width = (int)maxWidth + 6;
            }
        }

        private void aaTrendDataForm_Load(object sender, EventArgs e)
        {
            int x, y;
            // When the helper returns 1, the form opens at the coordinates it supplied. Otherwise
            // it keeps the start position from the resources.
            if (1 == WindowsFunction.GetFormStartPosition(out x, out y))
            {
                StartPosition = FormStartPosition.Manual;
                Location = new Point(x, y);
            }
        }

       /// <summary>
       /// A text column that hands the grid FormattedValue text instead of the raw cell value,
       /// using the time zone given at construction.
       /// </summary>
       private class aaFormattedTextBoxColumn : DataGridTextBoxColumn
        {
            private aaTimeZone m_timeZone;

            public aaFormattedTextBoxColumn(aaTimeZone timeZone)
            {
                m_timeZone = timeZone;
            }
            protected override object GetColumnValueAtRow(CurrencyManager source, int RowNum)
            {
                object v = base.GetColumnValueAtRow(source, RowNum);
                return FormattedValue(m_timeZone, v);
            }
        }

       private enum aaDataFormTypes
       {
           Narrow,
           Wide,
           Statistics,
           Annotations
       }
    }
}
