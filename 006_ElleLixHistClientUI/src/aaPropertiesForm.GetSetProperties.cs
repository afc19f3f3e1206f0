/*
 * Copies a chart control's display settings into the dialog's controls and writes them back. When
 * the form loads, GetProperties fills every control from Trend. When OK or Apply is clicked,
 * SetProperties validates the input and then writes every value back to the chart between
 * UndoConsolidationStart and UndoConsolidationEnd. Trend must be assigned before the form loads,
 * because GetProperties dereferences it with no null check. The TrendFont field holds the font
 * picked in the dialog until it is applied. PropertiesChanged and SetXYScatterPlotEnables
 * recompute which controls are enabled from the checkbox states and the chart type.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using ElleLix.Diagnostics;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    internal partial class aaPropertiesForm : Form
    {
        #region Public Properties

        /// <summary>
        /// Assigning a non-null chart attaches Trend_OnChartTypeChanged, so the scatter-plot
        /// enables follow chart type changes while the dialog is open. Assigning null stores the
        /// null and attaches nothing.
        /// </summary>
        public aaChartControl Trend
        {
            get { return m_trend; }
            set
            {
                m_trend = value;
                if (m_trend != null)
                {
                    m_trend.OnChartTypeChanged += new aaChartControl.ChartTypeChangedDelegate(Trend_OnChartTypeChanged);
                }
            }
        }

        /// <summary>
        /// Holds the dialog's pending font. GetProperties seeds it, SetFonts replaces it when the
        /// user confirms a choice, and SetProperties pushes it to the chart.
        /// </summary>
        public Font TrendFont
        {
            get
            {
                return trendFont;
            }
            set
            {
                trendFont = value;
            }
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Copies every chart property into its control, then runs the enable logic so the enabled
        /// states match the loaded values.
        /// </summary>
        private void GetProperties()
        {
            hihiLimit.Limit = Trend.HiHiLimit;
            hiLimit.Limit = Trend.HiLimit;
            loLimit.Limit = Trend.LoLimit;
            loloLimit.Limit = Trend.LoLoLimit;
            chkShowLimits.Checked = Trend.LimitsVisible;
            // Calls the handler directly because setting Checked to the value it already has
            // raises no CheckedChanged, so the limit groups would otherwise keep their designer
            // enable state.
            chkShowLimits_CheckedChanged(null, null);

            try
            {
                // The chart stores milliseconds and the box shows seconds, so 2500 ms appears as
                // 2.5. A value outside the box's Minimum and Maximum throws, and the catch below
                // then skips the rest of this block.
                nudLiveModeIntervalMS.Value = (decimal)((double)Trend.LiveModeIntervalMS / 1000);
                // A positive count means the whole chart is redrawn every N intervals, so the box
                // is filled and enabled. A count of zero or less shows 100 and leaves Enabled
                // unchanged.
                if (Trend.LiveModeRefreshEntireChartIntervalCount > 0)
                {
                    nudRefreshIntervalCount.Value = (decimal)Trend.LiveModeRefreshEntireChartIntervalCount;
                    nudRefreshIntervalCount.Enabled = true;
                }
                else
                {
                    // Default value 100 when incremental refresh is off 
                    nudRefreshIntervalCount.Value = 100;
                }
                // The checkbox mirrors the box's enabled state. PropertiesChanged later drives
                // Enabled from this checkbox, so the two stay in step.
                chkRefreshEntireChart.Checked = nudRefreshIntervalCount.Enabled;
            }
            catch (Exception ex)
            {
                // Only a warning is logged, and loading continues with the remaining properties.
                Logger.LogWarning(string.Format("Error in RefreshIntervalCount : {0}", ex.Message));
            }
                                                                              
            // These assignments sit outside any try, so an out-of-range chart value throws out of
            // GetProperties and so out of the Load handler.
            nudElevation.Value = (decimal)Trend.Elevation3D;
            nudRotation.Value = (decimal)Trend.Rotation3D;
            nudPerspective.Value = (decimal)Trend.Perspective3D;
            chkRightAngledAxes.Checked = Trend.RightAngledAxes3D;
            nudPointDepth.Value = (decimal)Trend.PointDepth3D;
            nudPointGapDepth.Value = (decimal)Trend.PointGapDepth3D;

            txtPrintTitle.Text = Trend.PrintTitle;
            chkPrintTitleVisible.Checked = Trend.PrintTitleVisible;
            // The checkbox is phrased as suppression, so it holds the inverse of
            // PrintTrendItemsList, and SetProperties inverts it back.
            chkSuppressTagListInPrint.Checked = !Trend.PrintTrendItemsList;

            // Shows the font as "Name, Size", for example a 8.25 point font as "<name>, 8.25".
            // When the chart has no font, Control.DefaultFont is used for both the text and
            // TrendFont.
            if (Trend.TrendFont != null)
            {
                txtFont.Text = Trend.TrendFont.Name + ", " + Trend.TrendFont.Size.ToString();
                TrendFont = Trend.TrendFont;
            }
            else
            {
                txtFont.Text = Control.DefaultFont.Name + ", " + Control.DefaultFont.Size.ToString();
                TrendFont = Control.DefaultFont;
            }

            nudTimeAxisGridLinesPerValue.Value = (decimal)Trend.NumTimeAxisGridPerValue;
            nudTimeAxisValues.Value = (decimal)Trend.NumTimeAxisValues;
            nudValueAxisGridLinesPerValue.Value = (decimal)Trend.NumValueAxisGridPerValue;
            nudValueAxisValues.Value = (decimal)Trend.NumValueAxisValues;
            nudTimeAxisPanPercentage.Value = (decimal)Trend.PanPercentage;
            nudTimeAxisZoomOutPercentage.Value = (decimal)Trend.TimeAxisZoomOutPercentage;

            // The grid handlers only call PropertiesChanged; they are invoked here so their logic
            // runs once after loading.
            chkShowHorizontalGrid_CheckedChanged(null, null);
            chkShowVerticalGrid_CheckedChanged(null, null);

            btnLabelColor.BackColor = Trend.TimeAxisLabelColor;

            btnTrendBackColor.BackColor = Trend.BackgroundColor;
            btnTrendBackGradientEndColor.BackColor = Trend.BackGradientEndColor;
            txtTrendBackImage.Text = Trend.BackImage;

            // DisplayMember and ValueMember are set before DataSource, so the binding uses each
            // pair's String for the text and its Object for the value. SelectedValue then picks
            // the pair whose Object equals the chart's gradient.
            lstTrendBackGradient.DisplayMember = "String";
            lstTrendBackGradient.ValueMember = "Object";
            lstTrendBackGradient.DataSource = aaChartControl.GetGradientTypes();
            lstTrendBackGradient.SelectedValue = Trend.BackGradient;

            btnTrendPlotColor.BackColor = Trend.PlotColor;
            btnTrendPlotGradientEndColor.BackColor = Trend.PlotGradientEndColor;
            txtTrendPlotImage.Text = Trend.PlotImage;

            lstTrendPlotGradient.DisplayMember = "String";
            lstTrendPlotGradient.ValueMember = "Object";
            // The plot list is bound to its own result from GetGradientTypes, called separately
            // from the background list's.
            lstTrendPlotGradient.DataSource = aaChartControl.GetGradientTypes();
            lstTrendPlotGradient.SelectedValue = Trend.PlotGradient;


            // The pen editors take color, width and style separately, for both the border and the
            // grid.
            borderPen.PenColor = Trend.BorderColor;
            borderPen.PenWidth = Trend.BorderWidth;
            borderPen.PenStyle = Trend.BorderStyle;
            gridPen.PenColor = Trend.GridColor;
            gridPen.PenWidth = Trend.GridWidth;
            gridPen.PenStyle = Trend.GridStyle;

            btnHighlightShadowColor.BackColor = Trend.HighlightColor;
            nudHighlightShadowOffset.Value = (decimal)Trend.HighlightPenWidth;

            chkRetrieveAnnotations.Checked = Trend.RetrieveAnnotations;
            rbShowAnnotationsForAllTags.Checked = Trend.ShowAnnotationsForAllTags;
            chkShowPublicAnnotations.Checked = Trend.PublicAnnotationsVisible;
            chkShowAnnotationsForAllUsers.Checked = Trend.ShowAnnotationsForAllUsers;
            // Enables or disables the annotation group to match the loaded checkbox, for the same
            // reason as the limits call above.
            chkRetrieveAnnotations_CheckedChanged(null, null);

            // Cursor pens are passed as whole PenProperties values, not split into parts like the
            // border and grid pens.
            penTimeAxisCursor1.PenProperties = Trend.TimeAxisCursor1Pen;
            penTimeAxisCursor2.PenProperties = Trend.TimeAxisCursor2Pen;
            btnDeltaCursorColor.BackColor = Trend.DeltaCursorColor;
            penValueAxisCursor1.PenProperties = Trend.ValueAxisCursor1Pen;
            penValueAxisCursor2.PenProperties = Trend.ValueAxisCursor2Pen;

            nudXAxisValues.Value = (decimal)Trend.NumXValueAxisLabels;
            nudXAxisGridLinesPerValue.Value = (decimal)Trend.NumXValueAxisGridLinesPerLabel;
            
            //
            //Data Point Labeling
            //
            aaStringObjectPair[] DataPointLabelTypes = {
                new aaStringObjectPair(s_localizer.GetString("aaTrend_DataPointLabelingType.StartEndMarkerOnly"), aaDataPointLabelingType.StartEndMarkerOnly),
                new aaStringObjectPair(s_localizer.GetString("aaTrend_DataPointLabelingType.TimeLabelsOnCurrentTag"), aaDataPointLabelingType.TimeLabelsOnCurrentTag),
                new aaStringObjectPair(s_localizer.GetString("aaTrend_DataPointLabelingType.StartMarkerOnly"), aaDataPointLabelingType.StartMarkerOnly),
                new aaStringObjectPair(s_localizer.GetString("aaTrend_DataPointLabelingType.EndMarkerOnly"), aaDataPointLabelingType.EndMarkerOnly),
                new aaStringObjectPair(s_localizer.GetString("aaTrend_DataPointLabelingType.NoMarkerOrTimeLabels"), aaDataPointLabelingType.NoMarkerOrTimeLabels)            
            };

            // The list shows the five labeling types in the order of the array above, with
            // localized text from s_localizer, and its value is the enum itself.
            cboDataPointLabelType.DisplayMember = "String";
            cboDataPointLabelType.ValueMember = "Object";
            cboDataPointLabelType.DataSource = DataPointLabelTypes;
            cboDataPointLabelType.SelectedValue = Trend.DataPointLabelType;
            
            nudDataPointLabels.Value = (decimal)Trend.NumDataPointLabels;
            numMarkerSize.Value = (decimal)Trend.NumMarkerSizes;
            
            //
            //Trace Coloring
            //
            aaStringObjectPair[] TraceGradientTypes = {
                new aaStringObjectPair(s_localizer.GetString("aaTrend_TraceGradientType.None"), aaTraceGradientType.None),
                new aaStringObjectPair(s_localizer.GetString("aaTrend_TraceGradientType.OpacityGradient"), aaTraceGradientType.OpacityGradient)
            };

            // Only two trace gradient types are offered. A chart value matching neither pair
            // leaves the selection unchanged.
            cboTraceGradientType.DisplayMember = "String";
            cboTraceGradientType.ValueMember = "Object";
            cboTraceGradientType.DataSource = TraceGradientTypes;
            cboTraceGradientType.SelectedValue = Trend.TraceGradientType;

            // These percentages are assigned without an explicit cast, because an int converts
            // implicitly to decimal.
            nudTraceGradientStartingPercent.Value = Trend.TraceGradientStartingPercentage;
            nudTraceGradientEndingPercent.Value = Trend.TraceGradientEndingPercentage;
            
            //
            //Target Region
            //
            chkAlwaysUseFull.Checked = Trend.AlwaysUseFullForXYScatterPlots;
            nudTargetRegionOpacity.Value = (decimal)Trend.TargetRegionOpacity;

            aaStringObjectPair[] TargetRegionExcursionTypes = {
                new aaStringObjectPair(s_localizer.GetString("aaTrend_TargetRegionExcursionType.None"), aaTargetRegionExcursionType.None),
                new aaStringObjectPair(s_localizer.GetString("aaTrend_TargetRegionExcursionType.ShowWithSpecialColor"), aaTargetRegionExcursionType.ShowWithSpecialColor)                
            };

            // Bound the same way as the other combo boxes, pairing each localized excursion label
            // with its enum value.
            cboTargetRegionExcursionAnnunciationType.DisplayMember = "String";
            cboTargetRegionExcursionAnnunciationType.ValueMember = "Object";
            cboTargetRegionExcursionAnnunciationType.DataSource = TargetRegionExcursionTypes;
            cboTargetRegionExcursionAnnunciationType.SelectedValue = Trend.TargetRegionExcursionType;

            btnTargetRegionXYScatterPlotExcursionColor.BackColor = Trend.TargetRegionExcursionColor;
            // Runs last, so the scatter-plot enables and the checkbox-driven enables reflect every
            // value loaded above.
            SetXYScatterPlotEnables();
            PropertiesChanged(null, null);
        }

        /// <summary>
        /// Each validation failure sets DialogResult to None and returns before any property is
        /// written, which keeps a modal dialog open and leaves the chart untouched.
        /// </summary>
        private void SetProperties()
        {
            if (!aaUtilities.ValidateImageFile(txtTrendBackImage))
            {
                DialogResult = DialogResult.None;
                return;
            }
            if (!aaUtilities.ValidateImageFile(txtTrendPlotImage))
            {
                DialogResult = DialogResult.None;
                return;
            }
            // Unlike the image checks, a true result here is what stops the save.
            if (aaUtilities.CheckNumericLimits(this))
            {
                DialogResult = DialogResult.None;
                return;
			}
            // Every property write below sits between this call and UndoConsolidationEnd, which
            // receives the flag returned here.
            Boolean bUndo = Trend.UndoConsolidationStart();
            Trend.HiHiLimit = hihiLimit.Limit;
            Trend.HiLimit = hiLimit.Limit;
            Trend.LoLimit = loLimit.Limit;
            Trend.LoLoLimit = loloLimit.Limit;
            Trend.LimitsVisible = chkShowLimits.Checked;
            // Converts seconds back to milliseconds: 2.5 becomes 2500. The int cast truncates any
            // fraction of a millisecond.
            Trend.LiveModeIntervalMS = (int)((double)nudLiveModeIntervalMS.Value * (double)1000);

            //if refresh Interval Count is pre-defined, then set the related property
            if (nudRefreshIntervalCount.Enabled)
            {
                Trend.LiveModeRefreshEntireChartIntervalCount = (int)nudRefreshIntervalCount.Value;
            }
            else
            {
                //if refresh Interval Count is not enabled, then set the default value 0
                Trend.LiveModeRefreshEntireChartIntervalCount = 0;
            }

            // Each decimal box value is cast to int, which drops any fractional part the box
            // allows.
            Trend.Elevation3D = (int)nudElevation.Value;
            Trend.Rotation3D = (int)nudRotation.Value;
            Trend.Perspective3D = (int)nudPerspective.Value;
            Trend.RightAngledAxes3D = chkRightAngledAxes.Checked;
            Trend.PointDepth3D = (int)nudPointDepth.Value;
            Trend.PointGapDepth3D = (int)nudPointGapDepth.Value;

            Trend.PrintTitle = txtPrintTitle.Text;
            Trend.PrintTitleVisible = chkPrintTitleVisible.Checked;
            Trend.PrintTrendItemsList = !chkSuppressTagListInPrint.Checked;

            // Written even when the font was not changed, so the chart always receives the
            // dialog's current TrendFont.
            Trend.TrendFont = TrendFont;

            Trend.NumTimeAxisGridPerValue = (int)nudTimeAxisGridLinesPerValue.Value;
            Trend.NumTimeAxisValues = (int)nudTimeAxisValues.Value;
            Trend.NumValueAxisGridPerValue = (int)nudValueAxisGridLinesPerValue.Value;
            Trend.NumValueAxisValues = (int)nudValueAxisValues.Value;
            Trend.PanPercentage = (int)nudTimeAxisPanPercentage.Value;
            Trend.TimeAxisZoomOutPercentage = (int)nudTimeAxisZoomOutPercentage.Value;

            Trend.TimeAxisLabelColor = btnLabelColor.BackColor;
            Trend.BackgroundColor = btnTrendBackColor.BackColor;
            Trend.BackGradientEndColor = btnTrendBackGradientEndColor.BackColor;
            Trend.BackImage = txtTrendBackImage.Text;
            // SelectedValue is unboxed straight to the enum, so the list must have a selection or
            // the cast throws.
            Trend.BackGradient = (aaTrendGradientType)lstTrendBackGradient.SelectedValue;

            Trend.PlotColor = btnTrendPlotColor.BackColor;
            Trend.PlotGradientEndColor = btnTrendPlotGradientEndColor.BackColor;
            Trend.PlotImage = txtTrendPlotImage.Text;
            Trend.PlotGradient = (aaTrendGradientType)lstTrendPlotGradient.SelectedValue;

            Trend.BorderColor = borderPen.PenColor;
            Trend.BorderWidth = borderPen.PenWidth;
            Trend.BorderStyle = borderPen.PenStyle;
            Trend.GridColor = gridPen.PenColor;
            Trend.GridWidth = gridPen.PenWidth;
            Trend.GridStyle = gridPen.PenStyle;

            Trend.HighlightColor = btnHighlightShadowColor.BackColor;
            Trend.HighlightPenWidth = (int)nudHighlightShadowOffset.Value;

            Trend.RetrieveAnnotations = chkRetrieveAnnotations.Checked;
            Trend.ShowAnnotationsForAllTags = rbShowAnnotationsForAllTags.Checked;
            Trend.PublicAnnotationsVisible = chkShowPublicAnnotations.Checked;
            Trend.ShowAnnotationsForAllUsers = chkShowAnnotationsForAllUsers.Checked;

            Trend.TimeAxisCursor1Pen = penTimeAxisCursor1.PenProperties;
            Trend.TimeAxisCursor2Pen = penTimeAxisCursor2.PenProperties;       
            Trend.DeltaCursorColor = btnDeltaCursorColor.BackColor;
            Trend.ValueAxisCursor1Pen = penValueAxisCursor1.PenProperties;
            Trend.ValueAxisCursor2Pen = penValueAxisCursor2.PenProperties;

            Trend.NumXValueAxisLabels = (int)nudXAxisValues.Value;
            Trend.NumXValueAxisGridLinesPerLabel = (int)nudXAxisGridLinesPerValue.Value;

            //Data Point Labeling
            Trend.DataPointLabelType = (aaDataPointLabelingType)cboDataPointLabelType.SelectedValue;
            Trend.NumDataPointLabels = (int) nudDataPointLabels.Value;
            Trend.NumMarkerSizes = (int)numMarkerSize.Value;
            
            //Trace Coloring
            Trend.TraceGradientType = (aaTraceGradientType) cboTraceGradientType.SelectedValue;
            Trend.TraceGradientStartingPercentage = (int)nudTraceGradientStartingPercent.Value;
            Trend.TraceGradientEndingPercentage = (int) nudTraceGradientEndingPercent.Value;

            //Target Region
            Trend.AlwaysUseFullForXYScatterPlots = chkAlwaysUseFull.Checked;
            Trend.TargetRegionOpacity = (int) nudTargetRegionOpacity.Value;
            Trend.TargetRegionExcursionType = (aaTargetRegionExcursionType)cboTargetRegionExcursionAnnunciationType.SelectedValue;
            Trend.TargetRegionExcursionColor = btnTargetRegionXYScatterPlotExcursionColor.BackColor;
            
            
            // After the grouped writes end, annotations, trace coloring and the font are reapplied
            // so the derived display matches the new settings.
            Trend.UndoConsolidationEnd(bUndo);
            Trend.RefreshAnnotations();
            Trend.UpdateTraceColoring();
            Trend.ApplyFont(TrendFont);
        }

        /// <summary>
        /// Splits the controls by chart type: the label color and the time axis group work only for
        /// non-scatter charts, and the scatter tab and X value axis group work only for scatter
        /// charts. Exactly one of the two sets is enabled at any time.
        /// </summary>
        private void SetXYScatterPlotEnables()
        {
            lblTextColor.Enabled = !Trend.IsXYScatterPlotChartType;
            btnLabelColor.Enabled = !Trend.IsXYScatterPlotChartType;

            grpXTimeAxis.Enabled = !Trend.IsXYScatterPlotChartType;

            tabXYScatterPlot.Enabled = Trend.IsXYScatterPlotChartType;
            grpXValueAxis.Enabled = Trend.IsXYScatterPlotChartType;
        }

        #endregion
        #region Event Handler

        /// <summary>
        /// Raised by the chart through the subscription made in the Trend setter.
        /// </summary>
        private void Trend_OnChartTypeChanged()
        {
            SetXYScatterPlotEnables();
        }

        /// <summary>
        /// Displays this window at its previous location. 
        /// Retrieves all existing properties of the trend and sets the UI 
        /// </summary>
        private void aaPropertiesForm_Load(object sender, EventArgs e)
        {
            int x;
            int y;

            // Only a return of 1 applies the stored coordinates; any other result keeps the
            // designer start position.
            if (ElleLix.HistClient.Util.WindowsFunction.GetFormStartPosition(out x, out y) == 1)
            {
                this.StartPosition = FormStartPosition.Manual;
                this.Location = new System.Drawing.Point(x, y);
            }
            // Loads the chart's values after positioning, so the controls are filled before the
            // form is first shown.
            GetProperties();
        }

        /// <summary>
        /// Set new properties to the trend
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
                // OK and Apply both run SetProperties, so they save identically and differ only in
                // how the dialog closes.
                SetProperties();
        }

        /// <summary>
        /// Select an image file using an open dialog
        /// </summary>
        private void btnBrowseImage_Click(object sender, EventArgs e)
        {
            SelectImage(txtTrendBackImage);
        }

        /// <summary>
        /// Select a font using the font dialog
        /// </summary>
        private void btnFont_Click(object sender, EventArgs e)
        {
            SetFonts(txtFont);
        }

        /// <summary>
        /// Select an image file for plot area using an open dialog
        /// </summary>
        private void btnBrowseTrendPlotImage_Click(object sender, EventArgs e)
        {
            SelectImage(txtTrendPlotImage);
        }

        /// <summary>
        /// Set font to an UI object
        /// </summary>
        private void SetFonts(TextBox txtBoxFont)
        {
            try
            {
                Font selectedFont;

                // The font dialog opens on the current TrendFont, or on Control.DefaultFont when
                // none is set.
                if (TrendFont == null)
                {
                    selectedFont = Control.DefaultFont;
                }
                else
                {
                    selectedFont = TrendFont;
                }

                // ChooseFont replaces selectedFont through ref. Only a result of OK updates the
                // text box and TrendFont, so cancelling keeps the previous font.
                if (aaSandBox.ChooseFont(ref selectedFont) == DialogResult.OK)
                {
                    txtBoxFont.Text = selectedFont.Name + ", " + selectedFont.Size.ToString();
                    TrendFont = selectedFont;
                }
            }
            catch (System.ArgumentException ex)
            {
                // Only ArgumentException and NullReferenceException are caught and logged; any
                // other exception leaves this method.
                Logger.LogError("Select Font: " + ex.Message);
            }
            catch (NullReferenceException ex)
            {
                Logger.LogError("Select Font: " + ex.Message);
            }
        }

        /// <summary>
        /// Selects an image file from dialog an put the selected file to the associated textbox
        /// </summary>
        /// <param name="txtBoxToUpdate">A textbox will be updated</param>
        private void SelectImage(TextBox txtBoxToUpdate)
        {
            try
            {
                string initialDirectory = null;
                //
                //First get the installation folder
                //
                try
                {
                    // The dialog starts in the Backgrounds folder under the install folder. If
                    // that lookup fails, the error is logged and the dialog gets a null starting
                    // directory.
                    initialDirectory = Path.Combine(aaUtilities.GetInstallFolder(), "Backgrounds");
                }
                catch (Exception ex)
                {
                    Logger.LogError("SelectImage: " + ex.Message);
                    initialDirectory = null;
                }
                // The trimmed current path seeds the dialog. Only a result of OK writes the chosen
                // name back, and the files array is not read.
                string fileName = txtBoxToUpdate.Text.Trim();
                string[] files = null;
                if (aaSandBox.ChooseOpenFileName(s_localizer.GetString("aaPropertiesForm_ImageFilesFilter"),
                                                    1/* index filter*/,
                                                    false /* backgrounds */,
                                                    initialDirectory,
                                                    ref fileName,
                                                    out files) == DialogResult.OK)
                {
                    txtBoxToUpdate.Text = fileName;
                }
            }
            catch(Exception ex)
            {
                // Logs the whole exception text rather than only its message, unlike the inner
                // catch.
                Logger.LogError("SelectImage: " + ex.ToString());
            }

        }

        #endregion

        /// <summary>
        /// Check for change in Show Limits property
        /// </summary>
        private void chkShowLimits_CheckedChanged(object sender, EventArgs e)
        {
            // The chained assignment enables or disables all four limit groups together from the
            // one checkbox.
            groupHiHiLimit.Enabled = groupHiLimit.Enabled = groupLoLimit.Enabled = groupLoLoLimit.Enabled = chkShowLimits.Checked;
            PropertiesChanged(sender, e);
        }

        /// <summary>
        /// Check for change in Show Horizontal Grid property
        /// </summary>
        private void chkShowHorizontalGrid_CheckedChanged(object sender, EventArgs e)
        {
            PropertiesChanged(sender, e);
        }

        /// <summary>
        /// Check for change in Show Vertical Grid property
        /// </summary>
        private void chkShowVerticalGrid_CheckedChanged(object sender, EventArgs e)
        {
            PropertiesChanged(sender, e);
        }

        /// <summary>
        /// Check for change in change in Retrieve Annotations property
        /// </summary>
        private void chkRetrieveAnnotations_CheckedChanged(object sender, EventArgs e)
        {
            // The annotation options can be edited only while annotations are retrieved.
            groupAnnotations.Enabled = chkRetrieveAnnotations.Checked;           
            PropertiesChanged(sender, e);           
        }

        /// <summary>
        /// Applies the changes made to the properties
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            // Applies the changes without closing the form, through the same path as OK.
            SetProperties();
        }

        /// <summary>
        /// Shared by several checkbox handlers. It recomputes its enables from the current control
        /// states rather than from sender, which is why GetProperties can call it with nulls.
        /// </summary>
        private void PropertiesChanged(object sender, EventArgs e)
        {
            //
            //Live Mode
            //
            lblIntervals.Enabled = nudRefreshIntervalCount.Enabled = chkRefreshEntireChart.Checked;
            //
            //3D Properties
            //
            nudPerspective.Enabled = !chkRightAngledAxes.Checked;
        }
        #region Members Declaration
        /// <summary>
        /// Static, so one localizer serves every instance of the form for the combo box labels and
        /// the image file filter.
        /// </summary>
        private static aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");
        #endregion
    }

}
