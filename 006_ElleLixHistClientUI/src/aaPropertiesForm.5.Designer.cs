#pragma warning disable 1591

namespace ElleLix.HistClient.UI
{
    partial class aaPropertiesForm
    {
        private void InitializeComponentPart6()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(aaPropertiesForm));
            //
            // lblTargetRegionOpacity
            //
            this.lblTargetRegionOpacity.TabIndex = ((int)(resources.GetObject("lblTargetRegionOpacity.TabIndex")));
            this.lblTargetRegionOpacity.Text = resources.GetString("lblTargetRegionOpacity.Text");
            this.lblTargetRegionOpacity.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTargetRegionOpacity.TextAlign")));
            this.lblTargetRegionOpacity.Visible = ((bool)(resources.GetObject("lblTargetRegionOpacity.Visible")));
            //
            // cboTargetRegionExcursionAnnunciationType
            //
            this.cboTargetRegionExcursionAnnunciationType.AccessibleDescription = resources.GetString("cboTargetRegionExcursionAnnunciationType.AccessibleDescription");
            this.cboTargetRegionExcursionAnnunciationType.AccessibleName = resources.GetString("cboTargetRegionExcursionAnnunciationType.AccessibleName");
            this.cboTargetRegionExcursionAnnunciationType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.Anchor")));
            this.cboTargetRegionExcursionAnnunciationType.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.BackgroundImage")));
            this.cboTargetRegionExcursionAnnunciationType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.Dock")));
            this.cboTargetRegionExcursionAnnunciationType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTargetRegionExcursionAnnunciationType.Enabled = ((bool)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.Enabled")));
            this.cboTargetRegionExcursionAnnunciationType.Font = ((System.Drawing.Font)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.Font")));
            this.cboTargetRegionExcursionAnnunciationType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.ImeMode")));
            this.cboTargetRegionExcursionAnnunciationType.IntegralHeight = ((bool)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.IntegralHeight")));
            this.cboTargetRegionExcursionAnnunciationType.ItemHeight = ((int)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.ItemHeight")));
            this.cboTargetRegionExcursionAnnunciationType.Location = ((System.Drawing.Point)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.Location")));
            this.cboTargetRegionExcursionAnnunciationType.MaxDropDownItems = ((int)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.MaxDropDownItems")));
            this.cboTargetRegionExcursionAnnunciationType.MaxLength = ((int)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.MaxLength")));
            this.cboTargetRegionExcursionAnnunciationType.Name = "cboTargetRegionExcursionAnnunciationType";
            this.cboTargetRegionExcursionAnnunciationType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.RightToLeft")));
            this.cboTargetRegionExcursionAnnunciationType.Size = ((System.Drawing.Size)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.Size")));
            this.cboTargetRegionExcursionAnnunciationType.TabIndex = ((int)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.TabIndex")));
            this.cboTargetRegionExcursionAnnunciationType.Text = resources.GetString("cboTargetRegionExcursionAnnunciationType.Text");
            this.cboTargetRegionExcursionAnnunciationType.Visible = ((bool)(resources.GetObject("cboTargetRegionExcursionAnnunciationType.Visible")));
            //
            // lblTargetRegionExcursionAnnunciationType
            //
            this.lblTargetRegionExcursionAnnunciationType.AccessibleDescription = resources.GetString("lblTargetRegionExcursionAnnunciationType.AccessibleDescription");
            this.lblTargetRegionExcursionAnnunciationType.AccessibleName = resources.GetString("lblTargetRegionExcursionAnnunciationType.AccessibleName");
            this.lblTargetRegionExcursionAnnunciationType.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.Anchor")));
            this.lblTargetRegionExcursionAnnunciationType.AutoSize = ((bool)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.AutoSize")));
            this.lblTargetRegionExcursionAnnunciationType.BackColor = System.Drawing.Color.Transparent;
            this.lblTargetRegionExcursionAnnunciationType.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.Dock")));
            this.lblTargetRegionExcursionAnnunciationType.Enabled = ((bool)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.Enabled")));
            this.lblTargetRegionExcursionAnnunciationType.Font = ((System.Drawing.Font)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.Font")));
            this.lblTargetRegionExcursionAnnunciationType.Image = ((System.Drawing.Image)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.Image")));
            this.lblTargetRegionExcursionAnnunciationType.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.ImageAlign")));
            this.lblTargetRegionExcursionAnnunciationType.ImageIndex = ((int)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.ImageIndex")));
            this.lblTargetRegionExcursionAnnunciationType.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.ImeMode")));
            this.lblTargetRegionExcursionAnnunciationType.Location = ((System.Drawing.Point)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.Location")));
            this.lblTargetRegionExcursionAnnunciationType.Name = "lblTargetRegionExcursionAnnunciationType";
            this.lblTargetRegionExcursionAnnunciationType.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.RightToLeft")));
            this.lblTargetRegionExcursionAnnunciationType.Size = ((System.Drawing.Size)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.Size")));
            this.lblTargetRegionExcursionAnnunciationType.TabIndex = ((int)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.TabIndex")));
            this.lblTargetRegionExcursionAnnunciationType.Text = resources.GetString("lblTargetRegionExcursionAnnunciationType.Text");
            this.lblTargetRegionExcursionAnnunciationType.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.TextAlign")));
            this.lblTargetRegionExcursionAnnunciationType.Visible = ((bool)(resources.GetObject("lblTargetRegionExcursionAnnunciationType.Visible")));
            //
            // numMarkerSize
            //
            this.numMarkerSize.AccessibleDescription = resources.GetString("numMarkerSize.AccessibleDescription");
            this.numMarkerSize.AccessibleName = resources.GetString("numMarkerSize.AccessibleName");
            this.numMarkerSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("numMarkerSize.Anchor")));
            this.numMarkerSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("numMarkerSize.Dock")));
            this.numMarkerSize.Enabled = ((bool)(resources.GetObject("numMarkerSize.Enabled")));
            this.numMarkerSize.Font = ((System.Drawing.Font)(resources.GetObject("numMarkerSize.Font")));
            this.numMarkerSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("numMarkerSize.ImeMode")));
            this.numMarkerSize.Location = ((System.Drawing.Point)(resources.GetObject("numMarkerSize.Location")));
            this.numMarkerSize.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numMarkerSize.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMarkerSize.Name = "numMarkerSize";
            this.numMarkerSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("numMarkerSize.RightToLeft")));
            this.numMarkerSize.Size = ((System.Drawing.Size)(resources.GetObject("numMarkerSize.Size")));
            this.numMarkerSize.TabIndex = ((int)(resources.GetObject("numMarkerSize.TabIndex")));
            this.numMarkerSize.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("numMarkerSize.TextAlign")));
            this.numMarkerSize.ThousandsSeparator = ((bool)(resources.GetObject("numMarkerSize.ThousandsSeparator")));
            this.numMarkerSize.UpDownAlign = ((System.Windows.Forms.LeftRightAlignment)(resources.GetObject("numMarkerSize.UpDownAlign")));
            this.numMarkerSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMarkerSize.Visible = ((bool)(resources.GetObject("numMarkerSize.Visible")));
            this.numMarkerSize.ValueChanged += new System.EventHandler(this.PropertiesChanged);
            //
            // lblMarkerSize
            //
            this.lblMarkerSize.AccessibleDescription = resources.GetString("lblMarkerSize.AccessibleDescription");
            this.lblMarkerSize.AccessibleName = resources.GetString("lblMarkerSize.AccessibleName");
            this.lblMarkerSize.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblMarkerSize.Anchor")));
            this.lblMarkerSize.AutoSize = ((bool)(resources.GetObject("lblDataPointLabels.AutoSize")));
            this.lblMarkerSize.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblMarkerSize.Dock")));
            this.lblMarkerSize.Enabled = ((bool)(resources.GetObject("lblMarkerSize.Enabled")));
            this.lblMarkerSize.Font = ((System.Drawing.Font)(resources.GetObject("lblMarkerSize.Font")));
            this.lblMarkerSize.Image = ((System.Drawing.Image)(resources.GetObject("lblMarkerSize.Image")));
            this.lblMarkerSize.ImageIndex = ((int)(resources.GetObject("lblMarkerSize.ImageIndex")));
            this.lblMarkerSize.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblMarkerSize.ImeMode")));
            this.lblMarkerSize.Location = ((System.Drawing.Point)(resources.GetObject("lblMarkerSize.Location")));
            this.lblMarkerSize.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblMarkerSize.RightToLeft")));
            this.lblMarkerSize.Size = ((System.Drawing.Size)(resources.GetObject("lblMarkerSize.Size")));
            this.lblMarkerSize.TabIndex = ((int)(resources.GetObject("lblMarkerSize.TabIndex")));
            this.lblMarkerSize.Text = resources.GetString("lblMarkerSize.Text");
            this.lblMarkerSize.Visible = ((bool)(resources.GetObject("lblMarkerSize.Visible")));
            this.lblMarkerSize.BackColor = System.Drawing.Color.Transparent;
            this.lblMarkerSize.Name = "lblMarkerSize";
            //
            // aaPropertiesForm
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
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.tabControlProperties);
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
            this.Name = "aaPropertiesForm";
            this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
            this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
            this.Text = resources.GetString("$this.Text");
            this.Load += new System.EventHandler(this.aaPropertiesForm_Load);
            this.tabGeneral.ResumeLayout(false);
            this.grpBoxLive.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudRefreshIntervalCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudLiveModeIntervalMS)).EndInit();
            this.groupBox3D.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudPerspective)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudElevation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudRotation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPointGapDepth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudPointDepth)).EndInit();
            this.groupBoxPrinting.ResumeLayout(false);
            this.groupBoxFont.ResumeLayout(false);
            this.tabAnnotations.ResumeLayout(false);
            this.groupAnnotations.ResumeLayout(false);
            this.tabAxes.ResumeLayout(false);
            this.groupBox8.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudValueAxisGridLinesPerValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudValueAxisValues)).EndInit();
            this.groupBox7.ResumeLayout(false);
            this.grpXTimeAxis.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeAxisValues)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeAxisGridLinesPerValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeAxisZoomOutPercentage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTimeAxisPanPercentage)).EndInit();
            this.grpXValueAxis.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudXAxisGridLinesPerValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudXAxisValues)).EndInit();
            this.tabColors.ResumeLayout(false);
            this.groupBoxPlot.ResumeLayout(false);
            this.groupBox9.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudHighlightShadowOffset)).EndInit();
            this.grpBackground.ResumeLayout(false);
            this.tabLimits.ResumeLayout(false);
            this.groupLoLoLimit.ResumeLayout(false);
            this.groupLoLimit.ResumeLayout(false);
            this.groupHiLimit.ResumeLayout(false);
            this.groupHiHiLimit.ResumeLayout(false);
            this.tabControlProperties.ResumeLayout(false);
            this.tabXYScatterPlot.ResumeLayout(false);
            this.grpTraceGradient.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudTraceGradientEndingPercent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudTraceGradientStartingPercent)).EndInit();
            this.grpDataPointLabeling.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudDataPointLabels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMarkerSize)).EndInit();
            this.tabTargetRegions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudTargetRegionOpacity)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

#pragma warning restore 1591
