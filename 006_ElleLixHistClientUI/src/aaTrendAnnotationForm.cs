/*
 * Runs a dialog that adds a new annotation to a trend chart or edits an existing one. Setting
 * Trend fills the tag list and picks a default time. Setting Annotation switches the dialog to
 * edit mode and loads the annotation's fields. On OK, the tag name is split into server and tag, a
 * tag object is created through the chart's servers, and the annotation is either added or updated
 * on the server. Trend must be set before Time or Annotation, because the Time setter does nothing
 * while Trend is null and the Time getter reads Trend's time zone.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics;
using System.Threading;
using System.Security.Permissions;

using ElleLix.HistClient.UI;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
  /// <summary>
  /// A simple dialog to create and edit trend annotations.
  /// </summary>
  internal class aaTrendAnnotationForm : Form
  {
    /// <summary>
    /// The loaclizer.
    /// </summary>
    static aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");

    /// <summary>
    /// Initializes a new instance of the <see cref="aaTrendAnnotationForm"/> class.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "Execution")]
    [SecurityPermission(SecurityAction.Assert, ControlThread = true)]
    public aaTrendAnnotationForm()
    {
      // This is necessary because contextMenuStrip does not set its UICulture property to
      // be the same as the current thread. It goes into a call to
      // AssociatedObject.BeginInvoke() ("AssociatedObject" is the ToolStrip we are dealing
      // with) and that call is ran in the ActiveX thread whose UICulture defaults to the
      // system UI language instead of the current one used by the current thread.
      //
      // NOTE: To see the call that goes to BeginInvoke() , look in ToolStrip.ShowInternal()
      //       and ToolStrip is an internal class of .NET.
      Thread.CurrentThread.CurrentUICulture = Thread.CurrentThread.CurrentCulture;
      // Runs after the culture assignment, so the resource lookups inside it use the updated UI
      // culture.
      InitializeComponent();

      dtDateTime.Format = DateTimePickerFormat.Custom;
      // The picker shows only the nominal date/time format; milliseconds are held separately in
      // nudMS.
      dtDateTime.CustomFormat = aaFormatUtilities.NominalDateTimeFormat;
      // Checks rbPrivate first and then unchecks rbPublic, so a new annotation defaults to
      // private.
      rbPublic.Checked = !(rbPrivate.Checked = true);

      // Put an overlay on top of the combo box to display server name first
      // so user does not have to scroll to the right.
      txtBoxTagName.Location = cboTags.Location;
      // The read-only text box covers the combo box exactly; CanChangeTagName decides which of the
      // two is visible.
      txtBoxTagName.Size = cboTags.Size;

      aaUtilities.HookNumericUpDown(this);
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">if set to <c>true</c> [disposing].</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(aaTrendAnnotationForm));
      this.lblTag = new System.Windows.Forms.Label();
      this.lblText = new System.Windows.Forms.Label();
      this.lblTime = new System.Windows.Forms.Label();
      this.groupBoxPrivatePublic = new System.Windows.Forms.GroupBox();
      this.rbPublic = new System.Windows.Forms.RadioButton();
      this.rbPrivate = new System.Windows.Forms.RadioButton();
      this.txtAnnotation = new System.Windows.Forms.TextBox();
      this.cboTags = new System.Windows.Forms.ComboBox();
      this.dtDateTime = new System.Windows.Forms.DateTimePicker();
      this.groupBoxSeparator = new System.Windows.Forms.GroupBox();
      this.btnOk = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.txtBoxTagName = new System.Windows.Forms.TextBox();
      this.nudMS = new System.Windows.Forms.NumericUpDown();
      this.lblMS = new System.Windows.Forms.Label();
      this.groupBoxPrivatePublic.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.nudMS)).BeginInit();
      this.SuspendLayout();
      // 
      // lblTag
      // 
      this.lblTag.AccessibleDescription = resources.GetString("lblTag.AccessibleDescription");
      this.lblTag.AccessibleName = resources.GetString("lblTag.AccessibleName");
      this.lblTag.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTag.Anchor")));
      this.lblTag.AutoSize = ((bool)(resources.GetObject("lblTag.AutoSize")));
      this.lblTag.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTag.Dock")));
      this.lblTag.Enabled = ((bool)(resources.GetObject("lblTag.Enabled")));
      this.lblTag.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.lblTag.Font = ((System.Drawing.Font)(resources.GetObject("lblTag.Font")));
      this.lblTag.Image = ((System.Drawing.Image)(resources.GetObject("lblTag.Image")));
      this.lblTag.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTag.ImageAlign")));
      this.lblTag.ImageIndex = ((int)(resources.GetObject("lblTag.ImageIndex")));
      this.lblTag.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTag.ImeMode")));
      this.lblTag.Location = ((System.Drawing.Point)(resources.GetObject("lblTag.Location")));
      this.lblTag.Name = "lblTag";
      this.lblTag.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTag.RightToLeft")));
      this.lblTag.Size = ((System.Drawing.Size)(resources.GetObject("lblTag.Size")));
      this.lblTag.TabIndex = ((int)(resources.GetObject("lblTag.TabIndex")));
      this.lblTag.Text = resources.GetString("lblTag.Text");
      this.lblTag.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTag.TextAlign")));
      this.lblTag.Visible = ((bool)(resources.GetObject("lblTag.Visible")));
      // 
      // lblText
      // 
      this.lblText.AccessibleDescription = resources.GetString("lblText.AccessibleDescription");
      this.lblText.AccessibleName = resources.GetString("lblText.AccessibleName");
      this.lblText.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblText.Anchor")));
      this.lblText.AutoSize = ((bool)(resources.GetObject("lblText.AutoSize")));
      this.lblText.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblText.Dock")));
      this.lblText.Enabled = ((bool)(resources.GetObject("lblText.Enabled")));
      this.lblText.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.lblText.Font = ((System.Drawing.Font)(resources.GetObject("lblText.Font")));
      this.lblText.Image = ((System.Drawing.Image)(resources.GetObject("lblText.Image")));
      this.lblText.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblText.ImageAlign")));
      this.lblText.ImageIndex = ((int)(resources.GetObject("lblText.ImageIndex")));
      this.lblText.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblText.ImeMode")));
      this.lblText.Location = ((System.Drawing.Point)(resources.GetObject("lblText.Location")));
      this.lblText.Name = "lblText";
      this.lblText.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblText.RightToLeft")));
      this.lblText.Size = ((System.Drawing.Size)(resources.GetObject("lblText.Size")));
      this.lblText.TabIndex = ((int)(resources.GetObject("lblText.TabIndex")));
      this.lblText.Text = resources.GetString("lblText.Text");
      this.lblText.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblText.TextAlign")));
      this.lblText.Visible = ((bool)(resources.GetObject("lblText.Visible")));
      // 
      // lblTime
      // 
      this.lblTime.AccessibleDescription = resources.GetString("lblTime.AccessibleDescription");
      this.lblTime.AccessibleName = resources.GetString("lblTime.AccessibleName");
      this.lblTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTime.Anchor")));
      this.lblTime.AutoSize = ((bool)(resources.GetObject("lblTime.AutoSize")));
      this.lblTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTime.Dock")));
      this.lblTime.Enabled = ((bool)(resources.GetObject("lblTime.Enabled")));
      this.lblTime.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.lblTime.Font = ((System.Drawing.Font)(resources.GetObject("lblTime.Font")));
      this.lblTime.Image = ((System.Drawing.Image)(resources.GetObject("lblTime.Image")));
      this.lblTime.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTime.ImageAlign")));
      this.lblTime.ImageIndex = ((int)(resources.GetObject("lblTime.ImageIndex")));
      this.lblTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTime.ImeMode")));
      this.lblTime.Location = ((System.Drawing.Point)(resources.GetObject("lblTime.Location")));
      this.lblTime.Name = "lblTime";
      this.lblTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTime.RightToLeft")));
      this.lblTime.Size = ((System.Drawing.Size)(resources.GetObject("lblTime.Size")));
      this.lblTime.TabIndex = ((int)(resources.GetObject("lblTime.TabIndex")));
      this.lblTime.Text = resources.GetString("lblTime.Text");
      this.lblTime.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTime.TextAlign")));
      this.lblTime.Visible = ((bool)(resources.GetObject("lblTime.Visible")));
      // 
      // groupBoxPrivatePublic
      // 
      this.groupBoxPrivatePublic.AccessibleDescription = resources.GetString("groupBoxPrivatePublic.AccessibleDescription");
      this.groupBoxPrivatePublic.AccessibleName = resources.GetString("groupBoxPrivatePublic.AccessibleName");
      this.groupBoxPrivatePublic.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxPrivatePublic.Anchor")));
      this.groupBoxPrivatePublic.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxPrivatePublic.BackgroundImage")));
      this.groupBoxPrivatePublic.Controls.Add(this.rbPublic);
      this.groupBoxPrivatePublic.Controls.Add(this.rbPrivate);
      this.groupBoxPrivatePublic.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxPrivatePublic.Dock")));
      this.groupBoxPrivatePublic.Enabled = ((bool)(resources.GetObject("groupBoxPrivatePublic.Enabled")));
      this.groupBoxPrivatePublic.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.groupBoxPrivatePublic.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxPrivatePublic.Font")));
      this.groupBoxPrivatePublic.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxPrivatePublic.ImeMode")));
      this.groupBoxPrivatePublic.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxPrivatePublic.Location")));
      this.groupBoxPrivatePublic.Name = "groupBoxPrivatePublic";
      this.groupBoxPrivatePublic.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxPrivatePublic.RightToLeft")));
      this.groupBoxPrivatePublic.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxPrivatePublic.Size")));
      this.groupBoxPrivatePublic.TabIndex = ((int)(resources.GetObject("groupBoxPrivatePublic.TabIndex")));
      this.groupBoxPrivatePublic.TabStop = false;
      this.groupBoxPrivatePublic.Text = resources.GetString("groupBoxPrivatePublic.Text");
      this.groupBoxPrivatePublic.Visible = ((bool)(resources.GetObject("groupBoxPrivatePublic.Visible")));
      // 
      // rbPublic
      // 
      this.rbPublic.AccessibleDescription = resources.GetString("rbPublic.AccessibleDescription");
      this.rbPublic.AccessibleName = resources.GetString("rbPublic.AccessibleName");
      this.rbPublic.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbPublic.Anchor")));
      this.rbPublic.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbPublic.Appearance")));
      this.rbPublic.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbPublic.BackgroundImage")));
      this.rbPublic.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbPublic.CheckAlign")));
      this.rbPublic.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbPublic.Dock")));
      this.rbPublic.Enabled = ((bool)(resources.GetObject("rbPublic.Enabled")));
      this.rbPublic.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbPublic.FlatStyle")));
      this.rbPublic.Font = ((System.Drawing.Font)(resources.GetObject("rbPublic.Font")));
      this.rbPublic.Image = ((System.Drawing.Image)(resources.GetObject("rbPublic.Image")));
      this.rbPublic.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbPublic.ImageAlign")));
      this.rbPublic.ImageIndex = ((int)(resources.GetObject("rbPublic.ImageIndex")));
      this.rbPublic.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbPublic.ImeMode")));
      this.rbPublic.Location = ((System.Drawing.Point)(resources.GetObject("rbPublic.Location")));
      this.rbPublic.Name = "rbPublic";
      this.rbPublic.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbPublic.RightToLeft")));
      this.rbPublic.Size = ((System.Drawing.Size)(resources.GetObject("rbPublic.Size")));
      this.rbPublic.TabIndex = ((int)(resources.GetObject("rbPublic.TabIndex")));
      this.rbPublic.Text = resources.GetString("rbPublic.Text");
      this.rbPublic.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbPublic.TextAlign")));
      this.rbPublic.Visible = ((bool)(resources.GetObject("rbPublic.Visible")));
      // 
      // rbPrivate
      // 
      this.rbPrivate.AccessibleDescription = resources.GetString("rbPrivate.AccessibleDescription");
      this.rbPrivate.AccessibleName = resources.GetString("rbPrivate.AccessibleName");
      this.rbPrivate.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("rbPrivate.Anchor")));
      this.rbPrivate.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("rbPrivate.Appearance")));
      this.rbPrivate.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("rbPrivate.BackgroundImage")));
      this.rbPrivate.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbPrivate.CheckAlign")));
      this.rbPrivate.Checked = true;
      this.rbPrivate.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("rbPrivate.Dock")));
      this.rbPrivate.Enabled = ((bool)(resources.GetObject("rbPrivate.Enabled")));
      this.rbPrivate.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("rbPrivate.FlatStyle")));
      this.rbPrivate.Font = ((System.Drawing.Font)(resources.GetObject("rbPrivate.Font")));
      this.rbPrivate.Image = ((System.Drawing.Image)(resources.GetObject("rbPrivate.Image")));
      this.rbPrivate.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbPrivate.ImageAlign")));
      this.rbPrivate.ImageIndex = ((int)(resources.GetObject("rbPrivate.ImageIndex")));
      this.rbPrivate.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("rbPrivate.ImeMode")));
      this.rbPrivate.Location = ((System.Drawing.Point)(resources.GetObject("rbPrivate.Location")));
      this.rbPrivate.Name = "rbPrivate";
      this.rbPrivate.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("rbPrivate.RightToLeft")));
      this.rbPrivate.Size = ((System.Drawing.Size)(resources.GetObject("rbPrivate.Size")));
      this.rbPrivate.TabIndex = ((int)(resources.GetObject("rbPrivate.TabIndex")));
      this.rbPrivate.TabStop = true;
      this.rbPrivate.Text = resources.GetString("rbPrivate.Text");
      this.rbPrivate.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("rbPrivate.TextAlign")));
      this.rbPrivate.Visible = ((bool)(resources.GetObject("rbPrivate.Visible")));
      // 
      // txtAnnotation
      // 
      this.txtAnnotation.AcceptsReturn = true;
      this.txtAnnotation.AccessibleDescription = resources.GetString("txtAnnotation.AccessibleDescription");
      this.txtAnnotation.AccessibleName = resources.GetString("txtAnnotation.AccessibleName");
      this.txtAnnotation.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtAnnotation.Anchor")));
      this.txtAnnotation.AutoSize = ((bool)(resources.GetObject("txtAnnotation.AutoSize")));
      this.txtAnnotation.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtAnnotation.BackgroundImage")));
      this.txtAnnotation.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtAnnotation.Dock")));
      this.txtAnnotation.Enabled = ((bool)(resources.GetObject("txtAnnotation.Enabled")));
      this.txtAnnotation.Font = ((System.Drawing.Font)(resources.GetObject("txtAnnotation.Font")));
      this.txtAnnotation.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtAnnotation.ImeMode")));
      this.txtAnnotation.Location = ((System.Drawing.Point)(resources.GetObject("txtAnnotation.Location")));
      this.txtAnnotation.MaxLength = ((int)(resources.GetObject("txtAnnotation.MaxLength")));
      this.txtAnnotation.Multiline = ((bool)(resources.GetObject("txtAnnotation.Multiline")));
      this.txtAnnotation.Name = "txtAnnotation";
      this.txtAnnotation.PasswordChar = ((char)(resources.GetObject("txtAnnotation.PasswordChar")));
      this.txtAnnotation.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtAnnotation.RightToLeft")));
      this.txtAnnotation.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtAnnotation.ScrollBars")));
      this.txtAnnotation.Size = ((System.Drawing.Size)(resources.GetObject("txtAnnotation.Size")));
      this.txtAnnotation.TabIndex = ((int)(resources.GetObject("txtAnnotation.TabIndex")));
      this.txtAnnotation.Text = resources.GetString("txtAnnotation.Text");
      this.txtAnnotation.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtAnnotation.TextAlign")));
      this.txtAnnotation.Visible = ((bool)(resources.GetObject("txtAnnotation.Visible")));
      this.txtAnnotation.WordWrap = ((bool)(resources.GetObject("txtAnnotation.WordWrap")));
      // 
      // cboTags
      // 
      this.cboTags.AccessibleDescription = resources.GetString("cboTags.AccessibleDescription");
      this.cboTags.AccessibleName = resources.GetString("cboTags.AccessibleName");
      this.cboTags.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboTags.Anchor")));
      this.cboTags.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboTags.BackgroundImage")));
      this.cboTags.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboTags.Dock")));
      this.cboTags.DropDownWidth = 269;
      this.cboTags.Enabled = ((bool)(resources.GetObject("cboTags.Enabled")));
      this.cboTags.Font = ((System.Drawing.Font)(resources.GetObject("cboTags.Font")));
      this.cboTags.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboTags.ImeMode")));
      this.cboTags.IntegralHeight = ((bool)(resources.GetObject("cboTags.IntegralHeight")));
      this.cboTags.ItemHeight = ((int)(resources.GetObject("cboTags.ItemHeight")));
      this.cboTags.Location = ((System.Drawing.Point)(resources.GetObject("cboTags.Location")));
      this.cboTags.MaxDropDownItems = ((int)(resources.GetObject("cboTags.MaxDropDownItems")));
      this.cboTags.MaxLength = ((int)(resources.GetObject("cboTags.MaxLength")));
      this.cboTags.Name = "cboTags";
      this.cboTags.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboTags.RightToLeft")));
      this.cboTags.Size = ((System.Drawing.Size)(resources.GetObject("cboTags.Size")));
      this.cboTags.TabIndex = ((int)(resources.GetObject("cboTags.TabIndex")));
      this.cboTags.Text = resources.GetString("cboTags.Text");
      this.cboTags.Visible = ((bool)(resources.GetObject("cboTags.Visible")));
      // 
      // dtDateTime
      // 
      this.dtDateTime.AccessibleDescription = resources.GetString("dtDateTime.AccessibleDescription");
      this.dtDateTime.AccessibleName = resources.GetString("dtDateTime.AccessibleName");
      this.dtDateTime.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("dtDateTime.Anchor")));
      this.dtDateTime.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("dtDateTime.BackgroundImage")));
      this.dtDateTime.CalendarFont = ((System.Drawing.Font)(resources.GetObject("dtDateTime.CalendarFont")));
      this.dtDateTime.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("dtDateTime.Dock")));
      this.dtDateTime.DropDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("dtDateTime.DropDownAlign")));
      this.dtDateTime.Enabled = ((bool)(resources.GetObject("dtDateTime.Enabled")));
      this.dtDateTime.Font = ((System.Drawing.Font)(resources.GetObject("dtDateTime.Font")));
      this.dtDateTime.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("dtDateTime.ImeMode")));
      this.dtDateTime.Location = ((System.Drawing.Point)(resources.GetObject("dtDateTime.Location")));
      this.dtDateTime.Name = "dtDateTime";
      this.dtDateTime.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("dtDateTime.RightToLeft")));
      this.dtDateTime.Size = ((System.Drawing.Size)(resources.GetObject("dtDateTime.Size")));
      this.dtDateTime.TabIndex = ((int)(resources.GetObject("dtDateTime.TabIndex")));
      this.dtDateTime.Visible = ((bool)(resources.GetObject("dtDateTime.Visible")));
      // 
      // groupBoxSeparator
      // 
      this.groupBoxSeparator.AccessibleDescription = resources.GetString("groupBoxSeparator.AccessibleDescription");
      this.groupBoxSeparator.AccessibleName = resources.GetString("groupBoxSeparator.AccessibleName");
      this.groupBoxSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxSeparator.Anchor")));
      this.groupBoxSeparator.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxSeparator.BackgroundImage")));
      this.groupBoxSeparator.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxSeparator.Dock")));
      this.groupBoxSeparator.Enabled = ((bool)(resources.GetObject("groupBoxSeparator.Enabled")));
      this.groupBoxSeparator.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxSeparator.Font")));
      this.groupBoxSeparator.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxSeparator.ImeMode")));
      this.groupBoxSeparator.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxSeparator.Location")));
      this.groupBoxSeparator.Name = "groupBoxSeparator";
      this.groupBoxSeparator.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxSeparator.RightToLeft")));
      this.groupBoxSeparator.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxSeparator.Size")));
      this.groupBoxSeparator.TabIndex = ((int)(resources.GetObject("groupBoxSeparator.TabIndex")));
      this.groupBoxSeparator.TabStop = false;
      this.groupBoxSeparator.Text = resources.GetString("groupBoxSeparator.Text");
      this.groupBoxSeparator.Visible = ((bool)(resources.GetObject("groupBoxSeparator.Visible")));
      // 
      // btnOk
      // 
      this.btnOk.AccessibleDescription = resources.GetString("btnOk.AccessibleDescription");
      this.btnOk.AccessibleName = resources.GetString("btnOk.AccessibleName");
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnOk.Anchor")));
      this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
      this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOk.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnOk.Dock")));
      this.btnOk.Enabled = ((bool)(resources.GetObject("btnOk.Enabled")));
      this.btnOk.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnOk.FlatStyle")));
      this.btnOk.Font = ((System.Drawing.Font)(resources.GetObject("btnOk.Font")));
      this.btnOk.Image = ((System.Drawing.Image)(resources.GetObject("btnOk.Image")));
      this.btnOk.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOk.ImageAlign")));
      this.btnOk.ImageIndex = ((int)(resources.GetObject("btnOk.ImageIndex")));
      this.btnOk.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnOk.ImeMode")));
      this.btnOk.Location = ((System.Drawing.Point)(resources.GetObject("btnOk.Location")));
      this.btnOk.Name = "btnOk";
      this.btnOk.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnOk.RightToLeft")));
      this.btnOk.Size = ((System.Drawing.Size)(resources.GetObject("btnOk.Size")));
      this.btnOk.TabIndex = ((int)(resources.GetObject("btnOk.TabIndex")));
      this.btnOk.Text = resources.GetString("btnOk.Text");
      this.btnOk.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnOk.TextAlign")));
      this.btnOk.Visible = ((bool)(resources.GetObject("btnOk.Visible")));
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.AccessibleDescription = resources.GetString("btnCancel.AccessibleDescription");
      this.btnCancel.AccessibleName = resources.GetString("btnCancel.AccessibleName");
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCancel.Anchor")));
      this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCancel.Dock")));
      this.btnCancel.Enabled = ((bool)(resources.GetObject("btnCancel.Enabled")));
      this.btnCancel.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCancel.FlatStyle")));
      this.btnCancel.Font = ((System.Drawing.Font)(resources.GetObject("btnCancel.Font")));
      this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
      this.btnCancel.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.ImageAlign")));
      this.btnCancel.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageIndex")));
      this.btnCancel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCancel.ImeMode")));
      this.btnCancel.Location = ((System.Drawing.Point)(resources.GetObject("btnCancel.Location")));
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCancel.RightToLeft")));
      this.btnCancel.Size = ((System.Drawing.Size)(resources.GetObject("btnCancel.Size")));
      this.btnCancel.TabIndex = ((int)(resources.GetObject("btnCancel.TabIndex")));
      this.btnCancel.Text = resources.GetString("btnCancel.Text");
      this.btnCancel.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCancel.TextAlign")));
      this.btnCancel.Visible = ((bool)(resources.GetObject("btnCancel.Visible")));
      // 
      // txtBoxTagName
      // 
      this.txtBoxTagName.AccessibleDescription = resources.GetString("txtBoxTagName.AccessibleDescription");
      this.txtBoxTagName.AccessibleName = resources.GetString("txtBoxTagName.AccessibleName");
      this.txtBoxTagName.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtBoxTagName.Anchor")));
      this.txtBoxTagName.AutoSize = ((bool)(resources.GetObject("txtBoxTagName.AutoSize")));
      this.txtBoxTagName.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtBoxTagName.BackgroundImage")));
      this.txtBoxTagName.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtBoxTagName.Dock")));
      this.txtBoxTagName.Enabled = ((bool)(resources.GetObject("txtBoxTagName.Enabled")));
      this.txtBoxTagName.Font = ((System.Drawing.Font)(resources.GetObject("txtBoxTagName.Font")));
      this.txtBoxTagName.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtBoxTagName.ImeMode")));
      this.txtBoxTagName.Location = ((System.Drawing.Point)(resources.GetObject("txtBoxTagName.Location")));
      this.txtBoxTagName.MaxLength = ((int)(resources.GetObject("txtBoxTagName.MaxLength")));
      this.txtBoxTagName.Multiline = ((bool)(resources.GetObject("txtBoxTagName.Multiline")));
      this.txtBoxTagName.Name = "txtBoxTagName";
      this.txtBoxTagName.PasswordChar = ((char)(resources.GetObject("txtBoxTagName.PasswordChar")));
      this.txtBoxTagName.ReadOnly = true;
      this.txtBoxTagName.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtBoxTagName.RightToLeft")));
      this.txtBoxTagName.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtBoxTagName.ScrollBars")));
      this.txtBoxTagName.Size = ((System.Drawing.Size)(resources.GetObject("txtBoxTagName.Size")));
      this.txtBoxTagName.TabIndex = ((int)(resources.GetObject("txtBoxTagName.TabIndex")));
      this.txtBoxTagName.TabStop = false;
      this.txtBoxTagName.Text = resources.GetString("txtBoxTagName.Text");
      this.txtBoxTagName.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtBoxTagName.TextAlign")));
      this.txtBoxTagName.Visible = ((bool)(resources.GetObject("txtBoxTagName.Visible")));
      this.txtBoxTagName.WordWrap = ((bool)(resources.GetObject("txtBoxTagName.WordWrap")));
      // 
      // nudMS
      // 
      this.nudMS.AccessibleDescription = resources.GetString("nudMS.AccessibleDescription");
      this.nudMS.AccessibleName = resources.GetString("nudMS.AccessibleName");
      this.nudMS.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudMS.Anchor")));
      this.nudMS.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudMS.Dock")));
      this.nudMS.Enabled = ((bool)(resources.GetObject("nudMS.Enabled")));
      this.nudMS.Font = ((System.Drawing.Font)(resources.GetObject("nudMS.Font")));
      this.nudMS.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudMS.ImeMode")));
      this.nudMS.Location = ((System.Drawing.Point)(resources.GetObject("nudMS.Location")));
      this.nudMS.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
      this.nudMS.Name = "nudMS";
      this.nudMS.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudMS.RightToLeft")));
      this.nudMS.Size = ((System.Drawing.Size)(resources.GetObject("nudMS.Size")));
      this.nudMS.TabIndex = ((int)(resources.GetObject("nudMS.TabIndex")));
      this.nudMS.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudMS.TextAlign")));
      this.nudMS.ThousandsSeparator = ((bool)(resources.GetObject("nudMS.ThousandsSeparator")));
      this.nudMS.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudMS.UpDownAlign")));
      this.nudMS.Value = new decimal(new int[] {
            999,
            0,
            0,
            0});
      this.nudMS.Visible = ((bool)(resources.GetObject("nudMS.Visible")));
      // 
      // lblMS
      // 
      this.lblMS.AccessibleDescription = resources.GetString("lblMS.AccessibleDescription");
      this.lblMS.AccessibleName = resources.GetString("lblMS.AccessibleName");
      this.lblMS.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblMS.Anchor")));
      this.lblMS.AutoSize = ((bool)(resources.GetObject("lblMS.AutoSize")));
      this.lblMS.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblMS.Dock")));
      this.lblMS.Enabled = ((bool)(resources.GetObject("lblMS.Enabled")));
      this.lblMS.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.lblMS.Font = ((System.Drawing.Font)(resources.GetObject("lblMS.Font")));
      this.lblMS.Image = ((System.Drawing.Image)(resources.GetObject("lblMS.Image")));
      this.lblMS.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMS.ImageAlign")));
      this.lblMS.ImageIndex = ((int)(resources.GetObject("lblMS.ImageIndex")));
      this.lblMS.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblMS.ImeMode")));
      this.lblMS.Location = ((System.Drawing.Point)(resources.GetObject("lblMS.Location")));
      this.lblMS.Name = "lblMS";
      this.lblMS.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblMS.RightToLeft")));
      this.lblMS.Size = ((System.Drawing.Size)(resources.GetObject("lblMS.Size")));
      this.lblMS.TabIndex = ((int)(resources.GetObject("lblMS.TabIndex")));
      this.lblMS.Text = resources.GetString("lblMS.Text");
      this.lblMS.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMS.TextAlign")));
      this.lblMS.Visible = ((bool)(resources.GetObject("lblMS.Visible")));
      // 
      // aaTrendAnnotationForm
      // 
      this.AcceptButton = this.btnOk;
      this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
      this.AccessibleName = resources.GetString("$this.AccessibleName");
      this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
      this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
      this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
      this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
      this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
      this.CancelButton = this.btnCancel;
      this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
      this.Controls.Add(this.lblMS);
      this.Controls.Add(this.nudMS);
      this.Controls.Add(this.txtAnnotation);
      this.Controls.Add(this.lblTime);
      this.Controls.Add(this.lblText);
      this.Controls.Add(this.lblTag);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.groupBoxSeparator);
      this.Controls.Add(this.groupBoxPrivatePublic);
      this.Controls.Add(this.dtDateTime);
      this.Controls.Add(this.cboTags);
      this.Controls.Add(this.txtBoxTagName);
      this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
      this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
      this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
      this.MaximizeBox = false;
      this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
      this.MinimizeBox = false;
      this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
      this.Name = "aaTrendAnnotationForm";
      this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
      this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
      this.Text = resources.GetString("$this.Text");
      this.Load += new System.EventHandler(this.aaTrendAnnotationForm_Load);
      this.groupBoxPrivatePublic.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.nudMS)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion


    #region Private member
    /// <summary>
    /// The chart control.
    /// </summary>
    private aaChartControl m_trend;

    /// <summary>
    /// The tag label.
    /// </summary>
    private Label lblTag;

    /// <summary>
    /// A group box.
    /// </summary>
    private GroupBox groupBoxPrivatePublic;

    /// <summary>
    /// Private radio button.
    /// </summary>
    private RadioButton rbPrivate;

    /// <summary>
    /// Public radio button.
    /// </summary>
    private RadioButton rbPublic;

    /// <summary>
    /// The tag list combo box.
    /// </summary>
    private ComboBox cboTags;

    /// <summary>
    /// The data time picker.
    /// </summary>
    private DateTimePicker dtDateTime;

    /// <summary>
    /// A group box for separator.
    /// </summary>
    private GroupBox groupBoxSeparator;

    /// <summary>
    /// The OK button.
    /// </summary>
    private Button btnOk;

    /// <summary>
    /// The cancel button.
    /// </summary>
    private Button btnCancel;

    /// <summary>
    /// The text box for annotation.
    /// </summary>
    private TextBox txtAnnotation;

    /// <summary>
    /// The label for the annotation text.
    /// </summary>
    private Label lblText;

    /// <summary>
    /// The label for the time.
    /// </summary>
    private Label lblTime;

    /// <summary>
    /// The read only tag name text box.
    /// </summary>
    private TextBox txtBoxTagName;

    /// <summary>
    /// A required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    /// <summary>
    /// The numeric up down control to hold millisecond time.
    /// </summary>
    private NumericUpDown nudMS;

    /// <summary>
    /// The label for millisecond.
    /// </summary>
    private Label lblMS;

    /// <summary>
    /// The annotation that is being edited.
    /// </summary>
    private aaTrendAnnotation m_annotation;
    #endregion
    #region Private method
    /// <summary>
    /// Handles the Click event of the btnOk control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void btnOk_Click(object sender, EventArgs e)
    {
      // A non-null error marks failure and holds either an exception message or the tag name that
      // could not be resolved.
      string error = null;
      string serverName = null;
      string tagName = null;

      // We need to show time in AM/PM format, but DateTime control does not allow mixing of
      // the two time separators (':' used for specifying hours:min:seconds, and '.' used for
      // specifying subsecod value) so we need to do this small hack to get around it.
      aaTag tag = null;
      Thread thread = Thread.CurrentThread;
      CultureInfo originalCultureInfo = thread.CurrentCulture;
      // Builds an en-US culture whose time separator is forced to ':'; it is swapped in for the
      // server calls below.
      CultureInfo cultureInfo = new CultureInfo("en-US");
      cultureInfo.DateTimeFormat.TimeSeparator = ":";

      // Need to overwrite current thread's culture to satisfy history database class so
      // give yourself permission to do so
      SecurityPermission sp = new SecurityPermission(SecurityPermissionFlag.ControlThread);
      sp.Assert();

      // The culture is replaced only when the separators differ; the finally block restores the
      // original culture on every path.
      if (originalCultureInfo.DateTimeFormat.TimeSeparator != cultureInfo.DateTimeFormat.TimeSeparator)
      {
        thread.CurrentCulture = cultureInfo;
      }

      try
      {
        // Splits the trimmed TagName identifier into a server part and a tag part.
        aaTrendItem.IdentifierToServerAndTag(TagName, out serverName, out tagName);

        tag = Trend.Servers.CreateTag(serverName, tagName, false);

        if (tag != null)
        {
          // An enabled combo box means add mode and creates a new annotation; otherwise the loaded
          // Annotation is edited in place.
          if (CanChangeTagName)
          {
            aaTrendAnnotation.AddToServer(
              tag,
              Time,
              rbPrivate.Checked,
              txtAnnotation.Text,
              ref error);
          }
          else
          {
            // Edit mode depends on the Annotation setter having run first, because that setter is
            // what disables the combo box.
            Trace.Assert(
              Annotation != null,
              "Annotation must be set!",
              "Invalid usage in aaTrendAnnotationForm.btnOK_Click");

            // The edited values are copied onto the existing annotation object before
            // UpdateOnServer sends them.
            Annotation.Text = txtAnnotation.Text;
            Annotation.IsPrivate = rbPrivate.Checked;
            Annotation.When = Time;

            Annotation.UpdateOnServer(ref error);
          }
        }
        else
        {
          // A null tag is reported by placing the tag name itself into the error message.
          error = TagName;
        }
      }
      catch (Exception ex)
      {
        error = ex.Message;
      }
      finally
      {
        if (error != null)
        {
          aaUtilities.ShowErrorMessage(
            this,
            s_localizer.Format("aaTrendAnnotationForm_FailedToAddAnnotation", error),
            null);
          // Overrides btnOk's DialogResult of OK so the dialog stays open and the user can correct
          // the input.
          DialogResult = DialogResult.None;
        }
        else
        {
          // Refreshes the chart so the added or changed annotation shows up.
          Trend.RefreshAnnotations();
          DialogResult = DialogResult.OK;
        }

        // Restores the culture and reverts the assert whether the operation succeeded, failed or
        // threw.
        thread.CurrentCulture = originalCultureInfo;
        SecurityPermission.RevertAssert();
      }
    }

    /// <summary>
    /// Handles the Load event of the aaTrendAnnotationForm control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void aaTrendAnnotationForm_Load(object sender, EventArgs e)
    {
      int x;
      int y;
      // When the helper returns 1, the form is moved to the coordinates it reported, instead of
      // using the resource-defined StartPosition.
      if (WindowsFunction.GetFormStartPosition(out x, out y) == 1)
      {
        // This is called again when form first loaded. So to work around the StartPosition
        // overwrite issue, set it back to "manual" when it is called for the 2nd time
        this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
        this.Location = new System.Drawing.Point(x, y);
      }
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Gets or sets the trend to which annotations are being added.
    /// </summary>
    /// <remarks>
    /// This must be set before showing the form.
    /// </remarks>
    /// <value>The trend.</value>
    public aaChartControl Trend
    {
      get
      {
        return m_trend;
      }

      set
      {
        // Stored first because the following lines read Trend. The picker then starts at the
        // current UTC time converted into the chart's time zone.
        m_trend = value;

        // Initial starting time is our best guess of where the user is trying to write an annotation
        dtDateTime.Value = Trend.Options.TimeZone.FromUtc(ElleLix.Common.Util.DateUtil.GetUTCCurrentTime());

        cboTags.DisplayMember = "Name";
        cboTags.ValueMember = "Tag";

        ITrendItemImpl[] allItems = Trend.ItemsForAnnotation;
        // Binds the annotatable items; each one is displayed by its Name.
        cboTags.DataSource = allItems;

        if (allItems.Length > 0)
        {
          // With at least one item, the first one is preselected. With none, the whole form is
          // disabled, because no tag can be annotated.
          TagName = allItems[0].Name;
        }
        else
        {
          Enabled = false;
        }
      }
    }

    /// <summary>
    /// Gets or sets the time of the annotation.
    /// </summary>
    /// <value>The time.</value>
    public DateTime Time
    {
      get
      {
        // Adds the whole milliseconds from nudMS to the picker value and converts the local result
        // back to UTC. Trend must be non-null here.
        return Trend.Options.TimeZone.ToUtc(dtDateTime.Value.AddMilliseconds((int)nudMS.Value));
      }

      set
      {
        if (Trend != null)
        {
          DateTime localTime = Trend.Options.TimeZone.FromUtc(value);

          // The last millisecond digit is snapped to 0, 3 or 7. Digits 2–4 become 3, 5–8 become 7,
          // and 0, 1 and 9 become 0. For example, 456 becomes 457, 452 becomes 453, and 459
          // becomes 450.
          int msRemainder = localTime.Millisecond % 10;

          if ((msRemainder > 1) && (msRemainder < 5))
          {
            msRemainder = 3;
          }
          else if ((msRemainder >= 5) && (msRemainder <= 8))
          {
            msRemainder = 7;
          }
          else
          {
            msRemainder = 0;
          }

          nudMS.Value = ((int)(localTime.Millisecond / 10)) * 10 + msRemainder;
          // Integer division by 10,000,000 ticks (one second) drops the sub-second part, so the
          // milliseconds live only in nudMS. For example, 12:00:05.457 is split into 12:00:05 and
          // 457.
          dtDateTime.Value = new DateTime((localTime.Ticks / 10000000L) * 10000000L);
        }
      }
    }

    /// <summary>
    /// Gets or sets the name of the tag.
    /// </summary>
    /// <value>The name of the tag.</value>
    public string TagName
    {
      get
      {
        if (CanChangeTagName)
        {
          // Reads whichever control is active for the current mode and trims surrounding
          // whitespace.
          return cboTags.Text.Trim();
        }
        else
        {
          return txtBoxTagName.Text.Trim();
        }
      }

      set
      {
        if (CanChangeTagName)
        {
          cboTags.Text = value.Trim();
        }
        else
        {
          txtBoxTagName.Text = value.Trim();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether [user can change tag name].
    /// </summary>
    /// <value><c>true</c> if [user can change tag name]; otherwise, <c>false</c>.</value>
    public bool CanChangeTagName
    {
      get
      {
        // There is no separate field for this; the combo box's Enabled state is the flag.
        return cboTags.Enabled;
      }

      set
      {
        cboTags.Enabled = value;

        // Sets the localized Add or Edit title and shows the matching tag control, the editable
        // combo box or the read-only text box.
        if (CanChangeTagName)
        {
          Text = s_localizer.GetString("aaTrendDataForm_AddAnnotation");
          txtBoxTagName.Visible = false;
          cboTags.Visible = true;
        }
        else
        {
          Text = s_localizer.GetString("aaTrendDataForm_EditAnnotation");
          txtBoxTagName.Visible = true;
          cboTags.Visible = false;
        }
      }
    }

    /// <summary>
    /// Gets or sets the annotation.
    /// </summary>
    /// <value>The annotation.</value>
    public aaTrendAnnotation Annotation
    {
      get
      {
        return m_annotation;
      }

      set
      {
        // Forces edit mode before the fields are loaded, so the TagName assignment below writes
        // into the read-only text box.
        CanChangeTagName = false;
        // The annotation is stored first because the following lines read it back through
        // Annotation. The radio pair is set so that only the button matching IsPrivate ends up
        // checked.
        m_annotation = value;

        // Private/Public radio buttons is "toggle"
        rbPublic.Checked = !(rbPrivate.Checked = Annotation.IsPrivate);
        txtAnnotation.Text = Annotation.Text;
        // Takes effect only if Trend was already set; otherwise the time fields keep their
        // previous values.
        Time = Annotation.When;
        TagName = Annotation.Name;
      }
    }
    #endregion
  }
}
