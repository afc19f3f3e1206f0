namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    partial class ColorsControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.CheckBox chkFlash;
        private System.Windows.Forms.Label lblWindow;
        private System.Windows.Forms.Label lblGrid;
        private System.Windows.Forms.Label lblHeading;
        private System.Windows.Forms.Label lblRtn;
        private System.Windows.Forms.Label lblEvent;
        private System.Windows.Forms.Label lblBackgournd;
        private System.Windows.Forms.Label lblText;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ColorDialog colorDialogCommon;
        private System.Windows.Forms.DataGridView lstAlarmProperties;
        private System.Windows.Forms.Label lblPageName;
        private System.Windows.Forms.Label lblAck;
        private System.Windows.Forms.Label lblUnack;
        private System.Windows.Forms.Label lblFlash;
        private ElleLix.AlarmGrid.UI.CommonControl.ColorBox btnEventForeColor;
        private ElleLix.AlarmGrid.UI.CommonControl.ColorBox btnEventBackground;
        private ElleLix.AlarmGrid.UI.CommonControl.ColorBox btnAlarmReturnBackgound;
        private ElleLix.AlarmGrid.UI.CommonControl.ColorBox btnAlarmReturnForeColor;
        private ElleLix.AlarmGrid.UI.CommonControl.ColorBox btnAlarmControlGridHeadingBackground;
        private ElleLix.AlarmGrid.UI.CommonControl.ColorBox btnAlarmControlGridHeadingForeColor;
        private ElleLix.AlarmGrid.UI.CommonControl.ColorBox btnAlarmControlGridWindowColor;
        private ElleLix.AlarmGrid.UI.CommonControl.ColorBox btnAlarmControlGridColor;
        private ElleLix.AlarmGrid.UI.CommonControl.ColorBox btnAlarmShelveBackgroundColor;
        private ElleLix.AlarmGrid.UI.CommonControl.ColorBox btnAlarmShelveForeColor;
        private ElleLix.AlarmGrid.Common.Util.DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn1;
        private ElleLix.AlarmGrid.Common.Util.DataGridViewDisableButtonColumn dataGridViewDisableButtonColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn State;
        private System.Windows.Forms.DataGridViewTextBoxColumn FromPri;
        private System.Windows.Forms.DataGridViewTextBoxColumn ToPri;
        private System.Windows.Forms.DataGridViewTextBoxColumn TextColor;
        private System.Windows.Forms.DataGridViewTextBoxColumn Background;
        private System.Windows.Forms.Label lblShelve;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorsControl));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.chkFlash = new System.Windows.Forms.CheckBox();
            this.lblWindow = new System.Windows.Forms.Label();
            this.lblGrid = new System.Windows.Forms.Label();
            this.lblHeading = new System.Windows.Forms.Label();
            this.lblRtn = new System.Windows.Forms.Label();
            this.lblEvent = new System.Windows.Forms.Label();
            this.lblBackgournd = new System.Windows.Forms.Label();
            this.lblText = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.colorDialogCommon = new System.Windows.Forms.ColorDialog();
            this.lstAlarmProperties = new System.Windows.Forms.DataGridView();
            this.State = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FromPri = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ToPri = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TextColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Background = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblPageName = new System.Windows.Forms.Label();
            this.lblAck = new System.Windows.Forms.Label();
            this.lblUnack = new System.Windows.Forms.Label();
            this.lblFlash = new System.Windows.Forms.Label();
            this.lblShelve = new System.Windows.Forms.Label();
            this.btnAlarmControlGridWindowColor = new ElleLix.AlarmGrid.UI.CommonControl.ColorBox();
            this.btnAlarmControlGridHeadingBackground = new ElleLix.AlarmGrid.UI.CommonControl.ColorBox();
            this.btnAlarmControlGridColor = new ElleLix.AlarmGrid.UI.CommonControl.ColorBox();
            this.btnAlarmControlGridHeadingForeColor = new ElleLix.AlarmGrid.UI.CommonControl.ColorBox();
            this.btnAlarmReturnBackgound = new ElleLix.AlarmGrid.UI.CommonControl.ColorBox();
            this.btnAlarmReturnForeColor = new ElleLix.AlarmGrid.UI.CommonControl.ColorBox();
            this.btnEventBackground = new ElleLix.AlarmGrid.UI.CommonControl.ColorBox();
            this.btnEventForeColor = new ElleLix.AlarmGrid.UI.CommonControl.ColorBox();
            this.btnAlarmShelveBackgroundColor = new ElleLix.AlarmGrid.UI.CommonControl.ColorBox();
            this.btnAlarmShelveForeColor = new ElleLix.AlarmGrid.UI.CommonControl.ColorBox();
            this.dataGridViewDisableButtonColumn1 = new ElleLix.AlarmGrid.Common.Util.DataGridViewDisableButtonColumn();
            this.dataGridViewDisableButtonColumn2 = new ElleLix.AlarmGrid.Common.Util.DataGridViewDisableButtonColumn();
            ((System.ComponentModel.ISupportInitialize)(this.lstAlarmProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // chkFlash
            // 
            resources.ApplyResources(this.chkFlash, "chkFlash");
            this.chkFlash.Name = "chkFlash";
            this.chkFlash.UseVisualStyleBackColor = true;
            this.chkFlash.CheckedChanged += new System.EventHandler(this.chkFlash_CheckedChanged);
            this.chkFlash.EnabledChanged += new System.EventHandler(this.chkFlash_EnabledChanged);
            // 
            // lblWindow
            // 
            resources.ApplyResources(this.lblWindow, "lblWindow");
            this.lblWindow.Name = "lblWindow";
            // 
            // lblGrid
            // 
            resources.ApplyResources(this.lblGrid, "lblGrid");
            this.lblGrid.Name = "lblGrid";
            // 
            // lblHeading
            // 
            resources.ApplyResources(this.lblHeading, "lblHeading");
            this.lblHeading.Name = "lblHeading";
            // 
            // lblRtn
            // 
            resources.ApplyResources(this.lblRtn, "lblRtn");
            this.lblRtn.Name = "lblRtn";
            // 
            // lblEvent
            // 
            resources.ApplyResources(this.lblEvent, "lblEvent");
            this.lblEvent.Name = "lblEvent";
            // 
            // lblBackgournd
            // 
            resources.ApplyResources(this.lblBackgournd, "lblBackgournd");
            this.lblBackgournd.Name = "lblBackgournd";
            // 
            // lblText
            // 
            resources.ApplyResources(this.lblText, "lblText");
            this.lblText.Name = "lblText";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // colorDialogCommon
            // 
            this.colorDialogCommon.AnyColor = true;
            this.colorDialogCommon.FullOpen = true;
            // 
            // lstAlarmProperties
            // 
            this.lstAlarmProperties.AllowUserToAddRows = false;
            this.lstAlarmProperties.AllowUserToDeleteRows = false;
            this.lstAlarmProperties.AllowUserToResizeColumns = false;
            this.lstAlarmProperties.AllowUserToResizeRows = false;
            this.lstAlarmProperties.BackgroundColor = System.Drawing.Color.White;
            this.lstAlarmProperties.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lstAlarmProperties.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.lstAlarmProperties.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.lstAlarmProperties.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.State,
            this.FromPri,
            this.ToPri,
            this.TextColor,
            this.Background});
            this.lstAlarmProperties.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
            this.lstAlarmProperties.GridColor = System.Drawing.Color.White;
            resources.ApplyResources(this.lstAlarmProperties, "lstAlarmProperties");
            this.lstAlarmProperties.MultiSelect = false;
            this.lstAlarmProperties.Name = "lstAlarmProperties";
            this.lstAlarmProperties.RowHeadersVisible = false;
            this.lstAlarmProperties.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.lstAlarmProperties.ShowCellErrors = false;
            this.lstAlarmProperties.ShowCellToolTips = false;
            this.lstAlarmProperties.ShowEditingIcon = false;
            this.lstAlarmProperties.ShowRowErrors = false;
            this.lstAlarmProperties.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.lstAlarmProperties_CellValueChanged);
            this.lstAlarmProperties.CellLeave += new System.Windows.Forms.DataGridViewCellEventHandler(this.lstAlarmProperties_CellLeave);
            this.lstAlarmProperties.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.lstAlarmProperties_RowsAdded);
            this.lstAlarmProperties.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.lstAlarmProperties_CellPainting);
            this.lstAlarmProperties.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.lstAlarmProperties_EditingControlShowing);
            this.lstAlarmProperties.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.lstAlarmProperties_DataError);
            this.lstAlarmProperties.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.lstAlarmProperties_CellEnter);
            this.lstAlarmProperties.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.lstAlarmProperties_ColumnWidthChanged);
            this.lstAlarmProperties.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.lstAlarmProperties_CellContentClick);
            // 
            // State
            // 
            this.State.DataPropertyName = "State";
            resources.ApplyResources(this.State, "State");
            this.State.Name = "State";
            this.State.ReadOnly = true;
            this.State.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.State.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FromPri
            // 
            this.FromPri.DataPropertyName = "From Pri";
            resources.ApplyResources(this.FromPri, "FromPri");
            this.FromPri.MaxInputLength = 3;
            this.FromPri.Name = "FromPri";
            this.FromPri.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.FromPri.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // ToPri
            // 
            this.ToPri.DataPropertyName = "To Pri";
            resources.ApplyResources(this.ToPri, "ToPri");
            this.ToPri.MaxInputLength = 3;
            this.ToPri.Name = "ToPri";
            this.ToPri.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.ToPri.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // TextColor
            // 
            this.TextColor.DataPropertyName = "Text";
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.Red;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.Color.Red;
            this.TextColor.DefaultCellStyle = dataGridViewCellStyle1;
            this.TextColor.FillWeight = 38F;
            resources.ApplyResources(this.TextColor, "TextColor");
            this.TextColor.Name = "TextColor";
            this.TextColor.ReadOnly = true;
            this.TextColor.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.TextColor.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Background
            // 
            this.Background.DataPropertyName = "Background";
            this.Background.DefaultCellStyle = dataGridViewCellStyle1;
            this.Background.FillWeight = 38F;
            resources.ApplyResources(this.Background, "Background");
            this.Background.Name = "Background";
            this.Background.ReadOnly = true;
            this.Background.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.Background.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // lblPageName
            // 
            resources.ApplyResources(this.lblPageName, "lblPageName");
            this.lblPageName.Name = "lblPageName";
            // 
            // lblAck
            // 
            resources.ApplyResources(this.lblAck, "lblAck");
            this.lblAck.Name = "lblAck";
            // 
            // lblUnack
            // 
            resources.ApplyResources(this.lblUnack, "lblUnack");
            this.lblUnack.Name = "lblUnack";
            // 
            // lblFlash
            // 
            resources.ApplyResources(this.lblFlash, "lblFlash");
            this.lblFlash.Name = "lblFlash";
            // 
            // lblShelve
            // 
            resources.ApplyResources(this.lblShelve, "lblShelve");
            this.lblShelve.Name = "lblShelve";
            // 
            // btnAlarmControlGridWindowColor
            // 
            resources.ApplyResources(this.btnAlarmControlGridWindowColor, "btnAlarmControlGridWindowColor");
            this.btnAlarmControlGridWindowColor.Name = "btnAlarmControlGridWindowColor";
            // 
            // btnAlarmControlGridHeadingBackground
            // 
            resources.ApplyResources(this.btnAlarmControlGridHeadingBackground, "btnAlarmControlGridHeadingBackground");
            this.btnAlarmControlGridHeadingBackground.Name = "btnAlarmControlGridHeadingBackground";
            // 
            // btnAlarmControlGridColor
            // 
            resources.ApplyResources(this.btnAlarmControlGridColor, "btnAlarmControlGridColor");
            this.btnAlarmControlGridColor.Name = "btnAlarmControlGridColor";
            // 
            // btnAlarmControlGridHeadingForeColor
            // 
            resources.ApplyResources(this.btnAlarmControlGridHeadingForeColor, "btnAlarmControlGridHeadingForeColor");
            this.btnAlarmControlGridHeadingForeColor.Name = "btnAlarmControlGridHeadingForeColor";
            // 
            // btnAlarmShelveBackgroundColor
            // 
            resources.ApplyResources(this.btnAlarmShelveBackgroundColor, "btnAlarmShelveBackgroundColor");
            this.btnAlarmShelveBackgroundColor.Name = "btnAlarmShelveBackgroundColor";
            // 
            // btnAlarmShelveForeColor
            // 
            resources.ApplyResources(this.btnAlarmShelveForeColor, "btnAlarmShelveForeColor");
            this.btnAlarmShelveForeColor.Name = "btnAlarmShelveForeColor";
            // 
            // btnAlarmReturnBackgound
            // 
            resources.ApplyResources(this.btnAlarmReturnBackgound, "btnAlarmReturnBackgound");
            this.btnAlarmReturnBackgound.Name = "btnAlarmReturnBackgound";
            // 
            // btnAlarmReturnForeColor
            // 
            resources.ApplyResources(this.btnAlarmReturnForeColor, "btnAlarmReturnForeColor");
            this.btnAlarmReturnForeColor.Name = "btnAlarmReturnForeColor";
            // 
            // btnEventBackground
            // 
            resources.ApplyResources(this.btnEventBackground, "btnEventBackground");
            this.btnEventBackground.Name = "btnEventBackground";
            // 
            // btnEventForeColor
            // 
            resources.ApplyResources(this.btnEventForeColor, "btnEventForeColor");
            this.btnEventForeColor.Name = "btnEventForeColor";
            // 
            // dataGridViewDisableButtonColumn1
            // 
            this.dataGridViewDisableButtonColumn1.DataPropertyName = "Text";
            this.dataGridViewDisableButtonColumn1.FillWeight = 38F;
            resources.ApplyResources(this.dataGridViewDisableButtonColumn1, "dataGridViewDisableButtonColumn1");
            this.dataGridViewDisableButtonColumn1.Name = "dataGridViewDisableButtonColumn1";
            this.dataGridViewDisableButtonColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewDisableButtonColumn2
            // 
            this.dataGridViewDisableButtonColumn2.DataPropertyName = "Background";
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Red;
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.Red;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.Red;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.Color.Red;
            this.dataGridViewDisableButtonColumn2.DefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridViewDisableButtonColumn2.FillWeight = 38F;
            resources.ApplyResources(this.dataGridViewDisableButtonColumn2, "dataGridViewDisableButtonColumn2");
            this.dataGridViewDisableButtonColumn2.Name = "dataGridViewDisableButtonColumn2";
            this.dataGridViewDisableButtonColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // ColorsControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.btnAlarmControlGridWindowColor);
            this.Controls.Add(this.btnAlarmControlGridHeadingBackground);
            this.Controls.Add(this.btnAlarmShelveBackgroundColor);
            this.Controls.Add(this.btnAlarmControlGridColor);
            this.Controls.Add(this.btnAlarmControlGridHeadingForeColor);
            this.Controls.Add(this.lblShelve);
            this.Controls.Add(this.btnAlarmShelveForeColor);
            this.Controls.Add(this.btnAlarmReturnBackgound);
            this.Controls.Add(this.btnAlarmReturnForeColor);
            this.Controls.Add(this.btnEventBackground);
            this.Controls.Add(this.btnEventForeColor);
            this.Controls.Add(this.lblFlash);
            this.Controls.Add(this.lblUnack);
            this.Controls.Add(this.lblAck);
            this.Controls.Add(this.lblPageName);
            this.Controls.Add(this.lstAlarmProperties);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.chkFlash);
            this.Controls.Add(this.lblWindow);
            this.Controls.Add(this.lblGrid);
            this.Controls.Add(this.lblHeading);
            this.Controls.Add(this.lblRtn);
            this.Controls.Add(this.lblEvent);
            this.Controls.Add(this.lblBackgournd);
            this.Controls.Add(this.lblText);
            this.DoubleBuffered = true;
            this.Name = "ColorsControl";
            this.Load += new System.EventHandler(this.ColorsControl_Load);
            this.VisibleChanged += new System.EventHandler(this.ColorsControl_VisibleChanged);
            this.Resize += new System.EventHandler(this.ColorsControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.lstAlarmProperties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
