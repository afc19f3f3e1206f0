namespace ElleLix.AlarmGrid.UI.CommonControl
{
    partial class CustomOpenFileDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// The dispose.
        /// </param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomOpenFileDialog));
            this.cbImportOption = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // dlgOpen
            // 
            this.dlgOpen.DefaultExt = "xml";
            resources.ApplyResources(this.dlgOpen, "dlgOpen");
            // 
            // cbImportOption
            // 
            this.cbImportOption.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImportOption.FormattingEnabled = true;
            this.cbImportOption.Items.AddRange(new object[] {
            resources.GetString("cbImportOption.Items"),
            resources.GetString("cbImportOption.Items1")});
            resources.ApplyResources(this.cbImportOption, "cbImportOption");
            this.cbImportOption.Name = "cbImportOption";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // CustomOpenFileDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbImportOption);
            this.Name = "CustomOpenFileDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ComboBox cbImportOption;
        private System.Windows.Forms.Label label1;
    }
}
