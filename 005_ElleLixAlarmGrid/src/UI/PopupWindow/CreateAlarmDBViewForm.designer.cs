using System.Windows.Forms;
namespace ElleLix.AlarmGrid.UI.PopupWindow
{
   partial class CreateAlarmDBViewForm
   {
      private System.ComponentModel.IContainer components = null;

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateAlarmDBViewForm));
         this.txtPassword = new System.Windows.Forms.TextBox();
         this.txtUserName = new System.Windows.Forms.TextBox();
         this.txtDomain = new System.Windows.Forms.TextBox();
         this.cmbAuthenticationMode = new System.Windows.Forms.ComboBox();
         this.btnCancel = new System.Windows.Forms.Button();
         this.btnOK = new System.Windows.Forms.Button();
         this.lblPassword = new System.Windows.Forms.Label();
         this.lblUserName = new System.Windows.Forms.Label();
         this.lblDomain = new System.Windows.Forms.Label();
         this.lblAuthenticationMode = new System.Windows.Forms.Label();
         this.lblPrivilegesTip = new System.Windows.Forms.Label();
         this.txtServer = new TextBox();
         this.lblServer = new Label();
         this.SuspendLayout();
         // 
         // txtPassword
         // 
         resources.ApplyResources(this.txtPassword, "txtPassword");
         this.txtPassword.Name = "txtPassword";
         // 
         // txtUserName
         // 
         resources.ApplyResources(this.txtUserName, "txtUserName");
         this.txtUserName.Name = "txtUserName";
         // 
         // txtDomain
         // 
         resources.ApplyResources(this.txtDomain, "txtDomain");
         this.txtDomain.Name = "txtDomain";
         // 
         // cmbAuthenticationMode
         // 
         this.cmbAuthenticationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cmbAuthenticationMode.FormattingEnabled = true;
         this.cmbAuthenticationMode.Items.AddRange(new object[] {
            resources.GetString("cmbAuthenticationMode.Items"),
            resources.GetString("cmbAuthenticationMode.Items1"),
            resources.GetString("cmbAuthenticationMode.Items2")});
         resources.ApplyResources(this.cmbAuthenticationMode, "cmbAuthenticationMode");
         this.cmbAuthenticationMode.Name = "cmbAuthenticationMode";
         this.cmbAuthenticationMode.SelectedIndexChanged += new System.EventHandler(this.cmbAuthenticationMode_SelectedIndexChanged);
         // 
         // btnCancel
         // 
         resources.ApplyResources(this.btnCancel, "btnCancel");
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.UseVisualStyleBackColor = true;
         this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
         // 
         // btnOK
         // 
         resources.ApplyResources(this.btnOK, "btnOK");
         this.btnOK.Name = "btnOK";
         this.btnOK.UseVisualStyleBackColor = true;
         this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
         // 
         // lblPassword
         // 
         resources.ApplyResources(this.lblPassword, "lblPassword");
         this.lblPassword.Name = "lblPassword";
         // 
         // lblUserName
         // 
         resources.ApplyResources(this.lblUserName, "lblUserName");
         this.lblUserName.Name = "lblUserName";
         // 
         // lblDomain
         // 
         resources.ApplyResources(this.lblDomain, "lblDomain");
         this.lblDomain.Name = "lblDomain";
         // 
         // lblAuthenticationMode
         // 
         resources.ApplyResources(this.lblAuthenticationMode, "lblAuthenticationMode");
         this.lblAuthenticationMode.Name = "lblAuthenticationMode";
         // 
         // lblPrivilegesTip
         // 
         resources.ApplyResources(this.lblPrivilegesTip, "lblPrivilegesTip");
         this.lblPrivilegesTip.Name = "lblPrivilegesTip";
         // 
         // txtServer
         // 
         resources.ApplyResources(this.txtServer, "txtServer");
         this.txtServer.Name = "txtServer";
         // 
         // lblServer
         // 
         resources.ApplyResources(this.lblServer, "lblServer");
         this.lblServer.Name = "lblServer";
         // 
         // CreateAlarmDBViewForm
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.txtServer);
         this.Controls.Add(this.lblServer);
         this.Controls.Add(this.txtPassword);
         this.Controls.Add(this.txtUserName);
         this.Controls.Add(this.txtDomain);
         this.Controls.Add(this.cmbAuthenticationMode);
         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.btnOK);
         this.Controls.Add(this.lblPassword);
         this.Controls.Add(this.lblUserName);
         this.Controls.Add(this.lblDomain);
         this.Controls.Add(this.lblAuthenticationMode);
         this.Controls.Add(this.lblPrivilegesTip);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "CreateAlarmDBViewForm";
         this.ShowIcon = false;
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      private System.Windows.Forms.TextBox txtPassword;
      private System.Windows.Forms.TextBox txtUserName;
      private System.Windows.Forms.TextBox txtDomain;
      private System.Windows.Forms.ComboBox cmbAuthenticationMode;
      private System.Windows.Forms.Button btnCancel;
      private System.Windows.Forms.Button btnOK;
      private System.Windows.Forms.Label lblPassword;
      private System.Windows.Forms.Label lblUserName;
      private System.Windows.Forms.Label lblDomain;
      private System.Windows.Forms.Label lblAuthenticationMode;
      private System.Windows.Forms.Label lblPrivilegesTip;
      private TextBox txtServer;
      private Label lblServer;
   }
}
