using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

namespace ElleLix.HistClient.UI
{
    internal partial class aaPropertiesForm : System.Windows.Forms.Form
    {
		private void InitializeComponentPart3()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(aaPropertiesForm));
			this.lblValuesTimeAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblValuesTimeAxis.Anchor")));
			this.lblValuesTimeAxis.AutoSize = ((bool)(resources.GetObject("lblValuesTimeAxis.AutoSize")));
			this.lblValuesTimeAxis.BackColor = System.Drawing.Color.Transparent;
			this.lblValuesTimeAxis.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblValuesTimeAxis.Dock")));
			this.lblValuesTimeAxis.Enabled = ((bool)(resources.GetObject("lblValuesTimeAxis.Enabled")));
			this.lblValuesTimeAxis.Font = ((System.Drawing.Font)(resources.GetObject("lblValuesTimeAxis.Font")));
			this.lblValuesTimeAxis.Image = ((System.Drawing.Image)(resources.GetObject("lblValuesTimeAxis.Image")));
			this.lblValuesTimeAxis.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblValuesTimeAxis.ImageAlign")));
			this.lblValuesTimeAxis.ImageIndex = ((int)(resources.GetObject("lblValuesTimeAxis.ImageIndex")));
			this.lblValuesTimeAxis.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblValuesTimeAxis.ImeMode")));
			this.lblValuesTimeAxis.Location = ((System.Drawing.Point)(resources.GetObject("lblValuesTimeAxis.Location")));
			this.lblValuesTimeAxis.Name = "lblValuesTimeAxis";
			this.lblValuesTimeAxis.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblValuesTimeAxis.RightToLeft")));
			this.lblValuesTimeAxis.Size = ((System.Drawing.Size)(resources.GetObject("lblValuesTimeAxis.Size")));
			this.lblValuesTimeAxis.TabIndex = ((int)(resources.GetObject("lblValuesTimeAxis.TabIndex")));
			this.lblValuesTimeAxis.Text = resources.GetString("lblValuesTimeAxis.Text");
			this.lblValuesTimeAxis.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblValuesTimeAxis.TextAlign")));
			this.lblValuesTimeAxis.Visible = ((bool)(resources.GetObject("lblValuesTimeAxis.Visible")));
			this.lblTimeAxisGridLinesperValue.AccessibleDescription = resources.GetString("lblTimeAxisGridLinesperValue.AccessibleDescription");
			this.lblTimeAxisGridLinesperValue.AccessibleName = resources.GetString("lblTimeAxisGridLinesperValue.AccessibleName");
			this.lblTimeAxisGridLinesperValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTimeAxisGridLinesperValue.Anchor")));
			this.lblTimeAxisGridLinesperValue.AutoSize = ((bool)(resources.GetObject("lblTimeAxisGridLinesperValue.AutoSize")));
			this.lblTimeAxisGridLinesperValue.BackColor = System.Drawing.Color.Transparent;
			this.lblTimeAxisGridLinesperValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTimeAxisGridLinesperValue.Dock")));
			this.lblTimeAxisGridLinesperValue.Enabled = ((bool)(resources.GetObject("lblTimeAxisGridLinesperValue.Enabled")));
			this.lblTimeAxisGridLinesperValue.Font = ((System.Drawing.Font)(resources.GetObject("lblTimeAxisGridLinesperValue.Font")));
			this.lblTimeAxisGridLinesperValue.Image = ((System.Drawing.Image)(resources.GetObject("lblTimeAxisGridLinesperValue.Image")));
			this.lblTimeAxisGridLinesperValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTimeAxisGridLinesperValue.ImageAlign")));
			this.lblTimeAxisGridLinesperValue.ImageIndex = ((int)(resources.GetObject("lblTimeAxisGridLinesperValue.ImageIndex")));
			this.lblTimeAxisGridLinesperValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTimeAxisGridLinesperValue.ImeMode")));
			this.lblTimeAxisGridLinesperValue.Location = ((System.Drawing.Point)(resources.GetObject("lblTimeAxisGridLinesperValue.Location")));
			this.lblTimeAxisGridLinesperValue.Name = "lblTimeAxisGridLinesperValue";
			this.lblTimeAxisGridLinesperValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTimeAxisGridLinesperValue.RightToLeft")));
			this.lblTimeAxisGridLinesperValue.Size = ((System.Drawing.Size)(resources.GetObject("lblTimeAxisGridLinesperValue.Size")));
			this.lblTimeAxisGridLinesperValue.TabIndex = ((int)(resources.GetObject("lblTimeAxisGridLinesperValue.TabIndex")));
			this.lblTimeAxisGridLinesperValue.Text = resources.GetString("lblTimeAxisGridLinesperValue.Text");
			this.lblTimeAxisGridLinesperValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTimeAxisGridLinesperValue.TextAlign")));
			this.lblTimeAxisGridLinesperValue.Visible = ((bool)(resources.GetObject("lblTimeAxisGridLinesperValue.Visible")));
			// 
			// nudTimeAxisValues
			// 
			this.nudTimeAxisValues.AccessibleDescription = resources.GetString("nudTimeAxisValues.AccessibleDescription");
			this.nudTimeAxisValues.AccessibleName = resources.GetString("nudTimeAxisValues.AccessibleName");
			this.nudTimeAxisValues.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudTimeAxisValues.Anchor")));
			this.nudTimeAxisValues.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudTimeAxisValues.Dock")));
			this.nudTimeAxisValues.Enabled = ((bool)(resources.GetObject("nudTimeAxisValues.Enabled")));
			this.nudTimeAxisValues.Font = ((System.Drawing.Font)(resources.GetObject("nudTimeAxisValues.Font")));
			this.nudTimeAxisValues.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudTimeAxisValues.ImeMode")));
			this.nudTimeAxisValues.Location = ((System.Drawing.Point)(resources.GetObject("nudTimeAxisValues.Location")));
			this.nudTimeAxisValues.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.nudTimeAxisValues.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.nudTimeAxisValues.Name = "nudTimeAxisValues";
			this.nudTimeAxisValues.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudTimeAxisValues.RightToLeft")));
			this.nudTimeAxisValues.Size = ((System.Drawing.Size)(resources.GetObject("nudTimeAxisValues.Size")));
			this.nudTimeAxisValues.TabIndex = ((int)(resources.GetObject("nudTimeAxisValues.TabIndex")));
			this.nudTimeAxisValues.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudTimeAxisValues.TextAlign")));
			this.nudTimeAxisValues.ThousandsSeparator = ((bool)(resources.GetObject("nudTimeAxisValues.ThousandsSeparator")));
			this.nudTimeAxisValues.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudTimeAxisValues.UpDownAlign")));
			this.nudTimeAxisValues.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.nudTimeAxisValues.Visible = ((bool)(resources.GetObject("nudTimeAxisValues.Visible")));
			this.nudTimeAxisValues.ValueChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// nudTimeAxisGridLinesPerValue
			// 
			this.nudTimeAxisGridLinesPerValue.AccessibleDescription = resources.GetString("nudTimeAxisGridLinesPerValue.AccessibleDescription");
			this.nudTimeAxisGridLinesPerValue.AccessibleName = resources.GetString("nudTimeAxisGridLinesPerValue.AccessibleName");
			this.nudTimeAxisGridLinesPerValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudTimeAxisGridLinesPerValue.Anchor")));
			this.nudTimeAxisGridLinesPerValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudTimeAxisGridLinesPerValue.Dock")));
			this.nudTimeAxisGridLinesPerValue.Enabled = ((bool)(resources.GetObject("nudTimeAxisGridLinesPerValue.Enabled")));
			this.nudTimeAxisGridLinesPerValue.Font = ((System.Drawing.Font)(resources.GetObject("nudTimeAxisGridLinesPerValue.Font")));
			this.nudTimeAxisGridLinesPerValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudTimeAxisGridLinesPerValue.ImeMode")));
			this.nudTimeAxisGridLinesPerValue.Location = ((System.Drawing.Point)(resources.GetObject("nudTimeAxisGridLinesPerValue.Location")));
			this.nudTimeAxisGridLinesPerValue.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.nudTimeAxisGridLinesPerValue.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudTimeAxisGridLinesPerValue.Name = "nudTimeAxisGridLinesPerValue";
			this.nudTimeAxisGridLinesPerValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudTimeAxisGridLinesPerValue.RightToLeft")));
			this.nudTimeAxisGridLinesPerValue.Size = ((System.Drawing.Size)(resources.GetObject("nudTimeAxisGridLinesPerValue.Size")));
			this.nudTimeAxisGridLinesPerValue.TabIndex = ((int)(resources.GetObject("nudTimeAxisGridLinesPerValue.TabIndex")));
			this.nudTimeAxisGridLinesPerValue.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudTimeAxisGridLinesPerValue.TextAlign")));
			this.nudTimeAxisGridLinesPerValue.ThousandsSeparator = ((bool)(resources.GetObject("nudTimeAxisGridLinesPerValue.ThousandsSeparator")));
			this.nudTimeAxisGridLinesPerValue.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudTimeAxisGridLinesPerValue.UpDownAlign")));
			this.nudTimeAxisGridLinesPerValue.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
			this.nudTimeAxisGridLinesPerValue.Visible = ((bool)(resources.GetObject("nudTimeAxisGridLinesPerValue.Visible")));
			this.nudTimeAxisGridLinesPerValue.ValueChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// lblTimeAxisCursor1
			// 
			this.lblTimeAxisCursor1.AccessibleDescription = resources.GetString("lblTimeAxisCursor1.AccessibleDescription");
			this.lblTimeAxisCursor1.AccessibleName = resources.GetString("lblTimeAxisCursor1.AccessibleName");
			this.lblTimeAxisCursor1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTimeAxisCursor1.Anchor")));
			this.lblTimeAxisCursor1.AutoSize = ((bool)(resources.GetObject("lblTimeAxisCursor1.AutoSize")));
			this.lblTimeAxisCursor1.BackColor = System.Drawing.Color.Transparent;
			this.lblTimeAxisCursor1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTimeAxisCursor1.Dock")));
			this.lblTimeAxisCursor1.Enabled = ((bool)(resources.GetObject("lblTimeAxisCursor1.Enabled")));
			this.lblTimeAxisCursor1.Font = ((System.Drawing.Font)(resources.GetObject("lblTimeAxisCursor1.Font")));
			this.lblTimeAxisCursor1.Image = ((System.Drawing.Image)(resources.GetObject("lblTimeAxisCursor1.Image")));
			this.lblTimeAxisCursor1.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTimeAxisCursor1.ImageAlign")));
			this.lblTimeAxisCursor1.ImageIndex = ((int)(resources.GetObject("lblTimeAxisCursor1.ImageIndex")));
			this.lblTimeAxisCursor1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTimeAxisCursor1.ImeMode")));
			this.lblTimeAxisCursor1.Location = ((System.Drawing.Point)(resources.GetObject("lblTimeAxisCursor1.Location")));
			this.lblTimeAxisCursor1.Name = "lblTimeAxisCursor1";
			this.lblTimeAxisCursor1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTimeAxisCursor1.RightToLeft")));
			this.lblTimeAxisCursor1.Size = ((System.Drawing.Size)(resources.GetObject("lblTimeAxisCursor1.Size")));
			this.lblTimeAxisCursor1.TabIndex = ((int)(resources.GetObject("lblTimeAxisCursor1.TabIndex")));
			this.lblTimeAxisCursor1.Text = resources.GetString("lblTimeAxisCursor1.Text");
			this.lblTimeAxisCursor1.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTimeAxisCursor1.TextAlign")));
			this.lblTimeAxisCursor1.Visible = ((bool)(resources.GetObject("lblTimeAxisCursor1.Visible")));
			// 
			// lblTimeAxisCursor2
			// 
			this.lblTimeAxisCursor2.AccessibleDescription = resources.GetString("lblTimeAxisCursor2.AccessibleDescription");
			this.lblTimeAxisCursor2.AccessibleName = resources.GetString("lblTimeAxisCursor2.AccessibleName");
			this.lblTimeAxisCursor2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTimeAxisCursor2.Anchor")));
			this.lblTimeAxisCursor2.AutoSize = ((bool)(resources.GetObject("lblTimeAxisCursor2.AutoSize")));
			this.lblTimeAxisCursor2.BackColor = System.Drawing.Color.Transparent;
			this.lblTimeAxisCursor2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTimeAxisCursor2.Dock")));
			this.lblTimeAxisCursor2.Enabled = ((bool)(resources.GetObject("lblTimeAxisCursor2.Enabled")));
			this.lblTimeAxisCursor2.Font = ((System.Drawing.Font)(resources.GetObject("lblTimeAxisCursor2.Font")));
			this.lblTimeAxisCursor2.Image = ((System.Drawing.Image)(resources.GetObject("lblTimeAxisCursor2.Image")));
			this.lblTimeAxisCursor2.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTimeAxisCursor2.ImageAlign")));
			this.lblTimeAxisCursor2.ImageIndex = ((int)(resources.GetObject("lblTimeAxisCursor2.ImageIndex")));
			this.lblTimeAxisCursor2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTimeAxisCursor2.ImeMode")));
			this.lblTimeAxisCursor2.Location = ((System.Drawing.Point)(resources.GetObject("lblTimeAxisCursor2.Location")));
			this.lblTimeAxisCursor2.Name = "lblTimeAxisCursor2";
			this.lblTimeAxisCursor2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTimeAxisCursor2.RightToLeft")));
			this.lblTimeAxisCursor2.Size = ((System.Drawing.Size)(resources.GetObject("lblTimeAxisCursor2.Size")));
			this.lblTimeAxisCursor2.TabIndex = ((int)(resources.GetObject("lblTimeAxisCursor2.TabIndex")));
			this.lblTimeAxisCursor2.Text = resources.GetString("lblTimeAxisCursor2.Text");
			this.lblTimeAxisCursor2.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTimeAxisCursor2.TextAlign")));
			this.lblTimeAxisCursor2.Visible = ((bool)(resources.GetObject("lblTimeAxisCursor2.Visible")));
			// 
			// penTimeAxisCursor2
			// 
			this.penTimeAxisCursor2.AccessibleDescription = resources.GetString("penTimeAxisCursor2.AccessibleDescription");
			this.penTimeAxisCursor2.AccessibleName = resources.GetString("penTimeAxisCursor2.AccessibleName");
			this.penTimeAxisCursor2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("penTimeAxisCursor2.Anchor")));
			this.penTimeAxisCursor2.AutoScroll = ((bool)(resources.GetObject("penTimeAxisCursor2.AutoScroll")));
			this.penTimeAxisCursor2.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("penTimeAxisCursor2.AutoScrollMargin")));
			this.penTimeAxisCursor2.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("penTimeAxisCursor2.AutoScrollMinSize")));
			this.penTimeAxisCursor2.BackColor = System.Drawing.Color.Transparent;
			this.penTimeAxisCursor2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("penTimeAxisCursor2.BackgroundImage")));
			this.penTimeAxisCursor2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("penTimeAxisCursor2.Dock")));
			this.penTimeAxisCursor2.Enabled = ((bool)(resources.GetObject("penTimeAxisCursor2.Enabled")));
			this.penTimeAxisCursor2.Font = ((System.Drawing.Font)(resources.GetObject("penTimeAxisCursor2.Font")));
			this.penTimeAxisCursor2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("penTimeAxisCursor2.ImeMode")));
			this.penTimeAxisCursor2.Location = ((System.Drawing.Point)(resources.GetObject("penTimeAxisCursor2.Location")));
			this.penTimeAxisCursor2.Name = "penTimeAxisCursor2";
			this.penTimeAxisCursor2.PenColor = System.Drawing.SystemColors.Control;
			this.penTimeAxisCursor2.PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.penTimeAxisCursor2.PenWidth = 1;
			this.penTimeAxisCursor2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("penTimeAxisCursor2.RightToLeft")));
			this.penTimeAxisCursor2.Size = ((System.Drawing.Size)(resources.GetObject("penTimeAxisCursor2.Size")));
			this.penTimeAxisCursor2.TabIndex = ((int)(resources.GetObject("penTimeAxisCursor2.TabIndex")));
			this.penTimeAxisCursor2.Visible = ((bool)(resources.GetObject("penTimeAxisCursor2.Visible")));
			this.penTimeAxisCursor2.PenColorChanged += new aaPenEditor.PenColorChangedDelegate(this.PropertiesChanged);
			this.penTimeAxisCursor2.PenWidthChanged += new aaPenEditor.PenWidthChangedDelegate(this.PropertiesChanged);
			this.penTimeAxisCursor2.PenStyleChanged += new aaPenEditor.PenStyleChangedDelegate(this.PropertiesChanged);
			// 
			// nudTimeAxisZoomOutPercentage
			// 
			this.nudTimeAxisZoomOutPercentage.AccessibleDescription = resources.GetString("nudTimeAxisZoomOutPercentage.AccessibleDescription");
			this.nudTimeAxisZoomOutPercentage.AccessibleName = resources.GetString("nudTimeAxisZoomOutPercentage.AccessibleName");
			this.nudTimeAxisZoomOutPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudTimeAxisZoomOutPercentage.Anchor")));
			this.nudTimeAxisZoomOutPercentage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudTimeAxisZoomOutPercentage.Dock")));
			this.nudTimeAxisZoomOutPercentage.Enabled = ((bool)(resources.GetObject("nudTimeAxisZoomOutPercentage.Enabled")));
			this.nudTimeAxisZoomOutPercentage.Font = ((System.Drawing.Font)(resources.GetObject("nudTimeAxisZoomOutPercentage.Font")));
			this.nudTimeAxisZoomOutPercentage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudTimeAxisZoomOutPercentage.ImeMode")));
			this.nudTimeAxisZoomOutPercentage.Location = ((System.Drawing.Point)(resources.GetObject("nudTimeAxisZoomOutPercentage.Location")));
			this.nudTimeAxisZoomOutPercentage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudTimeAxisZoomOutPercentage.Name = "nudTimeAxisZoomOutPercentage";
			this.nudTimeAxisZoomOutPercentage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudTimeAxisZoomOutPercentage.RightToLeft")));
			this.nudTimeAxisZoomOutPercentage.Size = ((System.Drawing.Size)(resources.GetObject("nudTimeAxisZoomOutPercentage.Size")));
			this.nudTimeAxisZoomOutPercentage.TabIndex = ((int)(resources.GetObject("nudTimeAxisZoomOutPercentage.TabIndex")));
			this.nudTimeAxisZoomOutPercentage.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudTimeAxisZoomOutPercentage.TextAlign")));
			this.nudTimeAxisZoomOutPercentage.ThousandsSeparator = ((bool)(resources.GetObject("nudTimeAxisZoomOutPercentage.ThousandsSeparator")));
			this.nudTimeAxisZoomOutPercentage.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudTimeAxisZoomOutPercentage.UpDownAlign")));
			this.nudTimeAxisZoomOutPercentage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudTimeAxisZoomOutPercentage.Visible = ((bool)(resources.GetObject("nudTimeAxisZoomOutPercentage.Visible")));
			this.nudTimeAxisZoomOutPercentage.ValueChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// lblTimeAxisZoomOutPercentage
			// 
			this.lblTimeAxisZoomOutPercentage.AccessibleDescription = resources.GetString("lblTimeAxisZoomOutPercentage.AccessibleDescription");
			this.lblTimeAxisZoomOutPercentage.AccessibleName = resources.GetString("lblTimeAxisZoomOutPercentage.AccessibleName");
			this.lblTimeAxisZoomOutPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTimeAxisZoomOutPercentage.Anchor")));
			this.lblTimeAxisZoomOutPercentage.AutoSize = ((bool)(resources.GetObject("lblTimeAxisZoomOutPercentage.AutoSize")));
			this.lblTimeAxisZoomOutPercentage.BackColor = System.Drawing.Color.Transparent;
			this.lblTimeAxisZoomOutPercentage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTimeAxisZoomOutPercentage.Dock")));
			this.lblTimeAxisZoomOutPercentage.Enabled = ((bool)(resources.GetObject("lblTimeAxisZoomOutPercentage.Enabled")));
			this.lblTimeAxisZoomOutPercentage.Font = ((System.Drawing.Font)(resources.GetObject("lblTimeAxisZoomOutPercentage.Font")));
			this.lblTimeAxisZoomOutPercentage.Image = ((System.Drawing.Image)(resources.GetObject("lblTimeAxisZoomOutPercentage.Image")));
			this.lblTimeAxisZoomOutPercentage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTimeAxisZoomOutPercentage.ImageAlign")));
			this.lblTimeAxisZoomOutPercentage.ImageIndex = ((int)(resources.GetObject("lblTimeAxisZoomOutPercentage.ImageIndex")));
			this.lblTimeAxisZoomOutPercentage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTimeAxisZoomOutPercentage.ImeMode")));
			this.lblTimeAxisZoomOutPercentage.Location = ((System.Drawing.Point)(resources.GetObject("lblTimeAxisZoomOutPercentage.Location")));
			this.lblTimeAxisZoomOutPercentage.Name = "lblTimeAxisZoomOutPercentage";
			this.lblTimeAxisZoomOutPercentage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTimeAxisZoomOutPercentage.RightToLeft")));
			this.lblTimeAxisZoomOutPercentage.Size = ((System.Drawing.Size)(resources.GetObject("lblTimeAxisZoomOutPercentage.Size")));
			this.lblTimeAxisZoomOutPercentage.TabIndex = ((int)(resources.GetObject("lblTimeAxisZoomOutPercentage.TabIndex")));
			this.lblTimeAxisZoomOutPercentage.Text = resources.GetString("lblTimeAxisZoomOutPercentage.Text");
			this.lblTimeAxisZoomOutPercentage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTimeAxisZoomOutPercentage.TextAlign")));
			this.lblTimeAxisZoomOutPercentage.Visible = ((bool)(resources.GetObject("lblTimeAxisZoomOutPercentage.Visible")));
			// 
			// nudTimeAxisPanPercentage
			// 
			this.nudTimeAxisPanPercentage.AccessibleDescription = resources.GetString("nudTimeAxisPanPercentage.AccessibleDescription");
			this.nudTimeAxisPanPercentage.AccessibleName = resources.GetString("nudTimeAxisPanPercentage.AccessibleName");
			this.nudTimeAxisPanPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudTimeAxisPanPercentage.Anchor")));
			this.nudTimeAxisPanPercentage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudTimeAxisPanPercentage.Dock")));
			this.nudTimeAxisPanPercentage.Enabled = ((bool)(resources.GetObject("nudTimeAxisPanPercentage.Enabled")));
			this.nudTimeAxisPanPercentage.Font = ((System.Drawing.Font)(resources.GetObject("nudTimeAxisPanPercentage.Font")));
			this.nudTimeAxisPanPercentage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudTimeAxisPanPercentage.ImeMode")));
			this.nudTimeAxisPanPercentage.Location = ((System.Drawing.Point)(resources.GetObject("nudTimeAxisPanPercentage.Location")));
			this.nudTimeAxisPanPercentage.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudTimeAxisPanPercentage.Name = "nudTimeAxisPanPercentage";
			this.nudTimeAxisPanPercentage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudTimeAxisPanPercentage.RightToLeft")));
			this.nudTimeAxisPanPercentage.Size = ((System.Drawing.Size)(resources.GetObject("nudTimeAxisPanPercentage.Size")));
			this.nudTimeAxisPanPercentage.TabIndex = ((int)(resources.GetObject("nudTimeAxisPanPercentage.TabIndex")));
			this.nudTimeAxisPanPercentage.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudTimeAxisPanPercentage.TextAlign")));
			this.nudTimeAxisPanPercentage.ThousandsSeparator = ((bool)(resources.GetObject("nudTimeAxisPanPercentage.ThousandsSeparator")));
			this.nudTimeAxisPanPercentage.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudTimeAxisPanPercentage.UpDownAlign")));
			this.nudTimeAxisPanPercentage.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudTimeAxisPanPercentage.Visible = ((bool)(resources.GetObject("nudTimeAxisPanPercentage.Visible")));
			this.nudTimeAxisPanPercentage.ValueChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// lblTimeAxisPanPercentage
			// 
			this.lblTimeAxisPanPercentage.AccessibleDescription = resources.GetString("lblTimeAxisPanPercentage.AccessibleDescription");
			this.lblTimeAxisPanPercentage.AccessibleName = resources.GetString("lblTimeAxisPanPercentage.AccessibleName");
			this.lblTimeAxisPanPercentage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTimeAxisPanPercentage.Anchor")));
			this.lblTimeAxisPanPercentage.AutoSize = ((bool)(resources.GetObject("lblTimeAxisPanPercentage.AutoSize")));
			this.lblTimeAxisPanPercentage.BackColor = System.Drawing.Color.Transparent;
			this.lblTimeAxisPanPercentage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTimeAxisPanPercentage.Dock")));
			this.lblTimeAxisPanPercentage.Enabled = ((bool)(resources.GetObject("lblTimeAxisPanPercentage.Enabled")));
			this.lblTimeAxisPanPercentage.Font = ((System.Drawing.Font)(resources.GetObject("lblTimeAxisPanPercentage.Font")));
			this.lblTimeAxisPanPercentage.Image = ((System.Drawing.Image)(resources.GetObject("lblTimeAxisPanPercentage.Image")));
			this.lblTimeAxisPanPercentage.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTimeAxisPanPercentage.ImageAlign")));
			this.lblTimeAxisPanPercentage.ImageIndex = ((int)(resources.GetObject("lblTimeAxisPanPercentage.ImageIndex")));
			this.lblTimeAxisPanPercentage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTimeAxisPanPercentage.ImeMode")));
			this.lblTimeAxisPanPercentage.Location = ((System.Drawing.Point)(resources.GetObject("lblTimeAxisPanPercentage.Location")));
			this.lblTimeAxisPanPercentage.Name = "lblTimeAxisPanPercentage";
			this.lblTimeAxisPanPercentage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTimeAxisPanPercentage.RightToLeft")));
			this.lblTimeAxisPanPercentage.Size = ((System.Drawing.Size)(resources.GetObject("lblTimeAxisPanPercentage.Size")));
			this.lblTimeAxisPanPercentage.TabIndex = ((int)(resources.GetObject("lblTimeAxisPanPercentage.TabIndex")));
			this.lblTimeAxisPanPercentage.Text = resources.GetString("lblTimeAxisPanPercentage.Text");
			this.lblTimeAxisPanPercentage.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTimeAxisPanPercentage.TextAlign")));
			this.lblTimeAxisPanPercentage.Visible = ((bool)(resources.GetObject("lblTimeAxisPanPercentage.Visible")));
			// 
			// grpXValueAxis
			// 
			this.grpXValueAxis.AccessibleDescription = resources.GetString("grpXValueAxis.AccessibleDescription");
			this.grpXValueAxis.AccessibleName = resources.GetString("grpXValueAxis.AccessibleName");
			this.grpXValueAxis.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("grpXValueAxis.Anchor")));
			this.grpXValueAxis.BackColor = System.Drawing.Color.Transparent;
			this.grpXValueAxis.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("grpXValueAxis.BackgroundImage")));
			this.grpXValueAxis.Controls.Add(this.lblXAxisValues);
			this.grpXValueAxis.Controls.Add(this.nudXAxisGridLinesPerValue);
			this.grpXValueAxis.Controls.Add(this.nudXAxisValues);
			this.grpXValueAxis.Controls.Add(this.lblXAxisGridLinesPerValue);
			this.grpXValueAxis.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("grpXValueAxis.Dock")));
			this.grpXValueAxis.Enabled = ((bool)(resources.GetObject("grpXValueAxis.Enabled")));
			this.grpXValueAxis.Font = ((System.Drawing.Font)(resources.GetObject("grpXValueAxis.Font")));
			this.grpXValueAxis.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("grpXValueAxis.ImeMode")));
			this.grpXValueAxis.Location = ((System.Drawing.Point)(resources.GetObject("grpXValueAxis.Location")));
			this.grpXValueAxis.Name = "grpXValueAxis";
			this.grpXValueAxis.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("grpXValueAxis.RightToLeft")));
			this.grpXValueAxis.Size = ((System.Drawing.Size)(resources.GetObject("grpXValueAxis.Size")));
			this.grpXValueAxis.TabIndex = ((int)(resources.GetObject("grpXValueAxis.TabIndex")));
			this.grpXValueAxis.TabStop = false;
			this.grpXValueAxis.Text = resources.GetString("grpXValueAxis.Text");
			this.grpXValueAxis.Visible = ((bool)(resources.GetObject("grpXValueAxis.Visible")));
			// 
			// lblXAxisValues
			// 
			this.lblXAxisValues.AccessibleDescription = resources.GetString("lblXAxisValues.AccessibleDescription");
			this.lblXAxisValues.AccessibleName = resources.GetString("lblXAxisValues.AccessibleName");
			this.lblXAxisValues.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblXAxisValues.Anchor")));
			this.lblXAxisValues.AutoSize = ((bool)(resources.GetObject("lblXAxisValues.AutoSize")));
			this.lblXAxisValues.BackColor = System.Drawing.Color.Transparent;
			this.lblXAxisValues.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblXAxisValues.Dock")));
			this.lblXAxisValues.Enabled = ((bool)(resources.GetObject("lblXAxisValues.Enabled")));
			this.lblXAxisValues.Font = ((System.Drawing.Font)(resources.GetObject("lblXAxisValues.Font")));
			this.lblXAxisValues.Image = ((System.Drawing.Image)(resources.GetObject("lblXAxisValues.Image")));
			this.lblXAxisValues.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblXAxisValues.ImageAlign")));
			this.lblXAxisValues.ImageIndex = ((int)(resources.GetObject("lblXAxisValues.ImageIndex")));
			this.lblXAxisValues.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblXAxisValues.ImeMode")));
			this.lblXAxisValues.Location = ((System.Drawing.Point)(resources.GetObject("lblXAxisValues.Location")));
			this.lblXAxisValues.Name = "lblXAxisValues";
			this.lblXAxisValues.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblXAxisValues.RightToLeft")));
			this.lblXAxisValues.Size = ((System.Drawing.Size)(resources.GetObject("lblXAxisValues.Size")));
			this.lblXAxisValues.TabIndex = ((int)(resources.GetObject("lblXAxisValues.TabIndex")));
			this.lblXAxisValues.Text = resources.GetString("lblXAxisValues.Text");
			this.lblXAxisValues.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblXAxisValues.TextAlign")));
			this.lblXAxisValues.Visible = ((bool)(resources.GetObject("lblXAxisValues.Visible")));
			// 
			// nudXAxisGridLinesPerValue
			// 
			this.nudXAxisGridLinesPerValue.AccessibleDescription = resources.GetString("nudXAxisGridLinesPerValue.AccessibleDescription");
			this.nudXAxisGridLinesPerValue.AccessibleName = resources.GetString("nudXAxisGridLinesPerValue.AccessibleName");
			this.nudXAxisGridLinesPerValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudXAxisGridLinesPerValue.Anchor")));
			this.nudXAxisGridLinesPerValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudXAxisGridLinesPerValue.Dock")));
			this.nudXAxisGridLinesPerValue.Enabled = ((bool)(resources.GetObject("nudXAxisGridLinesPerValue.Enabled")));
			this.nudXAxisGridLinesPerValue.Font = ((System.Drawing.Font)(resources.GetObject("nudXAxisGridLinesPerValue.Font")));
			this.nudXAxisGridLinesPerValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudXAxisGridLinesPerValue.ImeMode")));
			this.nudXAxisGridLinesPerValue.Location = ((System.Drawing.Point)(resources.GetObject("nudXAxisGridLinesPerValue.Location")));
			this.nudXAxisGridLinesPerValue.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.nudXAxisGridLinesPerValue.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudXAxisGridLinesPerValue.Name = "nudXAxisGridLinesPerValue";
			this.nudXAxisGridLinesPerValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudXAxisGridLinesPerValue.RightToLeft")));
			this.nudXAxisGridLinesPerValue.Size = ((System.Drawing.Size)(resources.GetObject("nudXAxisGridLinesPerValue.Size")));
			this.nudXAxisGridLinesPerValue.TabIndex = ((int)(resources.GetObject("nudXAxisGridLinesPerValue.TabIndex")));
			this.nudXAxisGridLinesPerValue.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudXAxisGridLinesPerValue.TextAlign")));
			this.nudXAxisGridLinesPerValue.ThousandsSeparator = ((bool)(resources.GetObject("nudXAxisGridLinesPerValue.ThousandsSeparator")));
			this.nudXAxisGridLinesPerValue.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudXAxisGridLinesPerValue.UpDownAlign")));
			this.nudXAxisGridLinesPerValue.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudXAxisGridLinesPerValue.Visible = ((bool)(resources.GetObject("nudXAxisGridLinesPerValue.Visible")));
			this.nudXAxisGridLinesPerValue.ValueChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// nudXAxisValues
			// 
			this.nudXAxisValues.AccessibleDescription = resources.GetString("nudXAxisValues.AccessibleDescription");
			this.nudXAxisValues.AccessibleName = resources.GetString("nudXAxisValues.AccessibleName");
			this.nudXAxisValues.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("nudXAxisValues.Anchor")));
			this.nudXAxisValues.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("nudXAxisValues.Dock")));
			this.nudXAxisValues.Enabled = ((bool)(resources.GetObject("nudXAxisValues.Enabled")));
			this.nudXAxisValues.Font = ((System.Drawing.Font)(resources.GetObject("nudXAxisValues.Font")));
			this.nudXAxisValues.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("nudXAxisValues.ImeMode")));
			this.nudXAxisValues.Location = ((System.Drawing.Point)(resources.GetObject("nudXAxisValues.Location")));
			this.nudXAxisValues.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
			this.nudXAxisValues.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.nudXAxisValues.Name = "nudXAxisValues";
			this.nudXAxisValues.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("nudXAxisValues.RightToLeft")));
			this.nudXAxisValues.Size = ((System.Drawing.Size)(resources.GetObject("nudXAxisValues.Size")));
			this.nudXAxisValues.TabIndex = ((int)(resources.GetObject("nudXAxisValues.TabIndex")));
			this.nudXAxisValues.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("nudXAxisValues.TextAlign")));
			this.nudXAxisValues.ThousandsSeparator = ((bool)(resources.GetObject("nudXAxisValues.ThousandsSeparator")));
			this.nudXAxisValues.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("nudXAxisValues.UpDownAlign")));
			this.nudXAxisValues.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.nudXAxisValues.Visible = ((bool)(resources.GetObject("nudXAxisValues.Visible")));
			this.nudXAxisValues.ValueChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// lblXAxisGridLinesPerValue
			// 
			this.lblXAxisGridLinesPerValue.AccessibleDescription = resources.GetString("lblXAxisGridLinesPerValue.AccessibleDescription");
			this.lblXAxisGridLinesPerValue.AccessibleName = resources.GetString("lblXAxisGridLinesPerValue.AccessibleName");
			this.lblXAxisGridLinesPerValue.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblXAxisGridLinesPerValue.Anchor")));
			this.lblXAxisGridLinesPerValue.AutoSize = ((bool)(resources.GetObject("lblXAxisGridLinesPerValue.AutoSize")));
			this.lblXAxisGridLinesPerValue.BackColor = System.Drawing.Color.Transparent;
			this.lblXAxisGridLinesPerValue.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblXAxisGridLinesPerValue.Dock")));
			this.lblXAxisGridLinesPerValue.Enabled = ((bool)(resources.GetObject("lblXAxisGridLinesPerValue.Enabled")));
			this.lblXAxisGridLinesPerValue.Font = ((System.Drawing.Font)(resources.GetObject("lblXAxisGridLinesPerValue.Font")));
			this.lblXAxisGridLinesPerValue.Image = ((System.Drawing.Image)(resources.GetObject("lblXAxisGridLinesPerValue.Image")));
			this.lblXAxisGridLinesPerValue.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblXAxisGridLinesPerValue.ImageAlign")));
			this.lblXAxisGridLinesPerValue.ImageIndex = ((int)(resources.GetObject("lblXAxisGridLinesPerValue.ImageIndex")));
			this.lblXAxisGridLinesPerValue.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblXAxisGridLinesPerValue.ImeMode")));
			this.lblXAxisGridLinesPerValue.Location = ((System.Drawing.Point)(resources.GetObject("lblXAxisGridLinesPerValue.Location")));
			this.lblXAxisGridLinesPerValue.Name = "lblXAxisGridLinesPerValue";
			this.lblXAxisGridLinesPerValue.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblXAxisGridLinesPerValue.RightToLeft")));
			this.lblXAxisGridLinesPerValue.Size = ((System.Drawing.Size)(resources.GetObject("lblXAxisGridLinesPerValue.Size")));
			this.lblXAxisGridLinesPerValue.TabIndex = ((int)(resources.GetObject("lblXAxisGridLinesPerValue.TabIndex")));
			this.lblXAxisGridLinesPerValue.Text = resources.GetString("lblXAxisGridLinesPerValue.Text");
			this.lblXAxisGridLinesPerValue.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblXAxisGridLinesPerValue.TextAlign")));
			this.lblXAxisGridLinesPerValue.Visible = ((bool)(resources.GetObject("lblXAxisGridLinesPerValue.Visible")));
			// 
			// penTimeAxisCursor1
			// 
			this.penTimeAxisCursor1.AccessibleDescription = resources.GetString("penTimeAxisCursor1.AccessibleDescription");
			this.penTimeAxisCursor1.AccessibleName = resources.GetString("penTimeAxisCursor1.AccessibleName");
			this.penTimeAxisCursor1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("penTimeAxisCursor1.Anchor")));
			this.penTimeAxisCursor1.AutoScroll = ((bool)(resources.GetObject("penTimeAxisCursor1.AutoScroll")));
			this.penTimeAxisCursor1.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("penTimeAxisCursor1.AutoScrollMargin")));
			this.penTimeAxisCursor1.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("penTimeAxisCursor1.AutoScrollMinSize")));
			this.penTimeAxisCursor1.BackColor = System.Drawing.Color.Transparent;
			this.penTimeAxisCursor1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("penTimeAxisCursor1.BackgroundImage")));
			this.penTimeAxisCursor1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("penTimeAxisCursor1.Dock")));
			this.penTimeAxisCursor1.Enabled = ((bool)(resources.GetObject("penTimeAxisCursor1.Enabled")));
			this.penTimeAxisCursor1.Font = ((System.Drawing.Font)(resources.GetObject("penTimeAxisCursor1.Font")));
			this.penTimeAxisCursor1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("penTimeAxisCursor1.ImeMode")));
			this.penTimeAxisCursor1.Location = ((System.Drawing.Point)(resources.GetObject("penTimeAxisCursor1.Location")));
			this.penTimeAxisCursor1.Name = "penTimeAxisCursor1";
			this.penTimeAxisCursor1.PenColor = System.Drawing.SystemColors.Control;
			this.penTimeAxisCursor1.PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.penTimeAxisCursor1.PenWidth = 1;
			this.penTimeAxisCursor1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("penTimeAxisCursor1.RightToLeft")));
			this.penTimeAxisCursor1.Size = ((System.Drawing.Size)(resources.GetObject("penTimeAxisCursor1.Size")));
			this.penTimeAxisCursor1.TabIndex = ((int)(resources.GetObject("penTimeAxisCursor1.TabIndex")));
			this.penTimeAxisCursor1.Visible = ((bool)(resources.GetObject("penTimeAxisCursor1.Visible")));
			this.penTimeAxisCursor1.PenColorChanged += new aaPenEditor.PenColorChangedDelegate(this.PropertiesChanged);
			this.penTimeAxisCursor1.PenWidthChanged += new aaPenEditor.PenWidthChangedDelegate(this.PropertiesChanged);
			this.penTimeAxisCursor1.PenStyleChanged += new aaPenEditor.PenStyleChangedDelegate(this.PropertiesChanged);
			// 
			// tabColors
			// 
			this.tabColors.AccessibleDescription = resources.GetString("tabColors.AccessibleDescription");
			this.tabColors.AccessibleName = resources.GetString("tabColors.AccessibleName");
			this.tabColors.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tabColors.Anchor")));
			this.tabColors.AutoScroll = ((bool)(resources.GetObject("tabColors.AutoScroll")));
			this.tabColors.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("tabColors.AutoScrollMargin")));
			this.tabColors.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("tabColors.AutoScrollMinSize")));
			this.tabColors.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tabColors.BackgroundImage")));
			this.tabColors.Controls.Add(this.groupBoxPlot);
			this.tabColors.Controls.Add(this.groupBox9);
			this.tabColors.Controls.Add(this.btnLabelColor);
			this.tabColors.Controls.Add(this.lblTextColor);
			this.tabColors.Controls.Add(this.grpGrid);
			this.tabColors.Controls.Add(this.grpBorder);
			this.tabColors.Controls.Add(this.grpBackground);
			this.tabColors.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tabColors.Dock")));
			this.tabColors.Enabled = ((bool)(resources.GetObject("tabColors.Enabled")));
			this.tabColors.Font = ((System.Drawing.Font)(resources.GetObject("tabColors.Font")));
			this.tabColors.ImageIndex = ((int)(resources.GetObject("tabColors.ImageIndex")));
			this.tabColors.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tabColors.ImeMode")));
			this.tabColors.Location = ((System.Drawing.Point)(resources.GetObject("tabColors.Location")));
			this.tabColors.Name = "tabColors";
			this.tabColors.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tabColors.RightToLeft")));
			this.tabColors.Size = ((System.Drawing.Size)(resources.GetObject("tabColors.Size")));
			this.tabColors.TabIndex = ((int)(resources.GetObject("tabColors.TabIndex")));
			this.tabColors.Text = resources.GetString("tabColors.Text");
			this.tabColors.ToolTipText = resources.GetString("tabColors.ToolTipText");
			this.tabControlExtender.SetUserPainted(this.tabColors, true);
			this.tabColors.Visible = ((bool)(resources.GetObject("tabColors.Visible")));
			// 
			// groupBoxPlot
			// 
			this.groupBoxPlot.AccessibleDescription = resources.GetString("groupBoxPlot.AccessibleDescription");
			this.groupBoxPlot.AccessibleName = resources.GetString("groupBoxPlot.AccessibleName");
			this.groupBoxPlot.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("groupBoxPlot.Anchor")));
			this.groupBoxPlot.BackColor = System.Drawing.Color.Transparent;
			this.groupBoxPlot.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("groupBoxPlot.BackgroundImage")));
			this.groupBoxPlot.Controls.Add(this.btnTrendPlotGradientEndColor);
			this.groupBoxPlot.Controls.Add(this.btnTrendPlotColor);
			this.groupBoxPlot.Controls.Add(this.lblTrendPlotGradient);
			this.groupBoxPlot.Controls.Add(this.lstTrendPlotGradient);
			this.groupBoxPlot.Controls.Add(this.lblPlotGradientEndColor);
			this.groupBoxPlot.Controls.Add(this.lblTrendPlotColor);
			this.groupBoxPlot.Controls.Add(this.txtTrendPlotImage);
			this.groupBoxPlot.Controls.Add(this.btnBrowseTrendPlotImage);
			this.groupBoxPlot.Controls.Add(this.lblTrendPlotImage);
			this.groupBoxPlot.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("groupBoxPlot.Dock")));
			this.groupBoxPlot.Enabled = ((bool)(resources.GetObject("groupBoxPlot.Enabled")));
			this.groupBoxPlot.Font = ((System.Drawing.Font)(resources.GetObject("groupBoxPlot.Font")));
			this.groupBoxPlot.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("groupBoxPlot.ImeMode")));
			this.groupBoxPlot.Location = ((System.Drawing.Point)(resources.GetObject("groupBoxPlot.Location")));
			this.groupBoxPlot.Name = "groupBoxPlot";
			this.groupBoxPlot.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("groupBoxPlot.RightToLeft")));
			this.groupBoxPlot.Size = ((System.Drawing.Size)(resources.GetObject("groupBoxPlot.Size")));
			this.groupBoxPlot.TabIndex = ((int)(resources.GetObject("groupBoxPlot.TabIndex")));
			this.groupBoxPlot.TabStop = false;
			this.groupBoxPlot.Text = resources.GetString("groupBoxPlot.Text");
			this.groupBoxPlot.Visible = ((bool)(resources.GetObject("groupBoxPlot.Visible")));
			// 
			// btnTrendPlotGradientEndColor
			// 
			this.btnTrendPlotGradientEndColor.AccessibleDescription = resources.GetString("btnTrendPlotGradientEndColor.AccessibleDescription");
			this.btnTrendPlotGradientEndColor.AccessibleName = resources.GetString("btnTrendPlotGradientEndColor.AccessibleName");
			this.btnTrendPlotGradientEndColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnTrendPlotGradientEndColor.Anchor")));
			this.btnTrendPlotGradientEndColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnTrendPlotGradientEndColor.BackgroundImage")));
			this.btnTrendPlotGradientEndColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnTrendPlotGradientEndColor.Dock")));
			this.btnTrendPlotGradientEndColor.Enabled = ((bool)(resources.GetObject("btnTrendPlotGradientEndColor.Enabled")));
			this.btnTrendPlotGradientEndColor.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnTrendPlotGradientEndColor.FlatStyle")));
			this.btnTrendPlotGradientEndColor.Font = ((System.Drawing.Font)(resources.GetObject("btnTrendPlotGradientEndColor.Font")));
			this.btnTrendPlotGradientEndColor.Image = ((System.Drawing.Image)(resources.GetObject("btnTrendPlotGradientEndColor.Image")));
			this.btnTrendPlotGradientEndColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnTrendPlotGradientEndColor.ImageAlign")));
			this.btnTrendPlotGradientEndColor.ImageIndex = ((int)(resources.GetObject("btnTrendPlotGradientEndColor.ImageIndex")));
			this.btnTrendPlotGradientEndColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnTrendPlotGradientEndColor.ImeMode")));
			this.btnTrendPlotGradientEndColor.Location = ((System.Drawing.Point)(resources.GetObject("btnTrendPlotGradientEndColor.Location")));
			this.btnTrendPlotGradientEndColor.Name = "btnTrendPlotGradientEndColor";
			this.btnTrendPlotGradientEndColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnTrendPlotGradientEndColor.RightToLeft")));
			this.btnTrendPlotGradientEndColor.Size = ((System.Drawing.Size)(resources.GetObject("btnTrendPlotGradientEndColor.Size")));
			this.btnTrendPlotGradientEndColor.TabIndex = ((int)(resources.GetObject("btnTrendPlotGradientEndColor.TabIndex")));
			this.btnTrendPlotGradientEndColor.Text = resources.GetString("btnTrendPlotGradientEndColor.Text");
			this.btnTrendPlotGradientEndColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnTrendPlotGradientEndColor.TextAlign")));
			this.btnTrendPlotGradientEndColor.Visible = ((bool)(resources.GetObject("btnTrendPlotGradientEndColor.Visible")));
			this.btnTrendPlotGradientEndColor.BackColorChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// btnTrendPlotColor
			// 
			this.btnTrendPlotColor.AccessibleDescription = resources.GetString("btnTrendPlotColor.AccessibleDescription");
			this.btnTrendPlotColor.AccessibleName = resources.GetString("btnTrendPlotColor.AccessibleName");
			this.btnTrendPlotColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnTrendPlotColor.Anchor")));
			this.btnTrendPlotColor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnTrendPlotColor.BackgroundImage")));
			this.btnTrendPlotColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnTrendPlotColor.Dock")));
			this.btnTrendPlotColor.Enabled = ((bool)(resources.GetObject("btnTrendPlotColor.Enabled")));
			this.btnTrendPlotColor.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnTrendPlotColor.FlatStyle")));
			this.btnTrendPlotColor.Font = ((System.Drawing.Font)(resources.GetObject("btnTrendPlotColor.Font")));
			this.btnTrendPlotColor.Image = ((System.Drawing.Image)(resources.GetObject("btnTrendPlotColor.Image")));
			this.btnTrendPlotColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnTrendPlotColor.ImageAlign")));
			this.btnTrendPlotColor.ImageIndex = ((int)(resources.GetObject("btnTrendPlotColor.ImageIndex")));
			this.btnTrendPlotColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnTrendPlotColor.ImeMode")));
			this.btnTrendPlotColor.Location = ((System.Drawing.Point)(resources.GetObject("btnTrendPlotColor.Location")));
			this.btnTrendPlotColor.Name = "btnTrendPlotColor";
			this.btnTrendPlotColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnTrendPlotColor.RightToLeft")));
			this.btnTrendPlotColor.Size = ((System.Drawing.Size)(resources.GetObject("btnTrendPlotColor.Size")));
			this.btnTrendPlotColor.TabIndex = ((int)(resources.GetObject("btnTrendPlotColor.TabIndex")));
			this.btnTrendPlotColor.Text = resources.GetString("btnTrendPlotColor.Text");
			this.btnTrendPlotColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnTrendPlotColor.TextAlign")));
			this.btnTrendPlotColor.Visible = ((bool)(resources.GetObject("btnTrendPlotColor.Visible")));
			this.btnTrendPlotColor.BackColorChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// lblTrendPlotGradient
			// 
			this.lblTrendPlotGradient.AccessibleDescription = resources.GetString("lblTrendPlotGradient.AccessibleDescription");
			this.lblTrendPlotGradient.AccessibleName = resources.GetString("lblTrendPlotGradient.AccessibleName");
			this.lblTrendPlotGradient.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTrendPlotGradient.Anchor")));
			this.lblTrendPlotGradient.AutoSize = ((bool)(resources.GetObject("lblTrendPlotGradient.AutoSize")));
			this.lblTrendPlotGradient.BackColor = System.Drawing.Color.Transparent;
			this.lblTrendPlotGradient.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTrendPlotGradient.Dock")));
			this.lblTrendPlotGradient.Enabled = ((bool)(resources.GetObject("lblTrendPlotGradient.Enabled")));
			this.lblTrendPlotGradient.Font = ((System.Drawing.Font)(resources.GetObject("lblTrendPlotGradient.Font")));
			this.lblTrendPlotGradient.Image = ((System.Drawing.Image)(resources.GetObject("lblTrendPlotGradient.Image")));
			this.lblTrendPlotGradient.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTrendPlotGradient.ImageAlign")));
			this.lblTrendPlotGradient.ImageIndex = ((int)(resources.GetObject("lblTrendPlotGradient.ImageIndex")));
			this.lblTrendPlotGradient.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTrendPlotGradient.ImeMode")));
			this.lblTrendPlotGradient.Location = ((System.Drawing.Point)(resources.GetObject("lblTrendPlotGradient.Location")));
			this.lblTrendPlotGradient.Name = "lblTrendPlotGradient";
			this.lblTrendPlotGradient.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTrendPlotGradient.RightToLeft")));
			this.lblTrendPlotGradient.Size = ((System.Drawing.Size)(resources.GetObject("lblTrendPlotGradient.Size")));
			this.lblTrendPlotGradient.TabIndex = ((int)(resources.GetObject("lblTrendPlotGradient.TabIndex")));
			this.lblTrendPlotGradient.Text = resources.GetString("lblTrendPlotGradient.Text");
			this.lblTrendPlotGradient.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTrendPlotGradient.TextAlign")));
			this.lblTrendPlotGradient.Visible = ((bool)(resources.GetObject("lblTrendPlotGradient.Visible")));
			// 
			// lstTrendPlotGradient
			// 
			this.lstTrendPlotGradient.AccessibleDescription = resources.GetString("lstTrendPlotGradient.AccessibleDescription");
			this.lstTrendPlotGradient.AccessibleName = resources.GetString("lstTrendPlotGradient.AccessibleName");
			this.lstTrendPlotGradient.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lstTrendPlotGradient.Anchor")));
			this.lstTrendPlotGradient.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lstTrendPlotGradient.BackgroundImage")));
			this.lstTrendPlotGradient.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lstTrendPlotGradient.Dock")));
			this.lstTrendPlotGradient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.lstTrendPlotGradient.Enabled = ((bool)(resources.GetObject("lstTrendPlotGradient.Enabled")));
			this.lstTrendPlotGradient.Font = ((System.Drawing.Font)(resources.GetObject("lstTrendPlotGradient.Font")));
			this.lstTrendPlotGradient.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lstTrendPlotGradient.ImeMode")));
			this.lstTrendPlotGradient.IntegralHeight = ((bool)(resources.GetObject("lstTrendPlotGradient.IntegralHeight")));
			this.lstTrendPlotGradient.ItemHeight = ((int)(resources.GetObject("lstTrendPlotGradient.ItemHeight")));
			this.lstTrendPlotGradient.Location = ((System.Drawing.Point)(resources.GetObject("lstTrendPlotGradient.Location")));
			this.lstTrendPlotGradient.MaxDropDownItems = ((int)(resources.GetObject("lstTrendPlotGradient.MaxDropDownItems")));
			this.lstTrendPlotGradient.MaxLength = ((int)(resources.GetObject("lstTrendPlotGradient.MaxLength")));
			this.lstTrendPlotGradient.Name = "lstTrendPlotGradient";
			this.lstTrendPlotGradient.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lstTrendPlotGradient.RightToLeft")));
			this.lstTrendPlotGradient.Size = ((System.Drawing.Size)(resources.GetObject("lstTrendPlotGradient.Size")));
			this.lstTrendPlotGradient.TabIndex = ((int)(resources.GetObject("lstTrendPlotGradient.TabIndex")));
			this.lstTrendPlotGradient.Text = resources.GetString("lstTrendPlotGradient.Text");
			this.lstTrendPlotGradient.Visible = ((bool)(resources.GetObject("lstTrendPlotGradient.Visible")));
			this.lstTrendPlotGradient.SelectedIndexChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// lblPlotGradientEndColor
			// 
			this.lblPlotGradientEndColor.AccessibleDescription = resources.GetString("lblPlotGradientEndColor.AccessibleDescription");
			this.lblPlotGradientEndColor.AccessibleName = resources.GetString("lblPlotGradientEndColor.AccessibleName");
			this.lblPlotGradientEndColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblPlotGradientEndColor.Anchor")));
			this.lblPlotGradientEndColor.AutoSize = ((bool)(resources.GetObject("lblPlotGradientEndColor.AutoSize")));
			this.lblPlotGradientEndColor.BackColor = System.Drawing.Color.Transparent;
			this.lblPlotGradientEndColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblPlotGradientEndColor.Dock")));
			this.lblPlotGradientEndColor.Enabled = ((bool)(resources.GetObject("lblPlotGradientEndColor.Enabled")));
			this.lblPlotGradientEndColor.Font = ((System.Drawing.Font)(resources.GetObject("lblPlotGradientEndColor.Font")));
			this.lblPlotGradientEndColor.Image = ((System.Drawing.Image)(resources.GetObject("lblPlotGradientEndColor.Image")));
			this.lblPlotGradientEndColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPlotGradientEndColor.ImageAlign")));
			this.lblPlotGradientEndColor.ImageIndex = ((int)(resources.GetObject("lblPlotGradientEndColor.ImageIndex")));
			this.lblPlotGradientEndColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblPlotGradientEndColor.ImeMode")));
			this.lblPlotGradientEndColor.Location = ((System.Drawing.Point)(resources.GetObject("lblPlotGradientEndColor.Location")));
			this.lblPlotGradientEndColor.Name = "lblPlotGradientEndColor";
			this.lblPlotGradientEndColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblPlotGradientEndColor.RightToLeft")));
			this.lblPlotGradientEndColor.Size = ((System.Drawing.Size)(resources.GetObject("lblPlotGradientEndColor.Size")));
			this.lblPlotGradientEndColor.TabIndex = ((int)(resources.GetObject("lblPlotGradientEndColor.TabIndex")));
			this.lblPlotGradientEndColor.Text = resources.GetString("lblPlotGradientEndColor.Text");
			this.lblPlotGradientEndColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblPlotGradientEndColor.TextAlign")));
			this.lblPlotGradientEndColor.Visible = ((bool)(resources.GetObject("lblPlotGradientEndColor.Visible")));
			// 
			// lblTrendPlotColor
			// 
			this.lblTrendPlotColor.AccessibleDescription = resources.GetString("lblTrendPlotColor.AccessibleDescription");
			this.lblTrendPlotColor.AccessibleName = resources.GetString("lblTrendPlotColor.AccessibleName");
			this.lblTrendPlotColor.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTrendPlotColor.Anchor")));
			this.lblTrendPlotColor.AutoSize = ((bool)(resources.GetObject("lblTrendPlotColor.AutoSize")));
			this.lblTrendPlotColor.BackColor = System.Drawing.Color.Transparent;
			this.lblTrendPlotColor.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTrendPlotColor.Dock")));
			this.lblTrendPlotColor.Enabled = ((bool)(resources.GetObject("lblTrendPlotColor.Enabled")));
			this.lblTrendPlotColor.Font = ((System.Drawing.Font)(resources.GetObject("lblTrendPlotColor.Font")));
			this.lblTrendPlotColor.Image = ((System.Drawing.Image)(resources.GetObject("lblTrendPlotColor.Image")));
			this.lblTrendPlotColor.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTrendPlotColor.ImageAlign")));
			this.lblTrendPlotColor.ImageIndex = ((int)(resources.GetObject("lblTrendPlotColor.ImageIndex")));
			this.lblTrendPlotColor.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTrendPlotColor.ImeMode")));
			this.lblTrendPlotColor.Location = ((System.Drawing.Point)(resources.GetObject("lblTrendPlotColor.Location")));
			this.lblTrendPlotColor.Name = "lblTrendPlotColor";
			this.lblTrendPlotColor.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTrendPlotColor.RightToLeft")));
			this.lblTrendPlotColor.Size = ((System.Drawing.Size)(resources.GetObject("lblTrendPlotColor.Size")));
			this.lblTrendPlotColor.TabIndex = ((int)(resources.GetObject("lblTrendPlotColor.TabIndex")));
			this.lblTrendPlotColor.Text = resources.GetString("lblTrendPlotColor.Text");
			this.lblTrendPlotColor.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTrendPlotColor.TextAlign")));
			this.lblTrendPlotColor.Visible = ((bool)(resources.GetObject("lblTrendPlotColor.Visible")));
			// 
			// txtTrendPlotImage
			// 
			this.txtTrendPlotImage.AccessibleDescription = resources.GetString("txtTrendPlotImage.AccessibleDescription");
			this.txtTrendPlotImage.AccessibleName = resources.GetString("txtTrendPlotImage.AccessibleName");
			this.txtTrendPlotImage.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("txtTrendPlotImage.Anchor")));
			this.txtTrendPlotImage.AutoSize = ((bool)(resources.GetObject("txtTrendPlotImage.AutoSize")));
			this.txtTrendPlotImage.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("txtTrendPlotImage.BackgroundImage")));
			this.txtTrendPlotImage.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("txtTrendPlotImage.Dock")));
			this.txtTrendPlotImage.Enabled = ((bool)(resources.GetObject("txtTrendPlotImage.Enabled")));
			this.txtTrendPlotImage.Font = ((System.Drawing.Font)(resources.GetObject("txtTrendPlotImage.Font")));
			this.txtTrendPlotImage.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("txtTrendPlotImage.ImeMode")));
			this.txtTrendPlotImage.Location = ((System.Drawing.Point)(resources.GetObject("txtTrendPlotImage.Location")));
			this.txtTrendPlotImage.MaxLength = ((int)(resources.GetObject("txtTrendPlotImage.MaxLength")));
			this.txtTrendPlotImage.Multiline = ((bool)(resources.GetObject("txtTrendPlotImage.Multiline")));
			this.txtTrendPlotImage.Name = "txtTrendPlotImage";
			this.txtTrendPlotImage.PasswordChar = ((char)(resources.GetObject("txtTrendPlotImage.PasswordChar")));
			this.txtTrendPlotImage.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("txtTrendPlotImage.RightToLeft")));
			this.txtTrendPlotImage.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("txtTrendPlotImage.ScrollBars")));
			this.txtTrendPlotImage.Size = ((System.Drawing.Size)(resources.GetObject("txtTrendPlotImage.Size")));
			this.txtTrendPlotImage.TabIndex = ((int)(resources.GetObject("txtTrendPlotImage.TabIndex")));
			this.txtTrendPlotImage.Text = resources.GetString("txtTrendPlotImage.Text");
			this.txtTrendPlotImage.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("txtTrendPlotImage.TextAlign")));
			this.txtTrendPlotImage.Visible = ((bool)(resources.GetObject("txtTrendPlotImage.Visible")));
			this.txtTrendPlotImage.WordWrap = ((bool)(resources.GetObject("txtTrendPlotImage.WordWrap")));
			this.txtTrendPlotImage.TextChanged += new System.EventHandler(this.PropertiesChanged);
			// 
			// btnBrowseTrendPlotImage
			// 
			this.btnBrowseTrendPlotImage.AccessibleDescription = resources.GetString("btnBrowseTrendPlotImage.AccessibleDescription");
			this.btnBrowseTrendPlotImage.AccessibleName = resources.GetString("btnBrowseTrendPlotImage.AccessibleName");
		}
	}
}
