using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Resources;
using System.Xml.Serialization;

using Dundas.Charting.WinControl;

using ElleLix.Common.Util;
using ElleLix.Diagnostics;
using ElleLix.HistClient.Downsampling;
using ElleLix.HistClient.Util;
using ElleLix.HistClient.UI;

using ElleLix.Historian.AccessPermissions;
#if CONNECTIONPOINTS 
using ElleLix.HistClient.TagPicker;
#endif //CONNECTIONPOINTS
using PaintEventHandler = Dundas.Charting.WinControl.PaintEventHandler;

namespace ElleLix.HistClient.UI

{
	public partial class aaChartControl : UserControl, ISupportsEdit,IUndoRedo,IChartControl,IWatermarkControl
	{
		#region Initialization

		/// <summary>
		/// Resets all the chart properties to default values.
		/// </summary>
		private bool Initialize()
		{
            chartImplementation.PrePaint -= new PaintEventHandler(TargetRegionPrePaint);
            chartImplementation.CustomPostPaint -= new PaintEventHandler(CursorPostPaint);

            DateTime t1 = DateUtil.GetLocalCurrentTime();
			Clear();

			chartImplementation.Series.Clear();
			chartImplementation.Legends.Clear();
			chartImplementation.ChartAreas.Clear();

			chartImplementation.ChartAreas.Add(DEFAULT_CHART_AREA);
            m_defaultChartArea = chartImplementation.ChartAreas[DEFAULT_CHART_AREA];
            m_defaultChartArea.BorderStyle = ChartDashStyle.Solid; //We want the default chart area to have an outside border

            GetDefaultChartArea().Position.Auto = false;
            GetDefaultChartArea().InnerPlotPosition.Auto = false;

            GetTimeAxis().IntervalType = GetTimeAxis2().IntervalType = DateTimeIntervalType.Number;
            
            GetTimeAxis().Minimum = GetTimeAxis2().Minimum = 0; // real time start = must come before time axis min/max are set!!
			GetTimeAxis().Maximum = GetTimeAxis2().Maximum = 1000;
            GetTimeAxis().StripLines.Clear();
			m_timeAxisCursor1 = new aaTrendCursor(this, GetTimeAxis());
			m_timeAxisCursor1.Pen = new aaPenProperties(Color.Red,1,DashStyle.Solid);
			m_timeAxisCursor1.Position = GetTimeAxis().Minimum + 0.15*(GetTimeAxis().Maximum-GetTimeAxis().Minimum);

            m_timeAxisCursor2 = new aaTrendCursor(this, GetTimeAxis());
			m_timeAxisCursor2.Position = GetTimeAxis().Maximum - 0.15*(GetTimeAxis().Maximum-GetTimeAxis().Minimum);
			m_timeAxisCursor2.Pen = new aaPenProperties(Color.Blue,1,DashStyle.Solid);

            GetTimeAxis2().MajorGrid.Enabled = false;
            GetTimeAxis2().MajorTickMark.Enabled = false;
            GetTimeAxis2().MinorTickMark.Enabled = false;
            GetTimeAxis2().Enabled = AxisEnabled.True;
			m_showTimeAxisCursorDifference = true; 

            GetValueAxis().IntervalType = DateTimeIntervalType.Number;
            GetValueAxis().Minimum = GetValueAxis2().Minimum = 0; // real time start
            GetValueAxis().Maximum = GetValueAxis2().Maximum = 1000;
            GetValueAxis2().MajorGrid.Enabled = false;
            GetValueAxis2().MajorTickMark.Enabled = false;
            GetValueAxis2().MinorTickMark.Enabled = false;
            GetValueAxis().StripLines.Clear();
            m_valueAxisCursor1 = new aaTrendCursor(this, GetValueAxis());
            m_valueAxisCursor1.Position = GetValueAxis().Minimum + 0.15 * (GetValueAxis().Maximum - GetValueAxis().Minimum);
            m_valueAxisCursor1.Pen = new aaPenProperties(Color.Green, 1, DashStyle.Solid);

            m_valueAxisCursor2 = new aaTrendCursor(this, GetValueAxis());
            m_valueAxisCursor2.Position = GetValueAxis().Maximum - 0.15 * (GetValueAxis().Maximum - GetValueAxis().Minimum);
            m_valueAxisCursor2.Pen = new aaPenProperties(Color.Green, 1, DashStyle.Solid);

            m_annotationsList = m_trendAnnotationsList = new aaTrendAnnotationsList(this, aaTrendAnnotationsList.CreateSeries(this));
            m_xyAnnotationsList = new aaXYAnnotationsList(this, m_trendAnnotationsList.Series);

		    RetrieveAnnotations = true;
		    ShowAnnotationsForAllTags = false;
            ShowAnnotationsForAllUsers = false;
            PublicAnnotationsVisible = true;		
            CreateOrnamentalSeries();
			StackTraces = false;	
            SingleTagMode = false;
		    PanPercentage = 75;
		    TimeAxisZoomOutPercentage = 25;
			EndTime = LatestUTCNow();

            Duration = aaTimeRangeEnumeration.OneHour;
            TimeSpan = aaTimeRangePicker.TimeSpan(Duration);
            BackgroundColor = Color.White;
		    BackGradientEndColor = BackgroundColor;
			BackGradient = aaTrendGradientType.None;
		    BackImage = "";
		    PlotColor = BackgroundColor;
		    PlotGradientEndColor = BackGradientEndColor;
			PlotGradient = aaTrendGradientType.None;
		    PlotImage = "";
		    BorderColor = Color.Black;
			BorderStyle = DashStyle.Solid;
		    BorderWidth = 1;
            GridColor = Color.LightGray;
			GridHorizontal = true;
		    GridVertical = true;
			GridWidth = 1;
			HighlightCurrentTag = false;
			HighlightColor = Color.Yellow;
			HighlightPenWidth = 2;
            ItemsListVertical = false;
		    LiveMode = false;
            LiveModeIntervalMS = TOGGLE_CHART_TYPE_MS;
            LiveModeRefreshEntireChartIntervalCount = 100;
            m_timeAxisGridLinesPerValue = 3;
            m_timeAxisValues = 6;
            SetTimeAxisGridAndInterval();
            m_valueAxisGridLinesPerValue = 2;
            m_valueAxisValues = 6;
            TimeAxisLabelColor = Color.Black;
            SetValueAxisGridAndLabels();
		    DeltaCursorColor = Color.Black;
		    SetConnecting = false;
		    AppIsQuitting = false;

            GetDefaultChartArea().Area3DStyle.Light = LightStyle.Realistic;
            Enable3D = false;
		    PointDepth3D = 20;
		    PointGapDepth3D = 8;
		    Elevation3D = 30;
		    Rotation3D = 30;
		    Perspective3D = 30;
            RightAngledAxes3D = true;
		    PrintTitleVisible = true;
		    PrintTrendItemsList = true;
		    PrintShowActiveTag = true;
		    PrintShowMarkers = true;

			chartImplementation.Palette = ChartColorPalette.SemiTransparent;
            chartImplementation.BackImageMode = ChartImageWrapMode.Unscaled;
            GetDefaultChartArea().BackImageMode = ChartImageWrapMode.Unscaled;
			GetValidFontHeight(Font);
			foreach(Axis a in GetDefaultChartArea().Axes)
			{
				a.TitleFont = this.Font;
				a.LabelStyle.Font = this.Font;
                a.LabelsAutoFit = false;
			}

			GetTimeAxis().View.Zoomable = false;
			GetValueAxis().View.Zoomable = false;

			HiHiLimit = new aaTrendLimit(
				true, new aaPenProperties(Color.Red,1,DashStyle.Dash), // outer line properties
				true, new aaPenProperties(Color.Red,1,DashStyle.Solid)); // inner line properties
        
			LoLoLimit = new aaTrendLimit(
				true, new aaPenProperties(Color.Red,1,DashStyle.Dash), // outer line properties
				true, new aaPenProperties(Color.Red,1,DashStyle.Solid)); // inner line properties
        
			HiLimit = new aaTrendLimit(
				true, new aaPenProperties(Color.Blue,1,DashStyle.Dash), // outer line properties
				false, new aaPenProperties(Color.Blue,1,DashStyle.Solid)); // inner line properties
        
			LoLimit = new aaTrendLimit(
				true, new aaPenProperties(Color.Blue,1,DashStyle.Dash), // outer line properties
				false, new aaPenProperties(Color.Blue,1,DashStyle.Solid)); // inner line properties

			LimitsVisible = true;
		    ShowTimeAxisCursors = false;
            if (m_RTTrendControlMode)
            {
                TrendItemsList.Height = 70;
            }
			ShowValueAxisCursors = false;
		    ValueAxisLabel = aaValueAxisLabelEnumeration.MultipleScales;
            AllowGridEditing = true;
		    AutoRefreshMode = aaTrendRefreshMode.OnBoth;
			Dirty = false;

			GetTimeAxis().Enabled =  GetValueAxis().Enabled = AxisEnabled.True;
		    m_trendItemID = 0;

            chartImplementation.PrePaint += new PaintEventHandler(TargetRegionPrePaint);
            chartImplementation.CustomPostPaint += new PaintEventHandler(CursorPostPaint);
			chartImplementation.PostPaint += new PaintEventHandler(NotLicensedPostPaint);
			chartImplementation.MouseClick += new MouseEventHandler(chartImplementation_MouseClick);
		    Logger.LogTrace("aaChartControl.Initialize: returned, took " + DateUtil.GetLocalCurrentTime().Subtract(t1).TotalMilliseconds);
			return true;
		}

