namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    partial class ColumnsDetailControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColumnsDetailControl));
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder sortOrder1 = new ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder();
            this.colWidth = new System.Windows.Forms.ColumnHeader();
            this.colName = new System.Windows.Forms.ColumnHeader();
            this.colOrigName = new System.Windows.Forms.ColumnHeader();
            this.ultraGrid1 = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.lblColumnDetails = new System.Windows.Forms.Label();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.grdPreview = new Infragistics.Win.UltraWinGrid.UltraGrid();
            this.dgColumns = new System.Windows.Forms.DataGridView();
            this.ColumnName = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.DisplayName = new System.Windows.Forms.Label();
            this.WidthName = new System.Windows.Forms.Label();
            this.OriginalDisplayName = new System.Windows.Forms.Label();
            this.ctlSorting = new ElleLix.AlarmGrid.UI.CommonControl.SortingControl();
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // colWidth
            // 
            resources.ApplyResources(this.colWidth, "colWidth");
            // 
            // colName
            // 
            resources.ApplyResources(this.colName, "colName");
            // 
            // colOrigName
            // 
            resources.ApplyResources(this.colOrigName, "colOrigName");
            // 
            // ultraGrid1
            // 
            resources.ApplyResources(this.ultraGrid1, "ultraGrid1");
            this.ultraGrid1.Name = "ultraGrid1";
            // 
            // lblColumnDetails
            // 
            resources.ApplyResources(this.lblColumnDetails, "lblColumnDetails");
            this.lblColumnDetails.Name = "lblColumnDetails";
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.BackColor = System.Drawing.SystemColors.Control;
            this.btnMoveDown.Image = global::ElleLix.AlarmGrid.Properties.Resources.Down_2_16x16;
            resources.ApplyResources(this.btnMoveDown, "btnMoveDown");
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.UseVisualStyleBackColor = false;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            this.btnMoveDown.MouseEnter += new System.EventHandler(this.dgColumns_MouseEnter);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.BackColor = System.Drawing.SystemColors.Control;
            this.btnMoveUp.Image = global::ElleLix.AlarmGrid.Properties.Resources.Up_2_16x16;
            resources.ApplyResources(this.btnMoveUp, "btnMoveUp");
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.UseVisualStyleBackColor = false;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            this.btnMoveUp.MouseEnter += new System.EventHandler(this.dgColumns_MouseEnter);
            // 
            // btnReset
            // 
            this.btnReset.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = false;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            this.btnReset.MouseEnter += new System.EventHandler(this.btnReset_MouseEnter);
            // 
            // grdPreview
            // 
            appearance9.BackColor = System.Drawing.SystemColors.Window;
            appearance9.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdPreview.DisplayLayout.Appearance = appearance9;
            this.grdPreview.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdPreview.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            this.grdPreview.DisplayLayout.EmptyRowSettings.ShowEmptyRows = true;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.grdPreview.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdPreview.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.grdPreview.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdPreview.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.grdPreview.DisplayLayout.MaxColScrollRegions = 1;
            this.grdPreview.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdPreview.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdPreview.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.grdPreview.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdPreview.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.grdPreview.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance1.BorderColor = System.Drawing.Color.Silver;
            appearance1.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdPreview.DisplayLayout.Override.CellAppearance = appearance1;
            this.grdPreview.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
            this.grdPreview.DisplayLayout.Override.CellPadding = 0;
            appearance8.BackColor = System.Drawing.SystemColors.Control;
            appearance8.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance8.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.VerticalBump;
            appearance8.BorderColor = System.Drawing.SystemColors.Window;
            this.grdPreview.DisplayLayout.Override.GroupByRowAppearance = appearance8;
            resources.ApplyResources(appearance10, "appearance10");
            this.grdPreview.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.grdPreview.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdPreview.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.grdPreview.DisplayLayout.Override.RowAppearance = appearance11;
            this.grdPreview.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdPreview.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.grdPreview.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdPreview.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            resources.ApplyResources(this.grdPreview, "grdPreview");
            this.grdPreview.Name = "grdPreview";
            this.grdPreview.AfterColPosChanged += new Infragistics.Win.UltraWinGrid.AfterColPosChangedEventHandler(this.grdPreview_AfterColPosChanged);
            this.grdPreview.AfterSortChange += new Infragistics.Win.UltraWinGrid.BandEventHandler(this.grdPreview_AfterSortChange);
            // 
            // dgColumns
            // 
            this.dgColumns.AllowUserToAddRows = false;
            this.dgColumns.AllowUserToDeleteRows = false;
            this.dgColumns.AllowUserToResizeRows = false;
            this.dgColumns.BackgroundColor = System.Drawing.Color.White;
            this.dgColumns.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ButtonFace;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgColumns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgColumns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgColumns.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.ColumnName});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dgColumns.DefaultCellStyle = dataGridViewCellStyle2;
            this.dgColumns.GridColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.dgColumns, "dgColumns");
            this.dgColumns.MultiSelect = false;
            this.dgColumns.Name = "dgColumns";
            this.dgColumns.RowHeadersVisible = false;
            this.dgColumns.StandardTab = true;
            this.dgColumns.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgColumns_CellValueChanged);
            this.dgColumns.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgColumns_CellValidating);
            this.dgColumns.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dgColumns_EditingControlShowing);
            this.dgColumns.MouseEnter += new System.EventHandler(this.dgColumns_MouseEnter);
            this.dgColumns.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgColumns_CellContentClick);
            // 
            // ColumnName
            // 
            this.ColumnName.FalseValue = "false";
            resources.ApplyResources(this.ColumnName, "ColumnName");
            this.ColumnName.Name = "ColumnName";
            this.ColumnName.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnName.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.ColumnName.TrueValue = "true";
            // 
            // DisplayName
            // 
            resources.ApplyResources(this.DisplayName, "DisplayName");
            this.DisplayName.Name = "DisplayName";
            // 
            // WidthName
            // 
            resources.ApplyResources(this.WidthName, "WidthName");
            this.WidthName.Name = "WidthName";
            // 
            // OriginalDisplayName
            // 
            resources.ApplyResources(this.OriginalDisplayName, "OriginalDisplayName");
            this.OriginalDisplayName.Name = "OriginalDisplayName";
            // 
            // ctlSorting
            // 
            this.ctlSorting.BackColor = System.Drawing.Color.White;
            this.ctlSorting.ColumnList = null;
            this.ctlSorting.ControlType = 1;
            resources.ApplyResources(this.ctlSorting, "ctlSorting");
            this.ctlSorting.Name = "ctlSorting";
            sortOrder1.First = true;
            sortOrder1.Second = true;
            sortOrder1.Third = true;
            this.ctlSorting.SortOrder = sortOrder1;
            this.ctlSorting.MouseEnter += new System.EventHandler(this.dgColumns_MouseEnter);
            // 
            // ColumnsDetailControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.OriginalDisplayName);
            this.Controls.Add(this.WidthName);
            this.Controls.Add(this.DisplayName);
            this.Controls.Add(this.dgColumns);
            this.Controls.Add(this.grdPreview);
            this.Controls.Add(this.ctlSorting);
            this.Controls.Add(this.lblColumnDetails);
            this.Controls.Add(this.btnMoveDown);
            this.Controls.Add(this.btnMoveUp);
            this.Controls.Add(this.btnReset);
            this.DoubleBuffered = true;
            this.Name = "ColumnsDetailControl";
            this.Load += new System.EventHandler(this.ColumnsDetailControl_Load);
            this.MouseLeave += new System.EventHandler(this.ColumnsDetailControl_MouseLeave);
            this.Resize += new System.EventHandler(this.ColumnsDetailControl_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.ultraGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdPreview)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgColumns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ColumnHeader colWidth;
        private System.Windows.Forms.ColumnHeader colName;
        private System.Windows.Forms.ColumnHeader colOrigName;
        private Infragistics.Win.UltraWinGrid.UltraGrid ultraGrid1;
        private System.Windows.Forms.Label lblColumnDetails;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnReset;
        private ElleLix.AlarmGrid.UI.CommonControl.SortingControl ctlSorting;
        private Infragistics.Win.UltraWinGrid.UltraGrid grdPreview;
        private System.Windows.Forms.DataGridView dgColumns;
        private System.Windows.Forms.DataGridViewCheckBoxColumn ColumnName;
        private System.Windows.Forms.Label DisplayName;
        private System.Windows.Forms.Label WidthName;
        private System.Windows.Forms.Label OriginalDisplayName;






    }
}
