/*
 * Lets the trend chart control rescale, stack and auto-scale the value ranges of its trend items,
 * show its data, annotation and statistics dialogs, and print one trend or a batch of saved trend
 * files. Most of the rest forwards settings to the item list, the chart area, the server
 * collection and the options object. Batch rescaling raises avoidTrendItemUiUpdate while each
 * item's TopY/BottomY is changed and passed to ScaleItem, then clears it and calls
 * RefreshChartForValueAxis once. Nearly every setter ends with Dirty = true, and each such
 * assignment records an undo step through AddUndo. Printing starts an update, then waits on a
 * background worker that polls until the update cycle and its watchdog timer have both stopped.
 */
using Dundas.Charting.WinControl;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using ElleLix.Diagnostics;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
	public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
	{			
		#region Scale, Stack and AutoScale functions
		/// <summary>
		/// scaleFactor picks the operation and offsetFactor its size. With span 100 (0..100):
		/// scaleFactor 1 and offsetFactor 0.1 shifts both ends up by 10, giving 10..110.
		/// scaleFactor 2 and offsetFactor 10 moves each end out by 10, giving -10..110. scaleFactor
		/// below 1 and offsetFactor 10 moves each end in by 10, giving 10..90. Any other
		/// scaleFactor leaves the range as it is but still rescales the item, and the method always
		/// returns true.
		/// </summary>
		private bool ScaleAndMoveTagUpDown(ITrendItemImpl trendItem, double scaleFactor, double offsetFactor)
		{
			double plotAreaHeightInValueUnits = 0;
			if (scaleFactor == 1)
			{
				plotAreaHeightInValueUnits = offsetFactor * (trendItem.TopY - trendItem.BottomY);
				trendItem.TopY *= scaleFactor;  trendItem.BottomY *= scaleFactor;
				trendItem.TopY += plotAreaHeightInValueUnits; trendItem.BottomY += plotAreaHeightInValueUnits;
			}
			else if (scaleFactor == 2)
			{
				plotAreaHeightInValueUnits = (trendItem.TopY - trendItem.BottomY) / offsetFactor;// Zoomin
				trendItem.TopY += plotAreaHeightInValueUnits; trendItem.BottomY -= plotAreaHeightInValueUnits;
			}
			else if (scaleFactor < 1)
			{
				plotAreaHeightInValueUnits = (trendItem.TopY - trendItem.BottomY) / offsetFactor;	// Zoomout
				trendItem.TopY -= plotAreaHeightInValueUnits; trendItem.BottomY += plotAreaHeightInValueUnits;
			}

			ScaleItem(trendItem);
			return true;
		}

		/// <summary>
		/// newBottom and newTop are fractions of each item's current span, measured from its
		/// current bottom. Bottom 0 and top 200 with newBottom 0.25 and newTop 0.75 gives TopY 150
		/// and BottomY 50.
		/// </summary>
		private void ScaleTrendItems(ICollection trendItems, double newBottom, double newTop)
		{		
			bool bAnyScaling = false;
			// The flag stays raised while items are changed one at a time, and is cleared before
			// the single chart refresh at the end.
			avoidTrendItemUiUpdate = true;
			foreach (aaTrendItem trendItem in trendItems)
			{			
				// The span is captured first because both new ends are computed from the old
				// range.
				double axisHeight = trendItem.TopY - trendItem.BottomY;
				// TopY is set before BottomY because it needs the old bottom. Setting BottomY
				// first would shift the new top by the bottom's change.
				trendItem.TopY = newTop*axisHeight + trendItem.BottomY;   
				trendItem.BottomY = trendItem.BottomY + newBottom*axisHeight;
				ScaleItem(trendItem);
				bAnyScaling = true;
			}
			avoidTrendItemUiUpdate = false;
			// An empty collection leaves the chart untouched.
			if(bAnyScaling)
			{
				RefreshChartForValueAxis();
			}		
		}

		/// <summary>
		/// Gives every listed item the same absolute range, minValue to maxValue. A null array
		/// throws. An empty array returns false and skips the refresh.
		/// </summary>
		public bool ScaleTags(ITrendItemImpl[] trendItems, double minValue, double maxValue)
		{
			if (trendItems == null)
			{ 
				throw new ArgumentNullException("trendItems");
			}
			bool bAnyScaling = false;
			avoidTrendItemUiUpdate = true;
			// Each element is cast to aaTrendItem, so an item of another implementation fails the
			// cast.
			foreach (aaTrendItem trendItem in trendItems)
			{
				trendItem.TopY = maxValue;
				trendItem.BottomY = minValue;
				ScaleItem(trendItem);				
				bAnyScaling = true;
			}
			avoidTrendItemUiUpdate = false;
			if(bAnyScaling)
			{
				RefreshChartForValueAxis();
			}					
			return bAnyScaling;
		}

		public bool StackTraces
		{
			get
			{
				return m_bStackTraces;
			}
			set
			{
				// Turning stacking off brings the selected item on top when several items are
				// shown with highlighting and single-tag mode is off. Otherwise every visible
				// item, and every item with event or alarm series, reloads its data. Either way
				// the ranges are then recomputed.
				m_bStackTraces = value;							
				if(false == value && false == SingleTagMode && HighlightCurrentTag && Items.Length > 1)
				{
					PlotTrendItemOnTop(SelectedItem);
				}
				else
				{
					foreach (aaTrendItem item in Items)
					{
						if(item.Visible || item.EventAndAlarmSeries.Count > 0)
							item.Trend.RefreshData();
					}
				}
				EnableDisableStackTraces();
			}
		}

		/// <summary>
		/// Recomputes every item's normalized range from the value axis, either stacked in bands or
		/// all sharing the full axis.
		/// </summary>
		internal void EnableDisableStackTraces()
		{
			int nItemsShowing = 0;
			int nMeanItems = 0;
			foreach (aaTrendItem trendItem in Items)
			{
				if (trendItem.Visible)
					nItemsShowing++;
				// Mean items are Float or Integer tags. They are counted only outside RT trend
				// mode, and only they get a FixedPosition below.
				if(!m_RTTrendControlMode)
				{
					if (trendItem.Tag.TypeAsTagType == aaTagType.Float || 
						trendItem.Tag.TypeAsTagType == aaTagType.Integer)
						nMeanItems++;
				}
			}

			// With no visible item, no range is changed and nothing is refreshed.
			if (nItemsShowing > 0)
			{				
				double trendHeight = GetValueAxis().Maximum - GetValueAxis().Minimum;
				double itemInterval = trendHeight / nItemsShowing;
				// The gap between stacked bands equals 4 pixels in value units. Axis 0..100 with
				// four visible items and a 400-pixel plot area gives itemInterval 25 and gap 1.
				double valueUnitsSpaceBetweenTraces = 4 * trendHeight / PlotAreaHeight;
				double shareOfEachMeanTag = 1.0 / (nMeanItems + 1);
				double trendFixedPlotPos = 1.0;
				bool bAnyScaling = false;
				// Bands are laid from the top down. With the numbers above, trendBottom starts at
				// 100.5, the first band is 75.5..99.5, the second 50.5..74.5, and so on.
				double trendBottom = GetValueAxis().Maximum + valueUnitsSpaceBetweenTraces/2;
				foreach (aaTrendItem trendItem in Items)
				{
					if (StackTraces)
					{
                        if (trendItem.Visible)
                        {
                            // A zero-height plot area ends the whole pass at the first visible
                            // item, so nothing is refreshed.
                            if (PlotAreaHeight == 0)
                            {
                                return;
                            }
                            trendItem.SetNormalizedMinMaxValues(trendBottom - itemInterval, trendBottom - valueUnitsSpaceBetweenTraces);
                            trendBottom -= itemInterval;
                        }
                    }
					else
					{								
						// Without stacking, each item spans the whole value axis.
						trendItem.SetNormalizedMinMaxValues(GetValueAxis().Minimum, GetValueAxis().Maximum);
						if(!m_RTTrendControlMode)
						{
							if (trendItem.Tag.TypeAsTagType == aaTagType.Float || 
								trendItem.Tag.TypeAsTagType == aaTagType.Integer)
							{
								// Mean items are spaced evenly down the range. With three of them
								// the share is 0.25, so their fixed positions fall at 0.75, 0.5
								// and 0.25 of each range.
								trendFixedPlotPos -= shareOfEachMeanTag;
								trendItem.FixedPosition = trendItem.BottomY + trendFixedPlotPos * (trendItem.TopY - trendItem.BottomY);
							}						
						}	
					}
					ScaleItem(trendItem);
					bAnyScaling = true;
				}

				if(bAnyScaling)
				{
					RefreshChartForValueAxis();
					UpdateTraceColoring();
				}
			}
		}

        /// <summary>
        /// ScaleAutoTag()
        /// Public function to scale the selected item trend item
        /// </summary>
		public bool ScaleAutoTag()
		{
			// Auto-scales only the items selected in the item list.
			return ScaleAutoTags(SelectedItems);
		}

        /// <summary>
        /// ScaleAutoAllTags()
        /// Public function to scale autoscale all the tag items in the trend
        /// </summary>
        public bool ScaleAutoAllTags()
		{			
			// Auto-scales every item in the trend.
			return ScaleAutoTags(Items);	
		}

		/// <summary>
		/// Analog and Time items get a range rounded outward from the min and max of their valid
		/// points. Items of other tag types return to their original range. Items with no valid
		/// points are left unchanged.
		/// </summary>
		private bool ScaleAutoTags(ITrendItemImpl[] trendItems)
        {
			bool bAnyScaling = false;
			aaTagType currentTagType = aaTagType.Analog;
			avoidTrendItemUiUpdate = true;

			foreach (aaTrendItem aatrendItem in trendItems)
			{
				// In RT trend mode the type stays Analog, so every item is scaled from its points.
				if (!RTTrendControlMode)
				{
                    currentTagType = aatrendItem.Tag.TypeAsTagType;
                }
					
				if (currentTagType == aaTagType.Analog
					|| currentTagType == aaTagType.Time)
				{
					ArrayList points = aatrendItem.GetValidPoints();

					if (points.Count > 0)
					{
						double minValue = aaTrendPoint.GetMinimumValue(points);
						double maxValue = aaTrendPoint.GetMaximumValue(points);

                        // Calculate and set the PrecisionType for the Trend Item
                        // based on outcome of analysis
                        if (aatrendItem.AutoPrecision)
                        {
                            // Precision comes from the raw min and max, before the zero-span
                            // adjustment below.
                            aatrendItem.DecimalPlaces = (int)GetAutoPrecisionValue(minValue, maxValue);
                        }

						double diff = Math.Abs(maxValue - minValue);
						// Set MAX and MIN equal if maxValue == minValue
						// diff contains some non-zero value to compute for visibility
						if (diff == 0)
						{
							diff = 1;
						}

						double logDiff = Math.Log10(diff);
						// scaleAgainst is the rounding step, a power of ten. With an addendum of 1
						// and a multiplier of 0.1, min 12 and max 87 give diff 75 and log 1.875.
						// Rounding 0.875 gives 1, so the step is 10. The top estimate 94.5 becomes
						// 100 and the bottom estimate 4.5 becomes 0.
						double scaleAgainst = 1 * Math.Pow(10, Math.Round(logDiff - m_autoScaleAddendum, 0));

						// Add a bit of extra room for the numbers to show up
						double topEstimate = maxValue + (diff * m_autoScaleMultiplier);
						// rangeV carries the sign of the estimate, so the quotient is not
						// negative. Floor for a negative max and Ceiling otherwise both move the
						// top upward onto a multiple of the step.
						double rangeV = (Math.Sign(topEstimate) * scaleAgainst);

						// Sufficient room added. Perform a ceillling calculation
						if (Math.Sign(maxValue) == -1)
							aatrendItem.TopY = Math.Floor(topEstimate / rangeV) * rangeV;
						else
							aatrendItem.TopY = Math.Ceiling(topEstimate / rangeV) * rangeV;

                        // Exact same operations as for setting top.
                        // minValue must still be min(with an added offset)
                        // minValue must still be min even after checking for 0
                        // no need to check again for 0 this time round
                        double bottomEstimate = minValue - (diff * m_autoScaleMultiplier);
						// In the same way, the bottom is moved downward onto a multiple of the
						// step.
						rangeV = Math.Sign(bottomEstimate) * scaleAgainst;
						
						if (Math.Sign(minValue) == -1)
							aatrendItem.BottomY = Math.Ceiling(bottomEstimate / rangeV) * rangeV;
						else
							aatrendItem.BottomY = Math.Floor(bottomEstimate / rangeV) * rangeV;

						ScaleItem(aatrendItem);
						bAnyScaling = true;
					}
				}
				else
				{
					aatrendItem.SetOriginalRange();
					ScaleItem(aatrendItem);
					bAnyScaling = true;
				}
			}
			// Data is reloaded even when no item was rescaled, and before the update flag is
			// cleared.
			RefreshData();

			avoidTrendItemUiUpdate = false;
			if(bAnyScaling)
			{
				RefreshChartForValueAxis();
			}

			return bAnyScaling;			
		}

        #endregion

        #region Refresh Chart Functions
        /// <summary>
        /// Rebuilds the value-axis grid and labels, and also the time-axis labels in XY scatter
        /// charts. It then updates the item list and rescales annotations. Marking the control
        /// dirty records an undo step.
        /// </summary>
        private void RefreshChartForValueAxis()
		{
			SetValueAxisGridAndLabels();
			if (IsXYScatterPlotChartType)
				SetTimeAxisLabels();

			trendItemsList.UpdateItems();
			AnnotationsList.Rescale();
			Dirty = true;
		}

        #endregion

        #region Various Modal Dialog Functions		
		public void ShowDataInNarrowFormat()
		{
			// Each dialog gets the trend and time zone before its view is chosen. The using block
			// disposes it after the modal call returns.
			using (aaTrendDataForm dlg = new aaTrendDataForm())
			{
				dlg.Trend = this;
                dlg.TimeZone = Options.TimeZone;
				dlg.NarrowData();
				dlg.Text = s_localizer.GetString("aaTrend_narrowData");
				dlg.ShowDialog(this);	
			}
		}

		public void ShowDataInWideFormat()
		{
			using (aaTrendDataForm dlg = new aaTrendDataForm())
			{
				dlg.Trend = this;
                dlg.TimeZone = Options.TimeZone;
				dlg.WideData();
				dlg.Text = s_localizer.GetString("aaTrend_wideData");
				dlg.ShowDialog(this);
			}
		}

		/// <summary>
		/// Opens the annotation dialog preset with the given tag name and time. Both branches of
		/// the hierarchical-name test assign the same name.
		/// </summary>
		public void AddAnnotation(DateTime dateTime, string tagName)
		{
			using (aaTrendAnnotationForm dlg = new aaTrendAnnotationForm())
			{
				dlg.Trend = this;
				if (HierarchicalNameSelected)
					dlg.TagName = tagName;
				else
					dlg.TagName = tagName;
				dlg.Time = dateTime;
				dlg.ShowDialog(this);	
			}
		}

		public void AddAnnotationWithSelectedItemAsDefault()
		{
			ITrendItemImpl item = SelectedItem;

			// With no selection, the first item is used as long as the sort-independent list is
			// not empty.
			if((null == item) && (0 != SortIndependentItems.Length))
			{
                item = Items[0];
            }

            if (item != null)
			{
				// The default time is the latest UTC now plus the item's time offset.
				AddAnnotation(LatestUTCNow() + item.TimeOffset, item.Name);
			}
		}

		public void ShowAnnotations()
		{
			using (aaTrendDataForm dlg = new aaTrendDataForm())
			{
				dlg.Trend = this;
                dlg.TimeZone = Options.TimeZone;
				dlg.Annotations();
				dlg.Text = s_localizer.GetString("aaTrend_annotationsList");
				dlg.ShowDialog(this);
				// Annotations are reloaded after the dialog closes, so edits made in it show on
				// the chart.
				RefreshAnnotations();
			}
		}

		public void ShowStatistics()
		{
			using (aaTrendDataForm dlg = new aaTrendDataForm())
			{
				dlg.Trend = this;
                dlg.TimeZone = Options.TimeZone;
				dlg.Statistics();
				dlg.Text = s_localizer.GetString("aaTrend_statistics");
				dlg.ShowDialog(this);
			}
		}

        #endregion

        #region Various Printing Functions
        public void ShowPrintDialog()
		{
			// Printing happens only when the print dialog returns OK.
			if (DialogResult.OK == aaSandBox.Print(PrintDocument))
			{
				Print();
			}
		}

		/// <summary>
		/// Starts an item update, then shows a modal progress form until the background worker sees
		/// the update finish, then prints. Any exception is shown to the user as a message.
		/// </summary>
		public void Print()
		{
			try
			{
				UpdateTrendItems();
				workerUpdateTrendThread = new BackgroundWorker();
				workerUpdateTrendThread.DoWork += new DoWorkEventHandler(workerUpdateTrendThread_DoWork);
				workerUpdateTrendThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerUpdateTrendThread_RunWorkerCompleted);
				workerUpdateTrendThread.RunWorkerAsync();
				printingProgressForm = new PrintingProgressForm();
				// The modal loop keeps the UI thread pumping messages while the worker waits, so
				// the update can finish. The form is closed from RunWorkerCompleted.
				printingProgressForm.ShowDialog();
				PrintDocument.Print();
			}
			catch (Exception exception)
			{
				ShowErrorMessage(exception.Message);
			}
		}

        /// <summary>
        /// Prints each file in turn: it loads the file with a fresh server collection, sets a range
        /// of the given duration ending now, updates, and waits before calling Print. Print does
        /// its own wait before printing. A failure in one file is logged and the loop moves on to
        /// the next file.
        /// </summary>
        public void PrintTrendBatch(string[] batchFiles, aaTimeRangeEnumeration duration)
		{
			if (batchFiles == null)
				throw new ArgumentNullException("batchFiles");

			foreach (string batchFile in batchFiles)
			{
				try
				{
					m_servers = aaServersFactory.Create();
					ReadFromFile(batchFile);
					m_filename = batchFile;
                    // Passing the same now as start and end lets the duration decide the span.
                    TimeRangePicker.SetStartAndEndTimes(LatestUTCNow(), LatestUTCNow(), duration);
					UpdateTrendItems();
					RefreshAnnotations();
					workerUpdateTrendThread = new BackgroundWorker();
					workerUpdateTrendThread.DoWork += new DoWorkEventHandler(workerUpdateTrendThread_DoWork);
					workerUpdateTrendThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(workerUpdateTrendThread_RunWorkerCompleted);
					workerUpdateTrendThread.RunWorkerAsync();
					printingProgressForm = new PrintingProgressForm();
					string fileName = Path.GetFileName(batchFile);
					// The progress form title gets the file name appended only when the path has
					// one.
					if (string.IsNullOrEmpty(fileName) == false)
						printingProgressForm.Text += " " + fileName;
					printingProgressForm.ShowDialog();
					Print();
				}
				catch (Exception exception)
				{
					Logger.LogError("Unable to print: " + batchFile + ", " + exception.ToString());
				}
			}
		}

		void workerUpdateTrendThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// The form may already be closed by the user, so it is closed only while still
			// visible.
			if (printingProgressForm != null && printingProgressForm.Visible)
				printingProgressForm.Close();
		}

		void workerUpdateTrendThread_DoWork(object sender, DoWorkEventArgs e)
		{
			// Polls every 300 ms until no update cycle is running and the update watchdog timer is
			// off. Joining the current thread with a timeout simply waits that long.
			while(InUpdateCycle || m_UpdateTrendWatchDogTimer.Enabled)
			{
				Thread.CurrentThread.Join(300);
			}
		}

        #endregion

        #region Annotation Functions
		/// <summary>
		/// Restarting the timer collapses repeated calls, so one annotation runs after the last
		/// call's interval has passed.
		/// </summary>
		public void AnnotateChart()
		{
			m_annotationTimer.Stop();
			m_annotationTimer.Start();
		}

		private void m_annotationTimer_Tick(object sender, EventArgs e)
		{
			// The timer is stopped first so the tick fires once per request.
			m_annotationTimer.Stop();
			aaUtilities.AnnotateWindow(Handle);
        }

        #endregion

        #region File Functions
        public static string GetFileFilter()
		{
			return s_localizer.GetString("aaTrend_FilesFilter");
		}

        #endregion

        #region Chart Attributes To Trend Attributes Mapping Functions
        internal static ChartDashStyle PenStyleToChartPenStyle(DashStyle ds)
		{
			// Maps a drawing dash style to the chart library's style through a static lookup
			// table. The reverse mapping below uses a second table.
			return (ChartDashStyle)s_PenStyleToChartPenStyle[ds];
		}

		internal static DashStyle ChartPenStyleToPenStyle(ChartDashStyle cds)
		{
			return (DashStyle)s_ChartPenStyleToPenStyle[cds];
		}

        #endregion

        #region Hierarchy Name Support Functions

		/// <summary>
		/// A null name throws. A blank or whitespace-only name returns false and changes nothing.
		/// Any other name is handed to the item list's hierarchical display.
		/// </summary>
		public bool TagDisplayChange(string tagName)
		{
			if (tagName == null)
				throw new ArgumentNullException("tagName");

			if (string.IsNullOrEmpty(tagName.Trim()))
				return false;

		
			TrendItemsList.HierarchicalNameDisplay(tagName);
			return true;
		}

		public bool HierarchicalNameSelected
		{
			get
			{
				return m_bHierarchicalNameSelected;
			}
			set
			{
				m_bHierarchicalNameSelected = value;
			}
		}

        #endregion

        #region TrendItemsList and TrendItem Functions

		/// <summary>
		/// Exposes the item list's DisableEditing flag inverted.
		/// </summary>
		public bool AllowGridEditing
		{
			get
			{
				return !trendItemsList.DisableEditing;
			}

			set
			{
				trendItemsList.DisableEditing = !value;
			}
		}

		private ITrendItemImpl PreviousSelectedItem
		{
			get
			{
				return trendItemsList.PreviousSelectedItem;
			}
		}

		public ITrendItemImpl SelectedItem
		{
			get
			{
				return trendItemsList.SelectedItem;
			}
			set
			{
				trendItemsList.SelectedItem = value;
			}
		}

		public ITrendItemImpl[] SelectedItems
		{
			get
			{
				ITrendItemImpl[] trendItems = trendItemsList.SelectedItems;

				return trendItems;
			}
		}

		public ITrendItemImpl[] Items
		{
			get
			{
				ITrendItemImpl[] trendItems = trendItemsList.Items;
				return trendItems;
			}
		}

        /// <summary>
        /// Keeps only items whose tag has a server that does not use HTTP. Items without a tag or
        /// server are left out.
        /// </summary>
        public ITrendItemImpl[] ItemsForAnnotation
        {
            get
            {
                var filteredItems = new List<aaTrendItem>();
                foreach (aaTrendItem item in Items)
                {
                    if (item.Tag != null && item.Tag.Server != null && !item.Tag.Server.UseHttp)
                    {
                        filteredItems.Add(item);
                    }
                }

                return filteredItems.ToArray();
            }
        }

        public ITrendItemImpl[] SortIndependentItems
		{
			get
			{
				ITrendItemImpl[] trendItems = trendItemsList.SortIndependentItems;	
				return trendItems;
			}
		}


        /// <summary>
        /// Return Items for data retrieval, x-axis enhanced where necessary.
        /// </summary>
        private ITrendItemImpl[] ItemsForDataRetrieval
        {
            get
            {
                // In XY scatter charts only paired items are retrieved. These are items that have
                // an x-axis item, plus the items referenced as one. For A, B and C where A uses C
                // as its x axis, A and C are returned in list order and B is dropped.
                ITrendItemImpl[] sidItems = SortIndependentItems;										      

                if (IsXYScatterPlotChartType)
                {
                    // Two data retrievals are needed for the used as x-axis 
                    // items(Estimated end and exact start)
                    bool[] bUsedAsXAxisTrendItem = new bool[sidItems.Length];
                    for (int i = 0; i < sidItems.Length; i++)
                    {
                        aaTrendItem current = sidItems[i] as aaTrendItem;
                        if (current.HasXAxisTrendItem)
                        {
                            bUsedAsXAxisTrendItem[i] = true;
                            // XAxisTrendItemIndex is an index into the sort-independent array, so
                            // it marks the partner at that position.
                            bUsedAsXAxisTrendItem[current.XAxisTrendItemIndex] = true;
                        }
                    }

                    ArrayList rv = new ArrayList();
                    for (int i = 0; i < sidItems.Length; i++)
                    {
                        if (bUsedAsXAxisTrendItem[i])
                            rv.Add(sidItems[i]);
                    }

                    ITrendItemImpl[] trendItems = (aaTrendItem[])rv.ToArray(typeof(aaTrendItem));
                    return trendItems;
                }
                else
                    return sidItems;
            }
        }

        /// <summary>
        /// Get items that are being used as x-axis items according to the parameter bUsedAsXAxisItem
        /// </summary>
        /// <returns></returns>
        private ITrendItemImpl[] GetXAxisItems(bool bUsedAsXAxisItem)
        {
            // true returns items referenced as another item's x axis, and false returns all
            // others. For A using C as its x axis, true gives [C] and false gives [A, B].
            ITrendItemImpl[] sidItems = SortIndependentItems;										      
            bool[] bUsedAsXAxisTrendItem = new bool[sidItems.Length];
            for (int i = 0; i < sidItems.Length; i++)
            {
                aaTrendItem current = sidItems[i] as aaTrendItem;
                if (current.HasXAxisTrendItem)
                {
                    bUsedAsXAxisTrendItem[current.XAxisTrendItemIndex] = true;
                }
            }

            ArrayList rv = new ArrayList();
            for (int i = 0; i < sidItems.Length; i++)
            {
                if (bUsedAsXAxisItem == bUsedAsXAxisTrendItem[i])
                    rv.Add(sidItems[i]);
            }

            ITrendItemImpl[] trendItems = (aaTrendItem[])rv.ToArray(typeof(aaTrendItem));
            return trendItems;
        }

        /// <summary>
        /// Removes data for items that are not being used as the x-axis
        /// </summary>
        internal void RemoveUnneededData()
        {
            // Among items not used as an x axis, only those that have no x-axis item of their own
            // lose their points and data. In the example, B is cleared and A is kept.
            foreach (aaTrendItem trendItem in GetXAxisItems(false))
            {
                if (!trendItem.HasXAxisTrendItem)
                {
                    trendItem.ResetPoints();
                    trendItem.ResetData();
                }
            }
        }

        /// <summary>
        /// Should only be used to setup defaults on startup
		/// </summary>
		public bool ItemsListVisible
		{
			get
			{
                return trendItemsList.Visible;
			}
			set
			{
				// Only a real change acts. It shows or hides the splitter together with the list,
				// marks the control dirty and re-runs the DisplayMode setter with the current
				// mode.
				if (trendItemsList.Visible != value)
				{
					splitterList.Visible = value;
                    trendItemsList.Visible = value;
					Dirty = true;
					DisplayMode = m_DisplayMode;
				}
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool ItemsListVertical
		{
			get
			{
				return m_bItemsListVertical;
			}
			set
			{
				// Only a real change re-docks. The splitter and list always share a side, and
				// docking at the bottom keeps the list's existing height.
				if(value != m_bItemsListVertical)
				{
					m_bItemsListVertical = value;
					if(true == value)
					{
						splitterList.Dock = DockStyle.Right;
                        trendItemsList.Dock = DockStyle.Right;
                        // 15 percent of the control width, never below 2 pixels: an 800-pixel
                        // control gives 120 pixels.
                        trendItemsList.Width = Math.Max(2, 15 * Width / 100);
                    }
					else
					{
						splitterList.Dock = DockStyle.Bottom;
                        trendItemsList.Dock = DockStyle.Bottom;
                    }
				}
			}
		}

		public bool SingleTagMode
		{
			get
			{
				return m_bDisplaySingleTag;
			}
			set
			{
				// Like StackTraces, but only selected items reload their data. Item visibility and
				// annotations are then updated for the new mode.
				m_bDisplaySingleTag = value;				
				if(false == value && false == StackTraces && HighlightCurrentTag && Items.Length > 1)
					PlotTrendItemOnTop(SelectedItem);
				foreach(aaTrendItem item in Items)
				{
					if(item.IsSelectedItem)
						item.Trend.RefreshData();
				}					
				ShowHideTrendItems();
				RefreshAnnotations();
				Dirty = true;
			}
		}

		public bool HighlightCurrentTag
		{
			get
			{
				return m_highlightCurrentTag;
			}
			set
			{
				// Re-applies the highlight to items and re-colors the selected trace.
				m_highlightCurrentTag = value;
				SetTrendItemHighlights();	
				UpdateTraceColoringForSelectedItem();	
				Dirty = true;
			}
		}

		// Keep these wrappers forever
		public Color HighlightShadowColor
		{
			get
			{
				return HighlightColor;
			}
			set
			{
				HighlightColor = value;
			}
		}

		/// <summary>
		/// The shadow offset is stored as the highlight pen width.
		/// </summary>
		public int HighlightShadowOffset
		{
			get
			{
				return HighlightPenWidth;
			}
			set
			{
				HighlightPenWidth = value;
			}
		}
		
		public Color HighlightColor
		{
			get
			{
				return m_HighlightColor;
			}
			set
			{
				m_HighlightColor = value;							
				SetTrendItemHighlights();	
				Dirty = true;
			}
		}

		public int HighlightPenWidth
		{
			get
			{
				return m_HighlightPenWidth;
			}
			set
			{
				m_HighlightPenWidth = value;	
				SetTrendItemHighlights();					
				Dirty = true;
			}
		}
        
		public int TagListRows
		{
			get
			{
				return trendItemsList.TagListRows;
			}
			set
			{		
				trendItemsList.TagListRows = value;	
			}
		}

        #endregion

        #region Other Trend Properties
        public bool Dirty
		{
			get
			{
				return m_dirty;
			}
			set
			{
				// Every assignment of true records an undo step, even when already dirty, so each
				// setter that marks dirty adds to the undo history. Setting false records nothing.
				m_dirty = value;			
				if(true == m_dirty)
				{
					AddUndo();
				}
			}
		}

		public string FileName
		{
			get
			{
				return m_filename;
			}
		}

		public bool HasBeenSaved
		{
			get
			{
				return m_bHasBeenSaved;
			}
		}
						
		public string FileFilter
		{
			get
			{
				return GetFileFilter();
			}
		}

        #endregion

        #region Servers and Connection Properties
        
        [Browsable(false)]
        [DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
        public IServersInterface Servers
        {
            get
            {
                // Creation goes through the setter so the state-change handler, options and axes
                // are wired up. The trace log marks the access as premature.
                if (null == m_servers)
                {
                    Logger.LogTrace("Premature servers instantiation in the trend object");
                    Servers = aaServersFactory.Create(true); // using web server since ElleLix Servers aren't compatible
                }
                return m_servers;
            }
            set
            {
				// The old collection is unhooked first so it stops calling back into this control.
				if (m_servers != null)
					m_servers.OnServerStateChange -= new ServerStateChangeDelegate(m_servers_OnServerStateChange);

                m_servers = value;

				if (m_servers != null)
					m_servers.OnServerStateChange += new ServerStateChangeDelegate(m_servers_OnServerStateChange);

				// Outside RT trend mode the shared TrendAction instance uses the same collection.
				if (false == m_RTTrendControlMode)
                    TrendAction.Instance.Servers = m_servers;

				// Any running update cycle is marked as ended when the collection changes.
				InUpdateCycle = false;
                trendItemsList.Servers = value;

				// Try to set all the locale information /time zones if the servers
				// are connected, and if they are not the function will return 
				// and these wont be called till the servers are connected

				SetTimeAxisGridAndInterval();
                SetTimeAxisLabels();
                SetValueAxisGridAndLabels();
            }
        }

		/// <summary>
		/// Reports whether a server collection exists, without the lazy creation the Servers getter
		/// performs.
		/// </summary>
		public bool PeekServersCreated()
		{
			bool serversCreated = false;
			if (m_servers != null)
			{
				serversCreated = true;
			}
			return serversCreated;
		}
				
		void m_servers_OnServerStateChange(object source, aaServerStateChangeArgs args)
		{
			// Only a Connected state on a live, non-disposed control reloads data. When the event
			// arrives on another thread, the reload is run synchronously on the UI thread.
			if (args.State == aaServerState.Connected && IsHandleCreated && !IsDisposed)
			{
				if (InvokeRequired)
					Invoke(new Func<bool>(() => RefreshData()));
				else
					RefreshData();
			}
		}

		public IServerBase CurrentServer
		{
			get
			{
				return m_CurrentServer;
			}
			set 
			{
				// aaRetrievalStyles.CurrentServer is set at the same time so the two stay in step.
				m_CurrentServer = value; aaRetrievalStyles.CurrentServer = value; 
			}
		}

		internal aaTrendOptions OptionsInternal
		{
			get
			{
				// Returns null if the options object is not an aaTrendOptions.
				return this.Options as aaTrendOptions;
			}
			set				
			{
				this.Options = value;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden)]
		public ITrendOptions Options
		{
			get
			{
				// Lazy creation reads Servers, which may create the server collection as well.
				if (null == m_trendOptions)
					Options = new aaTrendOptions(Servers, RTTrendControlMode);

                return m_trendOptions;
            }
            set
            {
                // The edited handler is moved from the old options object to the new one, so only
                // the current one raises it.
                if (m_trendOptions != null)
                    m_trendOptions.OnOptionsEdited -= m_trendOptionsEditedDelegate;

                // A value that is not an aaTrendOptions is stored as null.
                m_trendOptions = value as aaTrendOptions;

                if (null != m_trendOptions)
                {
                   m_trendOptions.OnOptionsEdited += m_trendOptionsEditedDelegate;
                   // The new options are applied at once, as if they had just been edited.
                   OnOptionsEdited(null, null);
                }
            }
        }
		
		public SortedList Requests
		{
			get
			{
				return m_requests;
			}
		}

		public bool Connecting
		{
			get
			{
				return m_bAsyncConnecting;
			}
		}

		private bool SetConnecting
		{
			set
			{
				m_bAsyncConnecting = value;
			}
        }

        public bool AppIsQuitting
        {
            set
            {
                // Write-only. The private MustKill property reads the same flag.
                m_bKillThreadWeAreQuitting = value;
            }
        }

		private bool MustKill
		{
			get
			{
				return m_bKillThreadWeAreQuitting;
			}
		}
        #endregion

        #region Live Mode Properties
        public bool LiveMode
		{
			get
			{
				return m_bLiveMode;
			}
			set
			{
				// The offset from now is recomputed and the refresh timer follows the value even
				// when the mode does not change.
				ComputeOffsetFromNow(value);
				bool bPrevious = m_bLiveMode;
				m_bLiveMode = value;
                m_liveModeTimer.Enabled = value;
				if (m_bLiveMode != bPrevious)
				{
                    if (m_bLiveMode)
                        TimeRangePicker.TrendMode = aaTimeRangePickerModeType.Live;

					if (m_bLiveMode == false)
					{
						// Leaving live mode fixes the picker to a range of the current span that
						// ends at the time axis maximum.
						DateTime endTime = FromNormalizedTime(GetTimeAxis().Maximum);
						DateTime startTime = endTime.Subtract(TimeSpan);
						TimeRangePicker.SetStartAndEndTimesUTC(startTime, endTime, Duration);
					}
					else
					{
						foreach (aaTrendItem trendItem in ItemsForDataRetrieval)
						{
							// On entering live mode, Delta retrieval items do not need their live
							// start and cycle refreshed, but all other retrieval items do.
							if (trendItem.ItemRetrievalMode == aaRetrievalMode.Delta)
								trendItem.ItemMustRefreshLiveStartAndCycle = false;
							else
								trendItem.ItemMustRefreshLiveStartAndCycle = true;
						}

						// Outside RT trend mode the counter is loaded with the full-chart refresh
						// count.
						if (!m_RTTrendControlMode)
							m_liveModeIntervalCount = LiveModeRefreshEntireChartIntervalCount;
					}

					// The dates-changed event fires only when the mode actually changes. The
					// replay-mode state is announced after every assignment.
					FireDatesChangedEvent();
				}
				AnnunciateReplayMode();
			}
		}

		/// <summary>
		/// Minimum of 250ms and a max of 300000 (5 minutes)
		/// </summary>
		public int LiveModeIntervalMS
		{
			get
			{
				return m_liveModeTimer.Interval;
			}
			set
			{
				// Out-of-range values are clamped, so 100 becomes 250 and 600000 becomes 300000.
				m_liveModeTimer.Interval = Math.Min(300000, Math.Max(250, value));
				Dirty = true;
			}			
		}

        public int FreezeDuration
        {
            get
            {
                return m_FreezeDuration;
            }
            set
            {
                m_FreezeDuration = value;
            }
        }

        public bool AllowFreeze
        {
            get
            {
                return m_allowFreeze;
            }
            set
            {
                m_allowFreeze = value;
            }
        }
        #endregion        

        #region Properties For Control Appearance               
        public bool ShowPenSelector
		{
			get
			{
				return m_bShowPenSelector;
			}
			set
			{
				// Going through ItemsListVisible also toggles the splitter and marks the control
				// dirty.
				ItemsListVisible = m_bShowPenSelector = value;
				TrendItemsList.Visible = value;
			}
		}
       
		public int LiveModeRefreshEntireChartIntervalCount
		{
			get
			{
				return m_liveModeRefreshEntireChartIntervalCount;
			}
			set
			{
				m_liveModeRefreshEntireChartIntervalCount = value;
			}
        }
        #endregion
        
        #region Chart Background Color
        public Color BackgroundColor
		{
			get
			{
				return chartImplementation.BackColor;
			}
			set
			{
                // Alpha is forced to 255, so a half-transparent color is stored as opaque.
                chartImplementation.BackColor = Color.FromArgb(255, value);
				Dirty = true;							
			}
		}

		public Color BackGradientEndColor
		{
			get
			{
				return chartImplementation.BackGradientEndColor;
			}
			set
			{								
				chartImplementation.BackGradientEndColor = value;					
				Dirty = true;					
			}
		}			
        #endregion
        
        #region Backgorund Image
		public string BackImage
		{
			get
			{
				return chartImplementation.BackImage;
			}
			set
			{											
				// A null, empty or whitespace path clears the image. Otherwise the trimmed path is
				// used only if it validates. An invalid image leaves the previous image and the
				// dirty flag as they were.
				if (value != null && value.Trim().Length > 0)
				{							
					string imageName = value.Trim();
					if(aaUtilities.ValidateImage(imageName))				
					{	
						// Detect Transp color
						Bitmap bitmap = Image.FromFile(imageName) as Bitmap;
						if (bitmap != null)
							chartImplementation.BackImageTranspColor = bitmap.GetPixel(0, bitmap.Height-1);
						chartImplementation.BackImage = imageName;
						Dirty = true;							
					}
				}
				else
				{
                    chartImplementation.BackImage = "";
					Dirty = true;							
				}
			}
		}

		public aaTrendGradientType BackGradient
		{
			get
			{
				// Gradient types are converted through a pair of static lookup tables, one for
				// each direction.
				return (aaTrendGradientType)s_ChartGradientTypeToGradientType[chartImplementation.BackGradientType];
			}
			set
			{					
                chartImplementation.BackGradientType = (GradientType)s_GradientTypeToChartGradientType[value];					
				Dirty = true;					
			}
        }
        #endregion

        #region Properties For The Chart Area
        public Color PlotColor
		{
			get
			{
				return GetDefaultChartArea().BackColor;
			}
			set
			{
				GetDefaultChartArea().BackColor = value;
				Dirty = true;									
			}
		}

		public Color PlotGradientEndColor
		{
			get
			{	
				return GetDefaultChartArea().BackGradientEndColor;			
			}
			set
			{					
				GetDefaultChartArea().BackGradientEndColor = value;
				Dirty = true;					
			}
		}
        #endregion

        #region Properties for the plot image
		public string PlotImage
		{
			get
			{
				// Returns the image the chart area actually ended up with in the last assignment.
				// After a failed load this is empty.
				return m_imageBeforeGracePeriod;
            }
            set
            {
                SetPlotAreaImage(value);
				m_imageBeforeGracePeriod = GetDefaultChartArea().BackImage;
				Dirty = true;
            }
        }

        private void SetPlotAreaImage(string fileName)
        {
		    try
		    {
		        // A null or blank name clears the image.
		        if (fileName != null && fileName.Trim().Length > 0)
		        {
		            // Detect Transp color
		            string errorMsg;
		            bool validImageFormat = true;

		            // Do not turn off image format validation mode for trend service
		            // Due to security concern, we do not want any applications to access
		            // folders not accessible from trend service (for example, history
		            // data can show up on a VM machine, while getting backgroud image
		            // from host machine of VM machine will be denied or prompt for username,
		            // passowrd every time
		            //
		            // HOWEVER, we need a mechanism to allow trend shooter to kick off trend
		            // from fix machines (client) to trend service (server) if the put path
		            // is configurated to allow so.
		            if (!m_RTTrendControlMode)
		            {
		                // In RT trend mode validation is skipped and the file is loaded directly.
		                // Elsewhere, SuppressErrors decides whether validation errors are
		                // reported.
		                validImageFormat = aaUtilities.ValidateImage(fileName, !SuppressErrors, out errorMsg);
		            }
		            if (validImageFormat)
		            {
		                // Detect Transp color
		                Bitmap bitmap = Image.FromFile(fileName) as Bitmap;
		                if (bitmap != null)
		                {
		                    // The bottom-left pixel is used as the transparent color.
		                    GetDefaultChartArea().BackImageTranspColor = bitmap.GetPixel(0, bitmap.Height - 1);
		                }
		                GetDefaultChartArea().BackImage = fileName;
		            }
		        }
		        else
		        {
		            //Hide background image
		            GetDefaultChartArea().BackImage = "";
		        }
		    }
		    catch (Exception ex)
		    {
		        // Any exception while loading is logged and leaves the plot area without an image.
		        Logger.LogError("Failed to set the plot image. setting it to empty screen." + ex.ToString());
		        GetDefaultChartArea().BackImage = "";
		    }
		}

        /// <summary>
        /// Set PlotImageFromMemory
        /// Used for Disolve Pinpoint for check images.
        /// </summary>
        private Image PlotImageFromMemory
		{
			set
			{		
				// A non-null value must be a Bitmap. Null clears the in-memory image and keeps the
				// old transparent color.
				if (value != null)
				{
					Bitmap bitmap = (Bitmap)value;
					GetDefaultChartArea().BackImageTranspColor = bitmap.GetPixel(0, bitmap.Height-1);
				}
				GetDefaultChartArea().BackImageMemory = value;		
			}
		}

		public aaTrendGradientType PlotGradient
		{
			get
			{
                return (aaTrendGradientType)s_ChartGradientTypeToGradientType[GetDefaultChartArea().BackGradientType];
			}
			set
			{					
				GetDefaultChartArea().BackGradientType = (GradientType)s_GradientTypeToChartGradientType[value];					
				Dirty = true;					
			}
		}
        #endregion

        #region Properties for border
		public Color BorderColor 
		{
			get
			{
				return GetDefaultChartArea().BorderColor;
			}
			set
			{				
				// Need to also set the border lines on the AXIS
				// TO ALSO BE FADED, if not the ScaleViewEventHandler gets
				// confused, and when you zoom more, the whole thing jumps
				// it is hard to reproduce but easier when in colored axis lines
				GetDefaultChartArea().BorderColor = value;

				Axis timeAxis = GetTimeAxis();
				Axis vAxis = GetValueAxis();
				// The chained assignment gives the same color to the line of both time axes and
				// both value axes.
				timeAxis.LineColor = GetTimeAxis2().LineColor = GetValueAxis2().LineColor = vAxis.LineColor = timeAxis.LineColor = value;		
				Dirty = true;									
			}
		}
				
		public int BorderWidth
		{
			get
			{
				return GetDefaultChartArea().BorderWidth;				
			}
			set
			{					
				// Clamped to 0..10, so -3 becomes 0 and 15 becomes 10.
				GetDefaultChartArea().BorderWidth = Math.Max(0, Math.Min(10, value));			
				Dirty = true;		
			}
		}
		
		public DashStyle BorderStyle
		{
			get
			{
				return ChartPenStyleToPenStyle(GetDefaultChartArea().BorderStyle);
			}
			set
			{		
				// Undefined values and Custom are ignored and do not mark the control dirty.
				if (Enum.IsDefined(typeof(DashStyle), value) && value != DashStyle.Custom)
				{
					GetDefaultChartArea().BorderStyle = PenStyleToChartPenStyle(value);
					Dirty = true;							
				}
			}
        }
        #endregion
    }
}
