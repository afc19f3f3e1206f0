namespace ElleLix.HistClient.UI {
    partial class aaPropertiesForm {
        void InitializeComponentPart4()
        {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(aaPropertiesForm));
			this.btnBrowseTrendPlotImage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnBrowseTrendPlotImage.Anchor")));
			this.btnBrowseTrendPlotImage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnBrowseTrendPlotImage.BackgroundImage")));
			this.btnBrowseTrendPlotImage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnBrowseTrendPlotImage.Dock")));
			this.btnBrowseTrendPlotImage.Enabled = ((bool)(resources.GetObject("btnBrowseTrendPlotImage.Enabled")));
			this.btnBrowseTrendPlotImage.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnBrowseTrendPlotImage.FlatStyle")));
			this.btnBrowseTrendPlotImage.Font = ((System.Drawing.Font)(resources.GetObject("btnBrowseTrendPlotImage.Font")));
			this.btnBrowseTrendPlotImage.Image = ((System.Drawing.Image)(resources.GetObject("btnBrowseTrendPlotImage.Image")));
			this.btnBrowseTrendPlotImage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnBrowseTrendPlotImage.ImageAlign")));
			this.btnBrowseTrendPlotImage.ImageIndex = ((int)(resources.GetObject("btnBrowseTrendPlotImage.ImageIndex")));
			this.btnBrowseTrendPlotImage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnBrowseTrendPlotImage.ImeMode")));
			this.btnBrowseTrendPlotImage.Location = ((System.Drawing.Point)(resources.GetObject("btnBrowseTrendPlotImage.Location")));
			this.btnBrowseTrendPlotImage.Name = "btnBrowseTrendPlotImage";
			this.btnBrowseTrendPlotImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnBrowseTrendPlotImage.RightToLeft")));
			this.btnBrowseTrendPlotImage.Size = ((System.Drawing.Size)(resources.GetObject("btnBrowseTrendPlotImage.Size")));
			this.btnBrowseTrendPlotImage.TabIndex = ((int)(resources.GetObject("btnBrowseTrendPlotImage.TabIndex")));
			this.btnBrowseTrendPlotImage.Text = resources.GetString("btnBrowseTrendPlotImage.Text");
			this.btnBrowseTrendPlotImage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnBrowseTrendPlotImage.TextAlign")));
			this.btnBrowseTrendPlotImage.Visible = ((bool)(resources.GetObject("btnBrowseTrendPlotImage.Visible")));
			this.btnBrowseTrendPlotImage.Click += new System.EventHandler(this.btnBrowseTrendPlotImage_Click);
			// 
			// lblTrendPlotImage
			// 
			this.lblTrendPlotImage.AccessibleDescription = resources.GetString("lblTrendPlotImage.AccessibleDescription");
			this.lblTrendPlotImage.AccessibleName = resources.GetString("lblTrendPlotImage.AccessibleName");
			this.lblTrendPlotImage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTrendPlotImage.Anchor")));
			this.lblTrendPlotImage.AutoSize = ((bool)(resources.GetObject("lblTrendPlotImage.AutoSize")));
			this.lblTrendPlotImage.BackColor = System.Drawing.Color.Transparent;
			this.lblTrendPlotImage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTrendPlotImage.Dock")));
			this.lblTrendPlotImage.Enabled = ((bool)(resources.GetObject("lblTrendPlotImage.Enabled")));
			this.lblTrendPlotImage.Font = ((System.Drawing.Font)(resources.GetObject("lblTrendPlotImage.Font")));
			this.lblTrendPlotImage.Image = ((System.Drawing.Image)(resources.GetObject("lblTrendPlotImage.Image")));
			this.lblTrendPlotImage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTrendPlotImage.ImageAlign")));
			this.lblTrendPlotImage.ImageIndex = ((int)(resources.GetObject("lblTrendPlotImage.ImageIndex")));
			this.lblTrendPlotImage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTrendPlotImage.ImeMode")));
			this.lblTrendPlotImage.Location = ((System.Drawing.Point)(resources.GetObject("lblTrendPlotImage.Location")));
			this.lblTrendPlotImage.Name = "lblTrendPlotImage";
			this.lblTrendPlotImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTrendPlotImage.RightToLeft")));
			this.lblTrendPlotImage.Size = ((System.Drawing.Size)(resources.GetObject("lblTrendPlotImage.Size")));
			this.lblTrendPlotImage.TabIndex = ((int)(resources.GetObject("lblTrendPlotImage.TabIndex")));
			this.lblTrendPlotImage.Text = resources.GetString("lblTrendPlotImage.Text");
			this.lblTrendPlotImage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTrendPlotImage.TextAlign")));
			this.lblTrendPlotImage.Visible = ((bool)(resources.GetObject("lblTrendPlotImage.Visible")));
			// 
			// groupBox9
			// 
			this.groupBox9.AccessibleDescription = resources.GetString("groupBox9.AccessibleDescription");
			this.groupBox9.AccessibleName = resources.GetString("groupBox9.AccessibleName");
			this.groupBox9.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBox9.Anchor")));
			this.groupBox9.BackColor = System.Drawing.Color.Transparent;
			this.groupBox9.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBox9.BackgroundImage")));
			this.groupBox9.Controls.Add(this.btnHighlightShadowColor);
			this.groupBox9.Controls.Add(this.lblHighlightShadowOffset);
			this.groupBox9.Controls.Add(this.lblHighlightShadowColor);
			this.groupBox9.Controls.Add(this.nudHighlightShadowOffset);
			this.groupBox9.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBox9.Dock")));
			this.groupBox9.Enabled = ((bool)(resources.GetObject("groupBox9.Enabled")));
			this.groupBox9.Font = ((System.Drawing.Font)(resources.GetObject("groupBox9.Font")));
			this.groupBox9.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBox9.ImeMode")));
			this.groupBox9.Location = ((System.Drawing.Point)(resources.GetObject("groupBox9.Location")));
			this.groupBox9.Name = "groupBox9";
			this.groupBox9.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBox9.RightToLeft")));
			this.groupBox9.Size = ((System.Drawing.Size)(resources.GetObject("groupBox9.Size")));
			this.groupBox9.TabIndex = ((int)(resources.GetObject("groupBox9.TabIndex")));
			this.groupBox9.TabStop = false;
			this.groupBox9.Text = resources.GetString("groupBox9.Text");
			this.groupBox9.Visible = ((bool)(resources.GetObject("groupBox9.Visible")));
			// 
			// btnHighlightShadowColor
			// 
			this.btnHighlightShadowColor.AccessibleDescription = resources.GetString("btnHighlightShadowColor.AccessibleDescription");
			this.btnHighlightShadowColor.AccessibleName = resources.GetString("btnHighlightShadowColor.AccessibleName");
			this.btnHighlightShadowColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnHighlightShadowColor.Anchor")));
			this.btnHighlightShadowColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnHighlightShadowColor.BackgroundImage")));
			this.btnHighlightShadowColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnHighlightShadowColor.Dock")));
			this.btnHighlightShadowColor.Enabled = ((bool)(resources.GetObject("btnHighlightShadowColor.Enabled")));
			this.btnHighlightShadowColor.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnHighlightShadowColor.FlatStyle")));
			this.btnHighlightShadowColor.Font = ((System.Drawing.Font)(resources.GetObject("btnHighlightShadowColor.Font")));
			this.btnHighlightShadowColor.Image = ((System.Drawing.Image)(resources.GetObject("btnHighlightShadowColor.Image")));
			this.btnHighlightShadowColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnHighlightShadowColor.ImageAlign")));
			this.btnHighlightShadowColor.ImageIndex = ((int)(resources.GetObject("btnHighlightShadowColor.ImageIndex")));
			this.btnHighlightShadowColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnHighlightShadowColor.ImeMode")));
			this.btnHighlightShadowColor.Location = ((System.Drawing.Point)(resources.GetObject("btnHighlightShadowColor.Location")));
			this.btnHighlightShadowColor.Name = "btnHighlightShadowColor";
			this.btnHighlightShadowColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnHighlightShadowColor.RightToLeft")));
			this.btnHighlightShadowColor.Size = ((System.Drawing.Size)(resources.GetObject("btnHighlightShadowColor.Size")));
			this.btnHighlightShadowColor.TabIndex = ((int)(resources.GetObject("btnHighlightShadowColor.TabIndex")));
			this.btnHighlightShadowColor.Text = resources.GetString("btnHighlightShadowColor.Text");
			this.btnHighlightShadowColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnHighlightShadowColor.TextAlign")));
			this.btnHighlightShadowColor.Visible = ((bool)(resources.GetObject("btnHighlightShadowColor.Visible")));
			this.btnHighlightShadowColor.BackColorChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// lblHighlightShadowOffset
			// 
			this.lblHighlightShadowOffset.AccessibleDescription = resources.GetString("lblHighlightShadowOffset.AccessibleDescription");
			this.lblHighlightShadowOffset.AccessibleName = resources.GetString("lblHighlightShadowOffset.AccessibleName");
			this.lblHighlightShadowOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblHighlightShadowOffset.Anchor")));
			this.lblHighlightShadowOffset.AutoSize = ((bool)(resources.GetObject("lblHighlightShadowOffset.AutoSize")));
			this.lblHighlightShadowOffset.BackColor = System.Drawing.Color.Transparent;
			this.lblHighlightShadowOffset.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblHighlightShadowOffset.Dock")));
			this.lblHighlightShadowOffset.Enabled = ((bool)(resources.GetObject("lblHighlightShadowOffset.Enabled")));
			this.lblHighlightShadowOffset.Font = ((System.Drawing.Font)(resources.GetObject("lblHighlightShadowOffset.Font")));
			this.lblHighlightShadowOffset.Image = ((System.Drawing.Image)(resources.GetObject("lblHighlightShadowOffset.Image")));
			this.lblHighlightShadowOffset.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHighlightShadowOffset.ImageAlign")));
			this.lblHighlightShadowOffset.ImageIndex = ((int)(resources.GetObject("lblHighlightShadowOffset.ImageIndex")));
			this.lblHighlightShadowOffset.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblHighlightShadowOffset.ImeMode")));
			this.lblHighlightShadowOffset.Location = ((System.Drawing.Point)(resources.GetObject("lblHighlightShadowOffset.Location")));
			this.lblHighlightShadowOffset.Name = "lblHighlightShadowOffset";
			this.lblHighlightShadowOffset.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblHighlightShadowOffset.RightToLeft")));
			this.lblHighlightShadowOffset.Size = ((System.Drawing.Size)(resources.GetObject("lblHighlightShadowOffset.Size")));
			this.lblHighlightShadowOffset.TabIndex = ((int)(resources.GetObject("lblHighlightShadowOffset.TabIndex")));
			this.lblHighlightShadowOffset.Text = resources.GetString("lblHighlightShadowOffset.Text");
			this.lblHighlightShadowOffset.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHighlightShadowOffset.TextAlign")));
			this.lblHighlightShadowOffset.Visible = ((bool)(resources.GetObject("lblHighlightShadowOffset.Visible")));
			// 
			// lblHighlightShadowColor
			// 
			this.lblHighlightShadowColor.AccessibleDescription = resources.GetString("lblHighlightShadowColor.AccessibleDescription");
			this.lblHighlightShadowColor.AccessibleName = resources.GetString("lblHighlightShadowColor.AccessibleName");
			this.lblHighlightShadowColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblHighlightShadowColor.Anchor")));
			this.lblHighlightShadowColor.AutoSize = ((bool)(resources.GetObject("lblHighlightShadowColor.AutoSize")));
			this.lblHighlightShadowColor.BackColor = System.Drawing.Color.Transparent;
			this.lblHighlightShadowColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblHighlightShadowColor.Dock")));
			this.lblHighlightShadowColor.Enabled = ((bool)(resources.GetObject("lblHighlightShadowColor.Enabled")));
			this.lblHighlightShadowColor.Font = ((System.Drawing.Font)(resources.GetObject("lblHighlightShadowColor.Font")));
			this.lblHighlightShadowColor.Image = ((System.Drawing.Image)(resources.GetObject("lblHighlightShadowColor.Image")));
			this.lblHighlightShadowColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHighlightShadowColor.ImageAlign")));
			this.lblHighlightShadowColor.ImageIndex = ((int)(resources.GetObject("lblHighlightShadowColor.ImageIndex")));
			this.lblHighlightShadowColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblHighlightShadowColor.ImeMode")));
			this.lblHighlightShadowColor.Location = ((System.Drawing.Point)(resources.GetObject("lblHighlightShadowColor.Location")));
			this.lblHighlightShadowColor.Name = "lblHighlightShadowColor";
			this.lblHighlightShadowColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblHighlightShadowColor.RightToLeft")));
			this.lblHighlightShadowColor.Size = ((System.Drawing.Size)(resources.GetObject("lblHighlightShadowColor.Size")));
			this.lblHighlightShadowColor.TabIndex = ((int)(resources.GetObject("lblHighlightShadowColor.TabIndex")));
			this.lblHighlightShadowColor.Text = resources.GetString("lblHighlightShadowColor.Text");
			this.lblHighlightShadowColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblHighlightShadowColor.TextAlign")));
			this.lblHighlightShadowColor.Visible = ((bool)(resources.GetObject("lblHighlightShadowColor.Visible")));
			// 
			// nudHighlightShadowOffset
			// 
			this.nudHighlightShadowOffset.AccessibleDescription = resources.GetString("nudHighlightShadowOffset.AccessibleDescription");
			this.nudHighlightShadowOffset.AccessibleName = resources.GetString("nudHighlightShadowOffset.AccessibleName");
			this.nudHighlightShadowOffset.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudHighlightShadowOffset.Anchor")));
			this.nudHighlightShadowOffset.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudHighlightShadowOffset.Dock")));
			this.nudHighlightShadowOffset.Enabled = ((bool)(resources.GetObject("nudHighlightShadowOffset.Enabled")));
			this.nudHighlightShadowOffset.Font = ((System.Drawing.Font)(resources.GetObject("nudHighlightShadowOffset.Font")));
			this.nudHighlightShadowOffset.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudHighlightShadowOffset.ImeMode")));
			this.nudHighlightShadowOffset.Location = ((System.Drawing.Point)(resources.GetObject("nudHighlightShadowOffset.Location")));
			this.nudHighlightShadowOffset.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
			this.nudHighlightShadowOffset.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudHighlightShadowOffset.Name = "nudHighlightShadowOffset";
			this.nudHighlightShadowOffset.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudHighlightShadowOffset.RightToLeft")));
			this.nudHighlightShadowOffset.Size = ((System.Drawing.Size)(resources.GetObject("nudHighlightShadowOffset.Size")));
			this.nudHighlightShadowOffset.TabIndex = ((int)(resources.GetObject("nudHighlightShadowOffset.TabIndex")));
			this.nudHighlightShadowOffset.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudHighlightShadowOffset.TextAlign")));
			this.nudHighlightShadowOffset.ThousandsSeparator = ((bool)(resources.GetObject("nudHighlightShadowOffset.ThousandsSeparator")));
			this.nudHighlightShadowOffset.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudHighlightShadowOffset.UpDownAlign")));
			this.nudHighlightShadowOffset.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudHighlightShadowOffset.Visible = ((bool)(resources.GetObject("nudHighlightShadowOffset.Visible")));
			this.nudHighlightShadowOffset.ValueChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// btnLabelColor
			// 
			this.btnLabelColor.AccessibleDescription = resources.GetString("btnLabelColor.AccessibleDescription");
			this.btnLabelColor.AccessibleName = resources.GetString("btnLabelColor.AccessibleName");
			this.btnLabelColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnLabelColor.Anchor")));
			this.btnLabelColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnLabelColor.BackgroundImage")));
			this.btnLabelColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnLabelColor.Dock")));
			this.btnLabelColor.Enabled = ((bool)(resources.GetObject("btnLabelColor.Enabled")));
			this.btnLabelColor.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnLabelColor.FlatStyle")));
			this.btnLabelColor.Font = ((System.Drawing.Font)(resources.GetObject("btnLabelColor.Font")));
			this.btnLabelColor.Image = ((System.Drawing.Image)(resources.GetObject("btnLabelColor.Image")));
			this.btnLabelColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnLabelColor.ImageAlign")));
			this.btnLabelColor.ImageIndex = ((int)(resources.GetObject("btnLabelColor.ImageIndex")));
			this.btnLabelColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnLabelColor.ImeMode")));
			this.btnLabelColor.Location = ((System.Drawing.Point)(resources.GetObject("btnLabelColor.Location")));
			this.btnLabelColor.Name = "btnLabelColor";
			this.btnLabelColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnLabelColor.RightToLeft")));
			this.btnLabelColor.Size = ((System.Drawing.Size)(resources.GetObject("btnLabelColor.Size")));
			this.btnLabelColor.TabIndex = ((int)(resources.GetObject("btnLabelColor.TabIndex")));
			this.btnLabelColor.Text = resources.GetString("btnLabelColor.Text");
			this.btnLabelColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnLabelColor.TextAlign")));
			this.btnLabelColor.Visible = ((bool)(resources.GetObject("btnLabelColor.Visible")));
			this.btnLabelColor.BackColorChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// lblTextColor
			// 
			this.lblTextColor.AccessibleDescription = resources.GetString("lblTextColor.AccessibleDescription");
			this.lblTextColor.AccessibleName = resources.GetString("lblTextColor.AccessibleName");
			this.lblTextColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTextColor.Anchor")));
			this.lblTextColor.AutoSize = ((bool)(resources.GetObject("lblTextColor.AutoSize")));
			this.lblTextColor.BackColor = System.Drawing.Color.Transparent;
			this.lblTextColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTextColor.Dock")));
			this.lblTextColor.Enabled = ((bool)(resources.GetObject("lblTextColor.Enabled")));
			this.lblTextColor.Font = ((System.Drawing.Font)(resources.GetObject("lblTextColor.Font")));
			this.lblTextColor.Image = ((System.Drawing.Image)(resources.GetObject("lblTextColor.Image")));
			this.lblTextColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTextColor.ImageAlign")));
			this.lblTextColor.ImageIndex = ((int)(resources.GetObject("lblTextColor.ImageIndex")));
			this.lblTextColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTextColor.ImeMode")));
			this.lblTextColor.Location = ((System.Drawing.Point)(resources.GetObject("lblTextColor.Location")));
			this.lblTextColor.Name = "lblTextColor";
			this.lblTextColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTextColor.RightToLeft")));
			this.lblTextColor.Size = ((System.Drawing.Size)(resources.GetObject("lblTextColor.Size")));
			this.lblTextColor.TabIndex = ((int)(resources.GetObject("lblTextColor.TabIndex")));
			this.lblTextColor.Text = resources.GetString("lblTextColor.Text");
			this.lblTextColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTextColor.TextAlign")));
			this.lblTextColor.Visible = ((bool)(resources.GetObject("lblTextColor.Visible")));
			// 
			// grpGrid
			// 
			this.grpGrid.AccessibleDescription = resources.GetString("grpGrid.AccessibleDescription");
			this.grpGrid.AccessibleName = resources.GetString("grpGrid.AccessibleName");
			this.grpGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpGrid.Anchor")));
			this.grpGrid.BackColor = System.Drawing.Color.Transparent;
			this.grpGrid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpGrid.BackgroundImage")));
			this.grpGrid.Controls.Add(this.gridPen);
			this.grpGrid.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpGrid.Dock")));
			this.grpGrid.Enabled = ((bool)(resources.GetObject("grpGrid.Enabled")));
			this.grpGrid.Font = ((System.Drawing.Font)(resources.GetObject("grpGrid.Font")));
			this.grpGrid.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpGrid.ImeMode")));
			this.grpGrid.Location = ((System.Drawing.Point)(resources.GetObject("grpGrid.Location")));
			this.grpGrid.Name = "grpGrid";
			this.grpGrid.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpGrid.RightToLeft")));
			this.grpGrid.Size = ((System.Drawing.Size)(resources.GetObject("grpGrid.Size")));
			this.grpGrid.TabIndex = ((int)(resources.GetObject("grpGrid.TabIndex")));
			this.grpGrid.TabStop = false;
			this.grpGrid.Text = resources.GetString("grpGrid.Text");
			this.grpGrid.Visible = ((bool)(resources.GetObject("grpGrid.Visible")));
			// 
			// grpBorder
			// 
			this.grpBorder.AccessibleDescription = resources.GetString("grpBorder.AccessibleDescription");
			this.grpBorder.AccessibleName = resources.GetString("grpBorder.AccessibleName");
			this.grpBorder.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpBorder.Anchor")));
			this.grpBorder.BackColor = System.Drawing.Color.Transparent;
			this.grpBorder.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpBorder.BackgroundImage")));
			this.grpBorder.Controls.Add(this.borderPen);
			this.grpBorder.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpBorder.Dock")));
			this.grpBorder.Enabled = ((bool)(resources.GetObject("grpBorder.Enabled")));
			this.grpBorder.Font = ((System.Drawing.Font)(resources.GetObject("grpBorder.Font")));
			this.grpBorder.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpBorder.ImeMode")));
			this.grpBorder.Location = ((System.Drawing.Point)(resources.GetObject("grpBorder.Location")));
			this.grpBorder.Name = "grpBorder";
			this.grpBorder.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpBorder.RightToLeft")));
			this.grpBorder.Size = ((System.Drawing.Size)(resources.GetObject("grpBorder.Size")));
			this.grpBorder.TabIndex = ((int)(resources.GetObject("grpBorder.TabIndex")));
			this.grpBorder.TabStop = false;
			this.grpBorder.Text = resources.GetString("grpBorder.Text");
			this.grpBorder.Visible = ((bool)(resources.GetObject("grpBorder.Visible")));
			// 
			// grpBackground
			// 
			this.grpBackground.AccessibleDescription = resources.GetString("grpBackground.AccessibleDescription");
			this.grpBackground.AccessibleName = resources.GetString("grpBackground.AccessibleName");
			this.grpBackground.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpBackground.Anchor")));
			this.grpBackground.BackColor = System.Drawing.Color.Transparent;
			this.grpBackground.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpBackground.BackgroundImage")));
			this.grpBackground.Controls.Add(this.btnTrendBackGradientEndColor);
			this.grpBackground.Controls.Add(this.btnTrendBackColor);
			this.grpBackground.Controls.Add(this.lblGradientType);
			this.grpBackground.Controls.Add(this.lstTrendBackGradient);
			this.grpBackground.Controls.Add(this.lblGradientEndColor);
			this.grpBackground.Controls.Add(this.lblBackgroundColor);
			this.grpBackground.Controls.Add(this.txtTrendBackImage);
			this.grpBackground.Controls.Add(this.btnBrowseImage);
			this.grpBackground.Controls.Add(this.lblBackgroundImage);
			this.grpBackground.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpBackground.Dock")));
			this.grpBackground.Enabled = ((bool)(resources.GetObject("grpBackground.Enabled")));
			this.grpBackground.Font = ((System.Drawing.Font)(resources.GetObject("grpBackground.Font")));
			this.grpBackground.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpBackground.ImeMode")));
			this.grpBackground.Location = ((System.Drawing.Point)(resources.GetObject("grpBackground.Location")));
			this.grpBackground.Name = "grpBackground";
			this.grpBackground.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpBackground.RightToLeft")));
			this.grpBackground.Size = ((System.Drawing.Size)(resources.GetObject("grpBackground.Size")));
			this.grpBackground.TabIndex = ((int)(resources.GetObject("grpBackground.TabIndex")));
			this.grpBackground.TabStop = false;
			this.grpBackground.Text = resources.GetString("grpBackground.Text");
			this.grpBackground.Visible = ((bool)(resources.GetObject("grpBackground.Visible")));
			// 
			// btnTrendBackGradientEndColor
			// 
			this.btnTrendBackGradientEndColor.AccessibleDescription = resources.GetString("btnTrendBackGradientEndColor.AccessibleDescription");
			this.btnTrendBackGradientEndColor.AccessibleName = resources.GetString("btnTrendBackGradientEndColor.AccessibleName");
			this.btnTrendBackGradientEndColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnTrendBackGradientEndColor.Anchor")));
			this.btnTrendBackGradientEndColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnTrendBackGradientEndColor.BackgroundImage")));
			this.btnTrendBackGradientEndColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnTrendBackGradientEndColor.Dock")));
			this.btnTrendBackGradientEndColor.Enabled = ((bool)(resources.GetObject("btnTrendBackGradientEndColor.Enabled")));
			this.btnTrendBackGradientEndColor.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnTrendBackGradientEndColor.FlatStyle")));
			this.btnTrendBackGradientEndColor.Font = ((System.Drawing.Font)(resources.GetObject("btnTrendBackGradientEndColor.Font")));
			this.btnTrendBackGradientEndColor.Image = ((System.Drawing.Image)(resources.GetObject("btnTrendBackGradientEndColor.Image")));
			this.btnTrendBackGradientEndColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnTrendBackGradientEndColor.ImageAlign")));
			this.btnTrendBackGradientEndColor.ImageIndex = ((int)(resources.GetObject("btnTrendBackGradientEndColor.ImageIndex")));
			this.btnTrendBackGradientEndColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnTrendBackGradientEndColor.ImeMode")));
			this.btnTrendBackGradientEndColor.Location = ((System.Drawing.Point)(resources.GetObject("btnTrendBackGradientEndColor.Location")));
			this.btnTrendBackGradientEndColor.Name = "btnTrendBackGradientEndColor";
			this.btnTrendBackGradientEndColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnTrendBackGradientEndColor.RightToLeft")));
			this.btnTrendBackGradientEndColor.Size = ((System.Drawing.Size)(resources.GetObject("btnTrendBackGradientEndColor.Size")));
			this.btnTrendBackGradientEndColor.TabIndex = ((int)(resources.GetObject("btnTrendBackGradientEndColor.TabIndex")));
			this.btnTrendBackGradientEndColor.Text = resources.GetString("btnTrendBackGradientEndColor.Text");
			this.btnTrendBackGradientEndColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnTrendBackGradientEndColor.TextAlign")));
			this.btnTrendBackGradientEndColor.Visible = ((bool)(resources.GetObject("btnTrendBackGradientEndColor.Visible")));
			this.btnTrendBackGradientEndColor.BackColorChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// btnTrendBackColor
			// 
			this.btnTrendBackColor.AccessibleDescription = resources.GetString("btnTrendBackColor.AccessibleDescription");
			this.btnTrendBackColor.AccessibleName = resources.GetString("btnTrendBackColor.AccessibleName");
			this.btnTrendBackColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnTrendBackColor.Anchor")));
			this.btnTrendBackColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnTrendBackColor.BackgroundImage")));
			this.btnTrendBackColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnTrendBackColor.Dock")));
			this.btnTrendBackColor.Enabled = ((bool)(resources.GetObject("btnTrendBackColor.Enabled")));
			this.btnTrendBackColor.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnTrendBackColor.FlatStyle")));
			this.btnTrendBackColor.Font = ((System.Drawing.Font)(resources.GetObject("btnTrendBackColor.Font")));
			this.btnTrendBackColor.Image = ((System.Drawing.Image)(resources.GetObject("btnTrendBackColor.Image")));
			this.btnTrendBackColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnTrendBackColor.ImageAlign")));
			this.btnTrendBackColor.ImageIndex = ((int)(resources.GetObject("btnTrendBackColor.ImageIndex")));
			this.btnTrendBackColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnTrendBackColor.ImeMode")));
			this.btnTrendBackColor.Location = ((System.Drawing.Point)(resources.GetObject("btnTrendBackColor.Location")));
			this.btnTrendBackColor.Name = "btnTrendBackColor";
			this.btnTrendBackColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnTrendBackColor.RightToLeft")));
			this.btnTrendBackColor.Size = ((System.Drawing.Size)(resources.GetObject("btnTrendBackColor.Size")));
			this.btnTrendBackColor.TabIndex = ((int)(resources.GetObject("btnTrendBackColor.TabIndex")));
			this.btnTrendBackColor.Text = resources.GetString("btnTrendBackColor.Text");
			this.btnTrendBackColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnTrendBackColor.TextAlign")));
			this.btnTrendBackColor.Visible = ((bool)(resources.GetObject("btnTrendBackColor.Visible")));
			this.btnTrendBackColor.BackColorChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// lblGradientType
			// 
			this.lblGradientType.AccessibleDescription = resources.GetString("lblGradientType.AccessibleDescription");
			this.lblGradientType.AccessibleName = resources.GetString("lblGradientType.AccessibleName");
			this.lblGradientType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblGradientType.Anchor")));
			this.lblGradientType.AutoSize = ((bool)(resources.GetObject("lblGradientType.AutoSize")));
			this.lblGradientType.BackColor = System.Drawing.Color.Transparent;
			this.lblGradientType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblGradientType.Dock")));
			this.lblGradientType.Enabled = ((bool)(resources.GetObject("lblGradientType.Enabled")));
			this.lblGradientType.Font = ((System.Drawing.Font)(resources.GetObject("lblGradientType.Font")));
			this.lblGradientType.Image = ((System.Drawing.Image)(resources.GetObject("lblGradientType.Image")));
			this.lblGradientType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGradientType.ImageAlign")));
			this.lblGradientType.ImageIndex = ((int)(resources.GetObject("lblGradientType.ImageIndex")));
			this.lblGradientType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblGradientType.ImeMode")));
			this.lblGradientType.Location = ((System.Drawing.Point)(resources.GetObject("lblGradientType.Location")));
			this.lblGradientType.Name = "lblGradientType";
			this.lblGradientType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblGradientType.RightToLeft")));
			this.lblGradientType.Size = ((System.Drawing.Size)(resources.GetObject("lblGradientType.Size")));
			this.lblGradientType.TabIndex = ((int)(resources.GetObject("lblGradientType.TabIndex")));
			this.lblGradientType.Text = resources.GetString("lblGradientType.Text");
			this.lblGradientType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGradientType.TextAlign")));
			this.lblGradientType.Visible = ((bool)(resources.GetObject("lblGradientType.Visible")));
			// 
			// lstTrendBackGradient
			// 
			this.lstTrendBackGradient.AccessibleDescription = resources.GetString("lstTrendBackGradient.AccessibleDescription");
			this.lstTrendBackGradient.AccessibleName = resources.GetString("lstTrendBackGradient.AccessibleName");
			this.lstTrendBackGradient.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lstTrendBackGradient.Anchor")));
			this.lstTrendBackGradient.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lstTrendBackGradient.BackgroundImage")));
			this.lstTrendBackGradient.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lstTrendBackGradient.Dock")));
			this.lstTrendBackGradient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lstTrendBackGradient.Enabled = ((bool)(resources.GetObject("lstTrendBackGradient.Enabled")));
			this.lstTrendBackGradient.Font = ((System.Drawing.Font)(resources.GetObject("lstTrendBackGradient.Font")));
			this.lstTrendBackGradient.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lstTrendBackGradient.ImeMode")));
			this.lstTrendBackGradient.IntegralHeight = ((bool)(resources.GetObject("lstTrendBackGradient.IntegralHeight")));
			this.lstTrendBackGradient.ItemHeight = ((int)(resources.GetObject("lstTrendBackGradient.ItemHeight")));
			this.lstTrendBackGradient.Location = ((System.Drawing.Point)(resources.GetObject("lstTrendBackGradient.Location")));
			this.lstTrendBackGradient.MaxDropDownItems = ((int)(resources.GetObject("lstTrendBackGradient.MaxDropDownItems")));
			this.lstTrendBackGradient.MaxLength = ((int)(resources.GetObject("lstTrendBackGradient.MaxLength")));
			this.lstTrendBackGradient.Name = "lstTrendBackGradient";
			this.lstTrendBackGradient.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lstTrendBackGradient.RightToLeft")));
			this.lstTrendBackGradient.Size = ((System.Drawing.Size)(resources.GetObject("lstTrendBackGradient.Size")));
			this.lstTrendBackGradient.TabIndex = ((int)(resources.GetObject("lstTrendBackGradient.TabIndex")));
			this.lstTrendBackGradient.Text = resources.GetString("lstTrendBackGradient.Text");
			this.lstTrendBackGradient.Visible = ((bool)(resources.GetObject("lstTrendBackGradient.Visible")));
			this.lstTrendBackGradient.SelectedIndexChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// lblGradientEndColor
			// 
			this.lblGradientEndColor.AccessibleDescription = resources.GetString("lblGradientEndColor.AccessibleDescription");
			this.lblGradientEndColor.AccessibleName = resources.GetString("lblGradientEndColor.AccessibleName");
			this.lblGradientEndColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblGradientEndColor.Anchor")));
			this.lblGradientEndColor.AutoSize = ((bool)(resources.GetObject("lblGradientEndColor.AutoSize")));
			this.lblGradientEndColor.BackColor = System.Drawing.Color.Transparent;
			this.lblGradientEndColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblGradientEndColor.Dock")));
			this.lblGradientEndColor.Enabled = ((bool)(resources.GetObject("lblGradientEndColor.Enabled")));
			this.lblGradientEndColor.Font = ((System.Drawing.Font)(resources.GetObject("lblGradientEndColor.Font")));
			this.lblGradientEndColor.Image = ((System.Drawing.Image)(resources.GetObject("lblGradientEndColor.Image")));
			this.lblGradientEndColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGradientEndColor.ImageAlign")));
			this.lblGradientEndColor.ImageIndex = ((int)(resources.GetObject("lblGradientEndColor.ImageIndex")));
			this.lblGradientEndColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblGradientEndColor.ImeMode")));
			this.lblGradientEndColor.Location = ((System.Drawing.Point)(resources.GetObject("lblGradientEndColor.Location")));
			this.lblGradientEndColor.Name = "lblGradientEndColor";
			this.lblGradientEndColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblGradientEndColor.RightToLeft")));
			this.lblGradientEndColor.Size = ((System.Drawing.Size)(resources.GetObject("lblGradientEndColor.Size")));
			this.lblGradientEndColor.TabIndex = ((int)(resources.GetObject("lblGradientEndColor.TabIndex")));
			this.lblGradientEndColor.Text = resources.GetString("lblGradientEndColor.Text");
			this.lblGradientEndColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblGradientEndColor.TextAlign")));
			this.lblGradientEndColor.Visible = ((bool)(resources.GetObject("lblGradientEndColor.Visible")));
			// 
			// lblBackgroundColor
			// 
			this.lblBackgroundColor.AccessibleDescription = resources.GetString("lblBackgroundColor.AccessibleDescription");
			this.lblBackgroundColor.AccessibleName = resources.GetString("lblBackgroundColor.AccessibleName");
			this.lblBackgroundColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblBackgroundColor.Anchor")));
			this.lblBackgroundColor.AutoSize = ((bool)(resources.GetObject("lblBackgroundColor.AutoSize")));
			this.lblBackgroundColor.BackColor = System.Drawing.Color.Transparent;
			this.lblBackgroundColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblBackgroundColor.Dock")));
			this.lblBackgroundColor.Enabled = ((bool)(resources.GetObject("lblBackgroundColor.Enabled")));
			this.lblBackgroundColor.Font = ((System.Drawing.Font)(resources.GetObject("lblBackgroundColor.Font")));
			this.lblBackgroundColor.Image = ((System.Drawing.Image)(resources.GetObject("lblBackgroundColor.Image")));
			this.lblBackgroundColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBackgroundColor.ImageAlign")));
			this.lblBackgroundColor.ImageIndex = ((int)(resources.GetObject("lblBackgroundColor.ImageIndex")));
			this.lblBackgroundColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblBackgroundColor.ImeMode")));
			this.lblBackgroundColor.Location = ((System.Drawing.Point)(resources.GetObject("lblBackgroundColor.Location")));
			this.lblBackgroundColor.Name = "lblBackgroundColor";
			this.lblBackgroundColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblBackgroundColor.RightToLeft")));
			this.lblBackgroundColor.Size = ((System.Drawing.Size)(resources.GetObject("lblBackgroundColor.Size")));
			this.lblBackgroundColor.TabIndex = ((int)(resources.GetObject("lblBackgroundColor.TabIndex")));
			this.lblBackgroundColor.Text = resources.GetString("lblBackgroundColor.Text");
			this.lblBackgroundColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBackgroundColor.TextAlign")));
			this.lblBackgroundColor.Visible = ((bool)(resources.GetObject("lblBackgroundColor.Visible")));
			// 
			// txtTrendBackImage
			// 
			this.txtTrendBackImage.AccessibleDescription = resources.GetString("txtTrendBackImage.AccessibleDescription");
			this.txtTrendBackImage.AccessibleName = resources.GetString("txtTrendBackImage.AccessibleName");
			this.txtTrendBackImage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtTrendBackImage.Anchor")));
			this.txtTrendBackImage.AutoSize = ((bool)(resources.GetObject("txtTrendBackImage.AutoSize")));
			this.txtTrendBackImage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtTrendBackImage.BackgroundImage")));
			this.txtTrendBackImage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtTrendBackImage.Dock")));
			this.txtTrendBackImage.Enabled = ((bool)(resources.GetObject("txtTrendBackImage.Enabled")));
			this.txtTrendBackImage.Font = ((System.Drawing.Font)(resources.GetObject("txtTrendBackImage.Font")));
			this.txtTrendBackImage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtTrendBackImage.ImeMode")));
			this.txtTrendBackImage.Location = ((System.Drawing.Point)(resources.GetObject("txtTrendBackImage.Location")));
			this.txtTrendBackImage.MaxLength = ((int)(resources.GetObject("txtTrendBackImage.MaxLength")));
			this.txtTrendBackImage.Multiline = ((bool)(resources.GetObject("txtTrendBackImage.Multiline")));
			this.txtTrendBackImage.Name = "txtTrendBackImage";
			this.txtTrendBackImage.PasswordChar = ((char)(resources.GetObject("txtTrendBackImage.PasswordChar")));
			this.txtTrendBackImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtTrendBackImage.RightToLeft")));
			this.txtTrendBackImage.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtTrendBackImage.ScrollBars")));
			this.txtTrendBackImage.Size = ((System.Drawing.Size)(resources.GetObject("txtTrendBackImage.Size")));
			this.txtTrendBackImage.TabIndex = ((int)(resources.GetObject("txtTrendBackImage.TabIndex")));
			this.txtTrendBackImage.Text = resources.GetString("txtTrendBackImage.Text");
			this.txtTrendBackImage.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtTrendBackImage.TextAlign")));
			this.txtTrendBackImage.Visible = ((bool)(resources.GetObject("txtTrendBackImage.Visible")));
			this.txtTrendBackImage.WordWrap = ((bool)(resources.GetObject("txtTrendBackImage.WordWrap")));
			this.txtTrendBackImage.TextChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// btnBrowseImage
			// 
			this.btnBrowseImage.AccessibleDescription = resources.GetString("btnBrowseImage.AccessibleDescription");
			this.btnBrowseImage.AccessibleName = resources.GetString("btnBrowseImage.AccessibleName");
			this.btnBrowseImage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnBrowseImage.Anchor")));
			this.btnBrowseImage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnBrowseImage.BackgroundImage")));
			this.btnBrowseImage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnBrowseImage.Dock")));
			this.btnBrowseImage.Enabled = ((bool)(resources.GetObject("btnBrowseImage.Enabled")));
			this.btnBrowseImage.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnBrowseImage.FlatStyle")));
			this.btnBrowseImage.Font = ((System.Drawing.Font)(resources.GetObject("btnBrowseImage.Font")));
			this.btnBrowseImage.Image = ((System.Drawing.Image)(resources.GetObject("btnBrowseImage.Image")));
			this.btnBrowseImage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnBrowseImage.ImageAlign")));
			this.btnBrowseImage.ImageIndex = ((int)(resources.GetObject("btnBrowseImage.ImageIndex")));
			this.btnBrowseImage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnBrowseImage.ImeMode")));
			this.btnBrowseImage.Location = ((System.Drawing.Point)(resources.GetObject("btnBrowseImage.Location")));
			this.btnBrowseImage.Name = "btnBrowseImage";
			this.btnBrowseImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnBrowseImage.RightToLeft")));
			this.btnBrowseImage.Size = ((System.Drawing.Size)(resources.GetObject("btnBrowseImage.Size")));
			this.btnBrowseImage.TabIndex = ((int)(resources.GetObject("btnBrowseImage.TabIndex")));
			this.btnBrowseImage.Text = resources.GetString("btnBrowseImage.Text");
			this.btnBrowseImage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnBrowseImage.TextAlign")));
			this.btnBrowseImage.Visible = ((bool)(resources.GetObject("btnBrowseImage.Visible")));
			this.btnBrowseImage.Click += new System.EventHandler(this.btnBrowseImage_Click);
			// 
			// btnFont
			// 
			this.btnFont.AccessibleDescription = resources.GetString("btnFont.AccessibleDescription");
			this.btnFont.AccessibleName = resources.GetString("btnFont.AccessibleName");
			this.btnFont.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnFont.Anchor")));
			this.btnFont.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnFont.BackgroundImage")));
			this.btnFont.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnFont.Dock")));
			this.btnFont.Enabled = ((bool)(resources.GetObject("btnFont.Enabled")));
			this.btnFont.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnFont.FlatStyle")));
			this.btnFont.Font = ((System.Drawing.Font)(resources.GetObject("btnFont.Font")));
			this.btnFont.Image = ((System.Drawing.Image)(resources.GetObject("btnFont.Image")));
			this.btnFont.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnFont.ImageAlign")));
			this.btnFont.ImageIndex = ((int)(resources.GetObject("btnFont.ImageIndex")));
			this.btnFont.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnFont.ImeMode")));
			this.btnFont.Location = ((System.Drawing.Point)(resources.GetObject("btnFont.Location")));
			this.btnFont.Name = "btnFont";
			this.btnFont.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnFont.RightToLeft")));
			this.btnFont.Size = ((System.Drawing.Size)(resources.GetObject("btnFont.Size")));
			this.btnFont.TabIndex = ((int)(resources.GetObject("btnFont.TabIndex")));
			this.btnFont.Text = resources.GetString("btnFont.Text");
			this.btnFont.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnFont.TextAlign")));
			this.btnFont.Visible = ((bool)(resources.GetObject("btnFont.Visible")));
			this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
			// 
			// lblBackgroundImage
			// 
			this.lblBackgroundImage.AccessibleDescription = resources.GetString("lblBackgroundImage.AccessibleDescription");
			this.lblBackgroundImage.AccessibleName = resources.GetString("lblBackgroundImage.AccessibleName");
			this.lblBackgroundImage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblBackgroundImage.Anchor")));
			this.lblBackgroundImage.AutoSize = ((bool)(resources.GetObject("lblBackgroundImage.AutoSize")));
			this.lblBackgroundImage.BackColor = System.Drawing.Color.Transparent;
			this.lblBackgroundImage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblBackgroundImage.Dock")));
			this.lblBackgroundImage.Enabled = ((bool)(resources.GetObject("lblBackgroundImage.Enabled")));
			this.lblBackgroundImage.Font = ((System.Drawing.Font)(resources.GetObject("lblBackgroundImage.Font")));
			this.lblBackgroundImage.Image = ((System.Drawing.Image)(resources.GetObject("lblBackgroundImage.Image")));
			this.lblBackgroundImage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBackgroundImage.ImageAlign")));
			this.lblBackgroundImage.ImageIndex = ((int)(resources.GetObject("lblBackgroundImage.ImageIndex")));
			this.lblBackgroundImage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblBackgroundImage.ImeMode")));
			this.lblBackgroundImage.Location = ((System.Drawing.Point)(resources.GetObject("lblBackgroundImage.Location")));
			this.lblBackgroundImage.Name = "lblBackgroundImage";
			this.lblBackgroundImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblBackgroundImage.RightToLeft")));
			this.lblBackgroundImage.Size = ((System.Drawing.Size)(resources.GetObject("lblBackgroundImage.Size")));
			this.lblBackgroundImage.TabIndex = ((int)(resources.GetObject("lblBackgroundImage.TabIndex")));
			this.lblBackgroundImage.Text = resources.GetString("lblBackgroundImage.Text");
			this.lblBackgroundImage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblBackgroundImage.TextAlign")));
			this.lblBackgroundImage.Visible = ((bool)(resources.GetObject("lblBackgroundImage.Visible")));
			// 
			// gridPen
			// 
			this.gridPen.AccessibleDescription = resources.GetString("gridPen.AccessibleDescription");
			this.gridPen.AccessibleName = resources.GetString("gridPen.AccessibleName");
			this.gridPen.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gridPen.Anchor")));
			this.gridPen.AutoScroll = ((bool)(resources.GetObject("gridPen.AutoScroll")));
			this.gridPen.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("gridPen.AutoScrollMargin")));
			this.gridPen.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("gridPen.AutoScrollMinSize")));
			this.gridPen.BackColor = System.Drawing.Color.Transparent;
			this.gridPen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gridPen.BackgroundImage")));
			this.gridPen.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gridPen.Dock")));
			this.gridPen.Enabled = ((bool)(resources.GetObject("gridPen.Enabled")));
			this.gridPen.Font = ((System.Drawing.Font)(resources.GetObject("gridPen.Font")));
			this.gridPen.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gridPen.ImeMode")));
			this.gridPen.Location = ((System.Drawing.Point)(resources.GetObject("gridPen.Location")));
			this.gridPen.Name = "gridPen";
			this.gridPen.PenColor = System.Drawing.SystemColors.Control;
			this.gridPen.PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.gridPen.PenWidth = 1;
			this.gridPen.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gridPen.RightToLeft")));
			this.gridPen.Size = ((System.Drawing.Size)(resources.GetObject("gridPen.Size")));
			this.gridPen.TabIndex = ((int)(resources.GetObject("gridPen.TabIndex")));
			this.gridPen.Visible = ((bool)(resources.GetObject("gridPen.Visible")));
			this.gridPen.PenColorChanged += new aaPenEditor.PenColorChangedDelegate(this.PropertiesChanged);
			this.gridPen.PenWidthChanged += new aaPenEditor.PenWidthChangedDelegate(this.PropertiesChanged);
			this.gridPen.PenStyleChanged += new aaPenEditor.PenStyleChangedDelegate(this.PropertiesChanged);
			// 
			// borderPen
			// 
			this.borderPen.AccessibleDescription = resources.GetString("borderPen.AccessibleDescription");
			this.borderPen.AccessibleName = resources.GetString("borderPen.AccessibleName");
			this.borderPen.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("borderPen.Anchor")));
			this.borderPen.AutoScroll = ((bool)(resources.GetObject("borderPen.AutoScroll")));
			this.borderPen.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("borderPen.AutoScrollMargin")));
			this.borderPen.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("borderPen.AutoScrollMinSize")));
			this.borderPen.BackColor = System.Drawing.Color.Transparent;
			this.borderPen.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("borderPen.BackgroundImage")));
			this.borderPen.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("borderPen.Dock")));
			this.borderPen.Enabled = ((bool)(resources.GetObject("borderPen.Enabled")));
			this.borderPen.Font = ((System.Drawing.Font)(resources.GetObject("borderPen.Font")));
			this.borderPen.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("borderPen.ImeMode")));
			this.borderPen.Location = ((System.Drawing.Point)(resources.GetObject("borderPen.Location")));
			this.borderPen.Name = "borderPen";
			this.borderPen.PenColor = System.Drawing.SystemColors.Control;
			this.borderPen.PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.borderPen.PenWidth = 1;
			this.borderPen.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("borderPen.RightToLeft")));
			this.borderPen.Size = ((System.Drawing.Size)(resources.GetObject("borderPen.Size")));
			this.borderPen.TabIndex = ((int)(resources.GetObject("borderPen.TabIndex")));
			this.borderPen.Visible = ((bool)(resources.GetObject("borderPen.Visible")));
			this.borderPen.PenColorChanged += new aaPenEditor.PenColorChangedDelegate(this.PropertiesChanged);
			this.borderPen.PenWidthChanged += new aaPenEditor.PenWidthChangedDelegate(this.PropertiesChanged);
			this.borderPen.PenStyleChanged += new aaPenEditor.PenStyleChangedDelegate(this.PropertiesChanged);
			// 
			// tabLimits
			// 
			this.tabLimits.AccessibleDescription = resources.GetString("tabLimits.AccessibleDescription");
			this.tabLimits.AccessibleName = resources.GetString("tabLimits.AccessibleName");
			this.tabLimits.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabLimits.Anchor")));
			this.tabLimits.AutoScroll = ((bool)(resources.GetObject("tabLimits.AutoScroll")));
			this.tabLimits.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabLimits.AutoScrollMargin")));
			this.tabLimits.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabLimits.AutoScrollMinSize")));
			this.tabLimits.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabLimits.BackgroundImage")));
			this.tabLimits.Controls.Add(this.groupLoLoLimit);
			this.tabLimits.Controls.Add(this.groupLoLimit);
			this.tabLimits.Controls.Add(this.groupHiLimit);
			this.tabLimits.Controls.Add(this.groupHiHiLimit);
			this.tabLimits.Controls.Add(this.chkShowLimits);
			this.tabLimits.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabLimits.Dock")));
			this.tabLimits.Enabled = ((bool)(resources.GetObject("tabLimits.Enabled")));
			this.tabLimits.Font = ((System.Drawing.Font)(resources.GetObject("tabLimits.Font")));
			this.tabLimits.ImageIndex = ((int)(resources.GetObject("tabLimits.ImageIndex")));
			this.tabLimits.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabLimits.ImeMode")));
			this.tabLimits.Location = ((System.Drawing.Point)(resources.GetObject("tabLimits.Location")));
			this.tabLimits.Name = "tabLimits";
			this.tabLimits.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabLimits.RightToLeft")));
			this.tabLimits.Size = ((System.Drawing.Size)(resources.GetObject("tabLimits.Size")));
			this.tabLimits.TabIndex = ((int)(resources.GetObject("tabLimits.TabIndex")));
			this.tabLimits.Text = resources.GetString("tabLimits.Text");
			this.tabLimits.ToolTipText = resources.GetString("tabLimits.ToolTipText");
			this.tabControlExtender.SetUserPainted(this.tabLimits, true);
			this.tabLimits.Visible = ((bool)(resources.GetObject("tabLimits.Visible")));
			// 
			// groupLoLoLimit
			// 
			this.groupLoLoLimit.AccessibleDescription = resources.GetString("groupLoLoLimit.AccessibleDescription");
			this.groupLoLoLimit.AccessibleName = resources.GetString("groupLoLoLimit.AccessibleName");
			this.groupLoLoLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupLoLoLimit.Anchor")));
			this.groupLoLoLimit.BackColor = System.Drawing.Color.Transparent;
			this.groupLoLoLimit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupLoLoLimit.BackgroundImage")));
			this.groupLoLoLimit.Controls.Add(this.loloLimit);
			this.groupLoLoLimit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupLoLoLimit.Dock")));
			this.groupLoLoLimit.Enabled = ((bool)(resources.GetObject("groupLoLoLimit.Enabled")));
			this.groupLoLoLimit.Font = ((System.Drawing.Font)(resources.GetObject("groupLoLoLimit.Font")));
			this.groupLoLoLimit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupLoLoLimit.ImeMode")));
			this.groupLoLoLimit.Location = ((System.Drawing.Point)(resources.GetObject("groupLoLoLimit.Location")));
			this.groupLoLoLimit.Name = "groupLoLoLimit";
			this.groupLoLoLimit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupLoLoLimit.RightToLeft")));
			this.groupLoLoLimit.Size = ((System.Drawing.Size)(resources.GetObject("groupLoLoLimit.Size")));
			this.groupLoLoLimit.TabIndex = ((int)(resources.GetObject("groupLoLoLimit.TabIndex")));
			this.groupLoLoLimit.TabStop = false;
			this.groupLoLoLimit.Text = resources.GetString("groupLoLoLimit.Text");
			this.groupLoLoLimit.Visible = ((bool)(resources.GetObject("groupLoLoLimit.Visible")));
			// 
			// loloLimit
			// 
			this.loloLimit.AccessibleDescription = resources.GetString("loloLimit.AccessibleDescription");
			this.loloLimit.AccessibleName = resources.GetString("loloLimit.AccessibleName");
			this.loloLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("loloLimit.Anchor")));
			this.loloLimit.AutoScroll = ((bool)(resources.GetObject("loloLimit.AutoScroll")));
			this.loloLimit.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("loloLimit.AutoScrollMargin")));
			this.loloLimit.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("loloLimit.AutoScrollMinSize")));
			this.loloLimit.BackColor = System.Drawing.Color.Transparent;
			this.loloLimit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("loloLimit.BackgroundImage")));
			this.loloLimit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("loloLimit.Dock")));
			this.loloLimit.Enabled = ((bool)(resources.GetObject("loloLimit.Enabled")));
			this.loloLimit.Font = ((System.Drawing.Font)(resources.GetObject("loloLimit.Font")));
			this.loloLimit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("loloLimit.ImeMode")));
			this.loloLimit.Location = ((System.Drawing.Point)(resources.GetObject("loloLimit.Location")));
			this.loloLimit.Name = "loloLimit";
			this.loloLimit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("loloLimit.RightToLeft")));
			this.loloLimit.Size = ((System.Drawing.Size)(resources.GetObject("loloLimit.Size")));
			this.loloLimit.TabIndex = ((int)(resources.GetObject("loloLimit.TabIndex")));
			this.loloLimit.Visible = ((bool)(resources.GetObject("loloLimit.Visible")));
			// 
			// groupLoLimit
			// 
			this.groupLoLimit.AccessibleDescription = resources.GetString("groupLoLimit.AccessibleDescription");
			this.groupLoLimit.AccessibleName = resources.GetString("groupLoLimit.AccessibleName");
			this.groupLoLimit.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupLoLimit.Anchor")));
			this.groupLoLimit.BackColor = System.Drawing.Color.Transparent;
			this.groupLoLimit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupLoLimit.BackgroundImage")));
			this.groupLoLimit.Controls.Add(this.loLimit);
			this.groupLoLimit.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupLoLimit.Dock")));
			this.groupLoLimit.Enabled = ((bool)(resources.GetObject("groupLoLimit.Enabled")));
			this.groupLoLimit.Font = ((System.Drawing.Font)(resources.GetObject("groupLoLimit.Font")));
			this.groupLoLimit.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupLoLimit.ImeMode")));
			this.groupLoLimit.Location = ((System.Drawing.Point)(resources.GetObject("groupLoLimit.Location")));
			this.groupLoLimit.Name = "groupLoLimit";
			this.groupLoLimit.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupLoLimit.RightToLeft")));
		}
	}
}
