namespace ElleLix.AlarmGrid.UI.PopupWindow
{
    partial class RuntimeSortingForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuntimeSortingForm));
            ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder sortOrder1 = new ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.ctlSorting = new ElleLix.AlarmGrid.UI.RunTimeSortControl();
            this.btnReset = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // ctlSorting
            // 
            this.ctlSorting.BackColor = System.Drawing.SystemColors.Control;
            this.ctlSorting.ColumnList = null;
            this.ctlSorting.ControlType = 0;
            resources.ApplyResources(this.ctlSorting, "ctlSorting");
            this.ctlSorting.Name = "ctlSorting";
            sortOrder1.First = true;
            sortOrder1.Fourth = false;
            sortOrder1.Second = true;
            sortOrder1.Third = true;
            this.ctlSorting.SortOrder = sortOrder1;
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // RuntimeSortingForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.ctlSorting);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RuntimeSortingForm";
            this.TopMost = true;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.RuntimeSortingForm_FormClosed);
            this.Load += new System.EventHandler(this.RuntimeSortingForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private ElleLix.AlarmGrid.UI.RunTimeSortControl ctlSorting;
        private System.Windows.Forms.Button btnReset;
    }
}
