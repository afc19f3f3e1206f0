/*
 * A Windows Forms user control that edits a trend's limit settings. It holds a check box and a pen
 * editor for the limit line, and another pair for the limit excursion. InitializeComponent builds
 * these children from the control's resources. The Limit property reads the four control states
 * into an aaTrendLimit on get and writes one back onto them on set, so the controls themselves
 * hold all the state.
 */
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using ElleLix.AF.Diagnostics;
using System.Threading;
using ElleLix.HistClient.UI;

namespace ElleLix.HistClient.UI
{
	/// <summary>
    /// Editor for the limit line and limit excursion settings of a trend.
	/// </summary>
	internal partial class aaTrendLimitEditor : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Its Checked state becomes the limit line visibility in Limit.
		/// </summary>
		private System.Windows.Forms.CheckBox chkLimitVisible;
		private System.Windows.Forms.CheckBox chkLimitExcursionVisible;
		/// <summary>
		/// Pen for the excursion, paired with chkLimitExcursionVisible in Limit.
		/// </summary>
		private ElleLix.HistClient.UI.aaPenEditor excursionPen;
		private ElleLix.HistClient.UI.aaPenEditor limitPen;

        /// <summary>
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Setting the UI culture before InitializeComponent makes its resource lookups resolve
        /// against the thread's culture; the change stays on the calling thread afterwards.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, ControlThread=true)]
		internal aaTrendLimitEditor()
		{
			//
			// Forcing the cultureInfo to use the default os version. For localized os version a resource fileis not provided 
			//
			System.Threading.Thread.CurrentThread.CurrentUICulture= System.Threading.Thread.CurrentThread.CurrentCulture;
			//
			// Required for Windows Form Designer support
			//
			
			InitializeComponent();

			// Set the background transparent
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);    

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Child components are disposed only when disposing is true; base.Dispose runs in both
			// cases.
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(aaTrendLimitEditor));
            this.chkLimitVisible = new System.Windows.Forms.CheckBox();
            this.chkLimitExcursionVisible = new System.Windows.Forms.CheckBox();
            this.excursionPen = new aaPenEditor();
            this.limitPen = new aaPenEditor();
            this.SuspendLayout();
            // 
            // chkLimitVisible
            // 
            this.chkLimitVisible.AccessibleDescription = resources.GetString("chkLimitVisible.AccessibleDescription");
            this.chkLimitVisible.AccessibleName = resources.GetString("chkLimitVisible.AccessibleName");
            this.chkLimitVisible.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkLimitVisible.Anchor")));
            this.chkLimitVisible.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkLimitVisible.Appearance")));
            this.chkLimitVisible.BackColor = System.Drawing.Color.Transparent;
            this.chkLimitVisible.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkLimitVisible.BackgroundImage")));
            this.chkLimitVisible.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkLimitVisible.CheckAlign")));
            this.chkLimitVisible.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkLimitVisible.Dock")));
            this.chkLimitVisible.Enabled = ((bool)(resources.GetObject("chkLimitVisible.Enabled")));
            this.chkLimitVisible.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkLimitVisible.FlatStyle")));
            this.chkLimitVisible.Font = ((System.Drawing.Font)(resources.GetObject("chkLimitVisible.Font")));
            this.chkLimitVisible.Image = ((System.Drawing.Image)(resources.GetObject("chkLimitVisible.Image")));
            this.chkLimitVisible.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkLimitVisible.ImageAlign")));
            this.chkLimitVisible.ImageIndex = ((int)(resources.GetObject("chkLimitVisible.ImageIndex")));
            this.chkLimitVisible.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkLimitVisible.ImeMode")));
            this.chkLimitVisible.Location = ((System.Drawing.Point)(resources.GetObject("chkLimitVisible.Location")));
            this.chkLimitVisible.Name = "chkLimitVisible";
            this.chkLimitVisible.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkLimitVisible.RightToLeft")));
            this.chkLimitVisible.Size = ((System.Drawing.Size)(resources.GetObject("chkLimitVisible.Size")));
            this.chkLimitVisible.TabIndex = ((int)(resources.GetObject("chkLimitVisible.TabIndex")));
            this.chkLimitVisible.Text = resources.GetString("chkLimitVisible.Text");
            this.chkLimitVisible.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkLimitVisible.TextAlign")));
            this.chkLimitVisible.Visible = ((bool)(resources.GetObject("chkLimitVisible.Visible")));
            // 
            // chkLimitExcursionVisible
            // 
            this.chkLimitExcursionVisible.AccessibleDescription = resources.GetString("chkLimitExcursionVisible.AccessibleDescription");
            this.chkLimitExcursionVisible.AccessibleName = resources.GetString("chkLimitExcursionVisible.AccessibleName");
            this.chkLimitExcursionVisible.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("chkLimitExcursionVisible.Anchor")));
            this.chkLimitExcursionVisible.Appearance = ((System.Windows.Forms.Appearance)(resources.GetObject("chkLimitExcursionVisible.Appearance")));
            this.chkLimitExcursionVisible.BackColor = System.Drawing.Color.Transparent;
            this.chkLimitExcursionVisible.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("chkLimitExcursionVisible.BackgroundImage")));
            this.chkLimitExcursionVisible.CheckAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkLimitExcursionVisible.CheckAlign")));
            this.chkLimitExcursionVisible.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("chkLimitExcursionVisible.Dock")));
            this.chkLimitExcursionVisible.Enabled = ((bool)(resources.GetObject("chkLimitExcursionVisible.Enabled")));
            this.chkLimitExcursionVisible.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("chkLimitExcursionVisible.FlatStyle")));
            this.chkLimitExcursionVisible.Font = ((System.Drawing.Font)(resources.GetObject("chkLimitExcursionVisible.Font")));
            this.chkLimitExcursionVisible.Image = ((System.Drawing.Image)(resources.GetObject("chkLimitExcursionVisible.Image")));
            this.chkLimitExcursionVisible.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkLimitExcursionVisible.ImageAlign")));
            this.chkLimitExcursionVisible.ImageIndex = ((int)(resources.GetObject("chkLimitExcursionVisible.ImageIndex")));
            this.chkLimitExcursionVisible.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("chkLimitExcursionVisible.ImeMode")));
            this.chkLimitExcursionVisible.Location = ((System.Drawing.Point)(resources.GetObject("chkLimitExcursionVisible.Location")));
            this.chkLimitExcursionVisible.Name = "chkLimitExcursionVisible";
            this.chkLimitExcursionVisible.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("chkLimitExcursionVisible.RightToLeft")));
            this.chkLimitExcursionVisible.Size = ((System.Drawing.Size)(resources.GetObject("chkLimitExcursionVisible.Size")));
            this.chkLimitExcursionVisible.TabIndex = ((int)(resources.GetObject("chkLimitExcursionVisible.TabIndex")));
            this.chkLimitExcursionVisible.Text = resources.GetString("chkLimitExcursionVisible.Text");
            this.chkLimitExcursionVisible.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("chkLimitExcursionVisible.TextAlign")));
            this.chkLimitExcursionVisible.Visible = ((bool)(resources.GetObject("chkLimitExcursionVisible.Visible")));
            // 
            // excursionPen
            // 
            this.excursionPen.AccessibleDescription = resources.GetString("excursionPen.AccessibleDescription");
            this.excursionPen.AccessibleName = resources.GetString("excursionPen.AccessibleName");
            this.excursionPen.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("excursionPen.Anchor")));
            this.excursionPen.AutoScroll = ((bool)(resources.GetObject("excursionPen.AutoScroll")));
            this.excursionPen.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("excursionPen.AutoScrollMargin")));
            this.excursionPen.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("excursionPen.AutoScrollMinSize")));
            this.excursionPen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("excursionPen.BackgroundImage")));
            this.excursionPen.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("excursionPen.Dock")));
            this.excursionPen.Enabled = ((bool)(resources.GetObject("excursionPen.Enabled")));
            this.excursionPen.Font = ((System.Drawing.Font)(resources.GetObject("excursionPen.Font")));
            this.excursionPen.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("excursionPen.ImeMode")));
            this.excursionPen.Location = ((System.Drawing.Point)(resources.GetObject("excursionPen.Location")));
            this.excursionPen.Name = "excursionPen";
            this.excursionPen.PenColor = System.Drawing.SystemColors.Control;
            this.excursionPen.PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.excursionPen.PenWidth = 1;
            this.excursionPen.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("excursionPen.RightToLeft")));
            this.excursionPen.Size = ((System.Drawing.Size)(resources.GetObject("excursionPen.Size")));
            this.excursionPen.TabIndex = ((int)(resources.GetObject("excursionPen.TabIndex")));
            this.excursionPen.Visible = ((bool)(resources.GetObject("excursionPen.Visible")));
            // 
            // limitPen
            // 
            this.limitPen.AccessibleDescription = resources.GetString("limitPen.AccessibleDescription");
            this.limitPen.AccessibleName = resources.GetString("limitPen.AccessibleName");
            this.limitPen.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("limitPen.Anchor")));
            this.limitPen.AutoScroll = ((bool)(resources.GetObject("limitPen.AutoScroll")));
            this.limitPen.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("limitPen.AutoScrollMargin")));
            this.limitPen.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("limitPen.AutoScrollMinSize")));
            this.limitPen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("limitPen.BackgroundImage")));
            this.limitPen.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("limitPen.Dock")));
            this.limitPen.Enabled = ((bool)(resources.GetObject("limitPen.Enabled")));
            this.limitPen.Font = ((System.Drawing.Font)(resources.GetObject("limitPen.Font")));
            this.limitPen.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("limitPen.ImeMode")));
            this.limitPen.Location = ((System.Drawing.Point)(resources.GetObject("limitPen.Location")));
            this.limitPen.Name = "limitPen";
            this.limitPen.PenColor = System.Drawing.SystemColors.Control;
            this.limitPen.PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.limitPen.PenWidth = 1;
            this.limitPen.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("limitPen.RightToLeft")));
            this.limitPen.Size = ((System.Drawing.Size)(resources.GetObject("limitPen.Size")));
            this.limitPen.TabIndex = ((int)(resources.GetObject("limitPen.TabIndex")));
            this.limitPen.Visible = ((bool)(resources.GetObject("limitPen.Visible")));
            // 
            // aaTrendLimitEditor
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
            this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
            this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.Controls.Add(this.limitPen);
            this.Controls.Add(this.excursionPen);
            this.Controls.Add(this.chkLimitVisible);
            this.Controls.Add(this.chkLimitExcursionVisible);
            this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
            this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
            this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
            this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
            this.Name = "aaTrendLimitEditor";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.Size = ((System.Drawing.Size)(resources.GetObject("$this.Size")));
            this.ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// The aaTrendLimit structure.
        /// </summary>
        public aaTrendLimit Limit
        {
            get
            {
                // Each read builds a new aaTrendLimit from the current control states.
                return new aaTrendLimit( chkLimitVisible.Checked , 
                                         limitPen.PenProperties,
                                         chkLimitExcursionVisible.Checked,
                                         excursionPen.PenProperties );
            }
            set
            {
                // Each field of the assigned value goes to its matching control, the reverse of
                // the getter.
                chkLimitVisible.Checked = value.LimitLineVisible;
                limitPen.PenProperties = value.LimitLinePen;
                chkLimitExcursionVisible.Checked = value.LimitExcursionVisible;
                excursionPen.PenProperties = value.LimitExcursionPen;
            }
        }
	}

}