		void chartImplementation_MouseClick(object sender, MouseEventArgs e)
		{
			OnMouseClick(e);
		}

		#endregion

        /// <summary>
        /// Dispose all child controls recursively.
        /// </summary>
        /// <param name="controls"></param>
        private void DisposeControls(ControlCollection controls)
        {
            try
            {
                while (controls.Count > 0)
                {
                    if (controls[0].Controls.Count > 0)
                    {
                        DisposeControls(controls[0].Controls);
                    }
                    else
                    {
                        controls[0].Dispose();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogWarning(ex.ToString());
            }
        }
        /// <summary>
        /// Sets the Font to DefaultFont and Logs Warning message if font is disposed.
        /// </summary>
        /// <returns></returns>
        private float GetValidFontHeight(Font font)
        {
            try
            {
                return font.GetHeight();
            }
            catch (ArgumentException)
            {
                this.Font = Control.DefaultFont;
                Logger.LogTrace("Control Font may be in disposed state. Resetting Font to DefaultFont.");
            }
            return this.Font.GetHeight();
        }
		protected override void Dispose( bool disposing )
		{
			if( disposing && !disposed )
			{
                try
                {
                    OnTrendItemAdded = null;
                    OnTrendItemRemoved = null;
                    OnTrendItemSelected = null;
                    OnTrendDatesChanged = null;
                    OnTrendStateChanged = null;
                    OnRefreshData = null;
                    OnTrendItemDisplayCharacteristicsChanged = null;
                    OnTrendModeChanged = null;
                    OnPenSelectionChanged = null;
                    OnPenDisplayChanged = null;

                    if (cmiPaste != null)
                    {
                        cmiPaste.Click -= new EventHandler(cmiPaste_Click);
                        cmiPaste.Dispose();
                    }

                    if (cmiDelete != null)
                    {
                        cmiDelete.Click -= new EventHandler(cmiDelete_Click);
                        cmiDelete.Dispose();
                    }

                    if (cmiAddAnnotation != null)
                    {
                        cmiAddAnnotation.Click -= new System.EventHandler(this.cmiAddAnnotation_Click);
                        cmiAddAnnotation.Dispose();
                    }

                    if (cmiTagList != null)
                    {
                        cmiTagList.Click -= new System.EventHandler(this.cmiTagList_Click);
                        cmiTagList.Dispose();
                    }

                    if (cmi3D != null)
                    {
                        cmi3D.Click -= new System.EventHandler(this.cmi3D_Click);
                        cmi3D.Dispose();
                        cmi3D.Dispose();
                    }

                    if (cmiAnnotateChart != null)
                    {
                        cmiAnnotateChart.Click -= new System.EventHandler(this.cmiAnnotateChart_Click);
                        cmiAnnotateChart.Dispose();
                    }
                    if (cmiAbsoluteTime != null)
                    {
                        cmiAbsoluteTime.Click -= new System.EventHandler(this.cmiAbsoluteTime_Click);
                        cmiAbsoluteTime.Dispose();
                    }

                    if (cmiRelativeTime != null)
                    {
                        cmiRelativeTime.Click -= new System.EventHandler(this.cmiRelativeTime_Click);
                        cmiRelativeTime.Dispose();
                    }

                    if (cmiStatistics != null)
                    {
                        cmiStatistics.Click -= new EventHandler(cmiStatistics_Click);
                        cmiStatistics.Dispose();
                    }

                    if (cmiNarrow != null)
                    {
                        cmiNarrow.Click -= new EventHandler(cmiNarrow_Click);
                        cmiNarrow.Dispose();
                    }

                    if (cmiWide != null)
                    {
                        cmiWide.Click -= new EventHandler(cmiWide_Click);
                        cmiWide.Dispose();
                    }

                    if (cmiProperties != null)
                    {
                        cmiProperties.Click -= new EventHandler(cmiProperties_Click);
                        cmiProperties.Dispose();
                    }

                    if (cmiOptions != null)
                    {
                        cmiOptions.Click -= new EventHandler(cmiOptions_Click);
                        cmiOptions.Dispose();
                    }

                    if (cmiLicenseStatus != null)
                    {
                        cmiLicenseStatus.Click -= new EventHandler(cmiLicenseStatus_Click);
                        cmiLicenseStatus.Dispose();
                    }
                    if (cmiRefresh != null)
                    {
                        cmiRefresh.Click -= new EventHandler(cmiRefresh_Click);
                        cmiRefresh.Dispose();
                    }
                    if (printDocument != null)
                    {
                        printDocument.PrintPage -= new System.Drawing.Printing.PrintPageEventHandler(this.printDocument_PrintPage);
                    }
                    if (printDocument != null)
                    {
                        printDocument.EndPrint -= new System.Drawing.Printing.PrintEventHandler(this.printDocument_EndPrint);
                    }
                    if (printDocument != null)
                    {
                        printDocument.BeginPrint -= new System.Drawing.Printing.PrintEventHandler(this.printDocument_BeginPrint);
                        printDocument.Dispose();
                    }
                    if (cmiRTTRefresh != null)
                    {
                        cmiRTTRefresh.Click -= new EventHandler(cmiRefresh_Click);
                        cmiRTTRefresh.Dispose();
                    }
                    if (cmiHighlightPen != null)
                    {
                        cmiHighlightPen.Click -= new EventHandler(cmiHilightPen_Click);
                        cmiHighlightPen.Dispose();
                    }
                    if (cmiFreeze != null)
                    {
                        cmiFreeze.Click -= new EventHandler(cmiFreeze_Click);
                        cmiFreeze.Dispose();
                    }
                    if (cmiRun != null)
                    {
                        cmiRun.Click -= new EventHandler(cmiRun_Click);
                        cmiRun.Dispose();
                    }

                    Load -= new System.EventHandler(this.aaTrend_Load);
                    DragOver -= new DragEventHandler(this.aaTrend_DragOver);
                    DragDrop -= new DragEventHandler(this.aaTrend_DragDrop);
                    SystemColorsChanged -= new System.EventHandler(this.aaTrend_SystemColorsChanged);
                    DragEnter -= new DragEventHandler(this.aaTrend_DragEnter);

                    m_toolTip.Popup -= new System.Windows.Forms.PopupEventHandler(m_toolTip_Popup);
                    m_toolTip.Dispose();

                    if (contextMenu != null)
                    {
                        contextMenu.Popup -= new EventHandler(contextMenu_Popup);
                        for (int i = contextMenu.MenuItems.Count - 1; i >= 0; i--)
                        {
                            contextMenu.MenuItems[i].Dispose();
                        }
                        contextMenu.Dispose();
                    }
                    //Chart Control Stuff
                    if (m_defaultChartArea != null)
                    {
                        m_defaultChartArea.Dispose();
                    }
                    if (chartImplementation != null)
                    {
                        chartImplementation.MouseMove -= new MouseEventHandler(this.MouseMoveEvent);
                        chartImplementation.MouseDown -= new MouseEventHandler(this.MouseDownEvent);
                        chartImplementation.MouseUp -= new MouseEventHandler(this.MouseUpEvent);
                        chartImplementation.Resize -= new EventHandler(this.chartImplementation_Resize);
                        chartImplementation.DoubleClick -= new EventHandler(chartImplementation_DoubleClick);
                        chartImplementation.Click -= new EventHandler(chartImplementation_Click);
                        chartImplementation.PrePaint -= new PaintEventHandler(TargetRegionPrePaint);
                        chartImplementation.CustomPostPaint -= new PaintEventHandler(CursorPostPaint);
                        chartImplementation.PostPaint -= new PaintEventHandler(NotLicensedPostPaint);
                        chartImplementation.MouseClick -= new MouseEventHandler(chartImplementation_MouseClick);

                        if (chartImplementation.ChartAreas != null && chartImplementation.ChartAreas.Count > 0)
                        {
                            chartImplementation.ChartAreas[DEFAULT_CHART_AREA].Dispose();
                        }
                        chartImplementation.Series.Clear();
                        chartImplementation.Legends.Clear();
                        chartImplementation.Dispose();
                        chartImplementation = null;
                    }
                    if (m_liveModeTimer != null)
                    {
                        m_liveModeTimer.Enabled = false;
                        m_liveModeTimer.Tick -= new EventHandler(m_liveModeTimer_Tick);
                        m_liveModeTimer.Dispose();
                        m_liveModeTimer = null;
                    }
                    if (m_UpdateTrendWatchDogTimer != null)
                    {
                        m_UpdateTrendWatchDogTimer.Enabled = false;
                        m_UpdateTrendWatchDogTimer.Tick -= new EventHandler(m_UpdateTrendWatchDogTimer_Tick);
                        m_UpdateTrendWatchDogTimer.Dispose();
                        m_UpdateTrendWatchDogTimer = null;
                    }
                    if (m_RefreshWatchDogTimer != null)
                    {
                        m_RefreshWatchDogTimer.Enabled = false;
                        m_RefreshWatchDogTimer.Tick -= new EventHandler(m_RefreshWatchDogTimer_Tick);
                        m_RefreshWatchDogTimer.Dispose();
                        m_RefreshWatchDogTimer = null;
                    }
                    if (m_annotationTimer != null)
                    {
                        m_annotationTimer.Enabled = false;
                        m_annotationTimer.Tick -= new EventHandler(m_annotationTimer_Tick);
                        m_annotationTimer.Dispose();
                        m_annotationTimer = null;
                    }
                    if (m_FreezeModeTimer != null)
                    {
                        m_FreezeModeTimer.Enabled = false;
                        m_FreezeModeTimer.Tick -= new System.EventHandler(this.m_FreezeModeTimer_Tick);
                        m_FreezeModeTimer.Dispose();
                        m_FreezeModeTimer = null;
                    }
                    if (m_timeRangePicker != null)
                    {
                        m_timeRangePicker.OnDateRangeChanged -= new aaTimeRangePicker.DateRangeChangedDelegate(OnDateRangeChanged);
                        m_timeRangePicker.EnteredTimeRangePicker -= new aaTimeRangePicker.EnteredTimeRangePickerDelegate(timeRangePicker_Entered);
                        m_timeRangePicker.LeftTimeRangePicker -= new aaTimeRangePicker.LeftTimeRangePickerDelegate(timeRangePicker_Left);
                        m_timeRangePicker.ResetUpdateToCurrentTimeButtonState -= new aaTimeRangePicker.ResetUpdateToCurrentTimeButtonStateDelegate(ResetUpdateToCurrentTimeButtonState);
                        m_timeRangePicker.SetUpdateToCurrentTimeButtonState -= new aaTimeRangePicker.SetUpdateToCurrentTimeButtonStateDelegate(SetUpdateToCurrentTimeButtonState);
                        m_timeRangePicker.Dispose();
                        m_timeRangePicker = null;
                    }

                    if (trendItemsList != null)
                    {
                        trendItemsList.Dispose();
                        trendItemsList = null;
                    }
                    if (m_trendAction != null)
                    {
                        m_trendAction.LicenseChanged -= new System.EventHandler<TrendAction.LicenseChangedEventArgs>(m_trendAction_LicenseChanged);
                        m_trendAction.Dispose();
                        m_trendAction = null;
                    }

                    // Dispose Trend Options object
                    if (m_trendOptions != null)
                    {
                        m_trendOptions.OnOptionsEdited -= m_trendOptionsEditedDelegate;
                        m_trendOptions.Dispose();
                        m_trendOptions = null;
                    }


                    if (m_timeAxisCursor1 != null)
                        m_timeAxisCursor1.Dispose();
                    if (m_timeAxisCursor2 != null)
                        m_timeAxisCursor2.Dispose();
                    if (m_valueAxisCursor1 != null)
                        m_valueAxisCursor1.Dispose();
                    if (m_valueAxisCursor2 != null)
                        m_valueAxisCursor2.Dispose();
                    if (m_selectedTrendCursor != null)
                        m_selectedTrendCursor.Dispose();
                    if (m_iFreezeMode != null)
                        m_iFreezeMode.Dispose();
                    if (tlImageList != null)
                        tlImageList.Dispose();

                    if (menuItem1 != null)
                        menuItem1.Dispose();

                    if (menuItem10 != null)
                        menuItem10.Dispose();

                    if (menuItem11 != null)
                        menuItem11.Dispose();

                    if (menuItem2 != null)
                        menuItem2.Dispose();

                    if (menuItem3 != null)
                        menuItem3.Dispose();

                    if (menuItem9 != null)
                        menuItem9.Dispose();
                    

                    if (m_rtItemsForRetrieval != null)
                    {
                        foreach (aaRTTrendItem item in m_rtItemsForRetrieval)
                            item.Clear();   
                    }
                    this.AllowDrop = false;
                    DisposeControls(Controls);
                    if (components != null)
                    {
                        components.Dispose();
                    }

                    resources.ReleaseAllResources();
                    disposed = true;
                }
                catch (Exception ex)
                {
                    Logger.LogError(ex.ToString());
                }
			}
			base.Dispose(disposing);
		}

        public void DestructTooltip()
        {
            if (RTTrendControlMode)
            {
                m_toolTip.Popup -= new System.Windows.Forms.PopupEventHandler(m_toolTip_Popup);
                m_toolTip.Dispose();
            }
        }

        public void ConstructTooltip()
        {
            if (RTTrendControlMode)
            {
                this.m_toolTip = new System.Windows.Forms.ToolTip(this.components);
                m_toolTip.Popup += new System.Windows.Forms.PopupEventHandler(this.m_toolTip_Popup);
            }
        }       
	}
}
