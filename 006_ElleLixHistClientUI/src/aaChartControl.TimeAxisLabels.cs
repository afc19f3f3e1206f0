using System;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.Management;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using ElleLix.Diagnostics;
using Dundas.Charting.WinControl;
using ElleLix.HistClient.Util;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.TagPicker;
using ElleLix.HistClient.TimeRangePicker;

namespace ElleLix.HistClient.UI
{
	// <summary>Design surface of the trend control.</summary>
	public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl,IWatermarkControl
	{

		#region Public Properties
		/// <summary>Returns or sets the number of X value axis grid lines per label, limited
		/// to the range 1 to 20</summary>
		public int NumXValueAxisGridLinesPerLabel
		{
			get
			{
				return m_numXValueAxisGridLinesPerLabel;
			}
			set
			{
				// The value is clamped to 1..20, so 0 becomes 1 and 25 becomes 20. The grid
				// interval is recomputed before the labels because the labels are laid out using
				// the axis Interval.
				m_numXValueAxisGridLinesPerLabel = Math.Min(20, Math.Max(1, value));
				SetTimeAxisGridAndInterval();
				SetTimeAxisLabels();
				Dirty = true;
			}
		}

		/// <summary>Returns whether or not the X value axis line is out of range on the
		/// low end</summary>
		public bool XAxisOutOfRangeLow
		{
			get
			{
				return ( m_bXAxisOutOfRangeLow );
			}
		}

		/// <summary>Returns whether or not the X value axis line is out of range on the
		/// high end</summary>
		public bool XAxisOutOfRangeHigh
		{
			get
			{
				return ( m_bXAxisOutOfRangeHigh );
			}
		}

		/// <summary>Returns the color to use when displaying an X value axis line that is out
		/// of range</summary>
		public Color XAxisOutOfRangeColor
		{
			get
			{
				return ( m_xAxisOutOfRangeColor );
			}
		}

		internal Series OrnamentalSeries
		{
			get
			{
				// The ornamental series is kept as the last series in the chart collection. If it
				// is already last it is returned unchanged. Otherwise it is removed and added
				// again at the end. With an empty collection it is simply added.
				int count = chartImplementation.Series.Count;
				int ornamentalIndex = count - 1;
				if( ornamentalIndex >= 0 )
				{
					if( m_ornamentalSeries == chartImplementation.Series[ornamentalIndex] )
					{
						return m_ornamentalSeries;
					}

					// Removing before adding keeps a single copy of the series, now at the end.
					chartImplementation.Series.Remove( m_ornamentalSeries );
				}

				chartImplementation.Series.Add( m_ornamentalSeries );

				return m_ornamentalSeries;
			}
		}

		/// <summary>Returns or sets the color excursion type of the target region</summary>
		public aaTargetRegionExcursionType TargetRegionExcursionType
		{
			get
			{
				return ( m_targetRegionExcursionType );
			}
			set
			{
				m_targetRegionExcursionType = value;
				UpdateTraceColoring();
				Dirty = true;
			}
		}

		/// <summary>Returns or sets the opacity of the target region.  A value of 100 means completely opaque, while
		/// 0 means completely transparent</summary>
		public int TargetRegionOpacity
		{
			get
			{
				return ( m_targetRegionOpacity );
			}
			set
			{
				// The value is clamped to 0..100, so -5 becomes 0 and 150 becomes 100.
				m_targetRegionOpacity = Math.Min( 100, Math.Max( 0, value ) );
				InvalidateDisplay = true;
				Dirty = true;
			}
		}

		/// <summary>Returns or sets the color of the target region, when excursions are displayed</summary>
		public System.Drawing.Color TargetRegionExcursionColor
		{
			get
			{
				return ( m_targetRegionExcursionColor );
			}
			set
			{
				m_targetRegionExcursionColor = value;
				Dirty = true;
			}
		}

		/// <summary>Returns the number of retrieval styles available</summary>
		public int NumOptionsStyles
		{
			get
			{
				int numOptions = 0;
				try
				{
					int versionHint = 9;
					aaStringObjectPair[] styleList = aaRetrievalStyles.ServeStyleList( CultureInfo.CurrentCulture.Name, versionHint, false );
					// The full culture name and the two-letter language name may yield lists of
					// different lengths. The larger count is reported.
					numOptions = aaRetrievalStyles.ServeStyleList( CultureInfo.CurrentCulture.TwoLetterISOLanguageName, versionHint, false ).Length;
					if( styleList.Length > numOptions )
					{
						numOptions = styleList.Length;
					}
				}
				catch( Exception e )
				{
					// This should not follow to here. But, the IncSnap control has been done that way, so do not risk it.
					Logger.LogError( e.ToString() );
					// On failure one style is still reported, so callers always have at least one
					// entry to show.
					numOptions = 1;
				}
				return ( numOptions );
			}
		}

		/// <summary>Returns the name of the retrieval style available at the indicated index</summary>
		/// <param name="index">Is the index of the retrieval style</param>
		/// <returns>
		/// The name of the retrieval style available at the indicated index
		/// </returns>
		public string GetOptionsStyle( int index )
		{
			int numStyles = 0;
			string resultString = s_localizer.GetString( "aaTrend_CustomRetrievalStyle" );
			string currentCultureString = "";
			try
			{
				int versionHint = 9;
				aaStringObjectPair[] currentCultureList = aaRetrievalStyles.ServeStyleList( CultureInfo.CurrentCulture.Name, versionHint, false );
				aaStringObjectPair[] twoLetterCultureList = aaRetrievalStyles.ServeStyleList( CultureInfo.CurrentCulture.TwoLetterISOLanguageName, versionHint, false );
				numStyles = twoLetterCultureList.Length;
				if( currentCultureList.Length >= numStyles )
				{
					numStyles = currentCultureList.Length;
					if( numStyles == 0 )
					{
						currentCultureString = resultString;
					}
					if( index >= numStyles )
					{
						currentCultureString = "";
					}
					currentCultureString = currentCultureList[ index ].DisplayString;
				}
				else
				{
					if( numStyles == 0 )
					{
						currentCultureString = resultString;
					}
					if( index >= numStyles )
					{
						currentCultureString = "";
					}
					currentCultureString = twoLetterCultureList[ index ].DisplayString;
				}
			}
			catch( Exception e )
			{
				// This should not follow to here. But, the IncSnap control has been done that way, so do not risk it.
				Logger.LogError( e.ToString() );
				// On failure the localized custom style name is returned.
				currentCultureString = resultString;
			}
			return ( currentCultureString );
		}

		/// <summary>Returns the number of retrieval styles available for the indicated trend item</summary>
		/// <param name="trendItem">Is the trend item to check</param>
		/// <returns>
		/// The number of retrieval styles available for the indicated trend item
		/// </returns>
		public int NumItemStyles( ITrendItemImpl trendItem )
		{
			int numItems = 0;
			if( trendItem == null )
			{
				// Without a trend item a single style is reported.
				numItems = 1;
			}
			else
			{
				try
				{
					int serverVersion = 9;
					// Servers older than version 9 are asked for the version 8 style list.
					if( !( trendItem.Tag.Server.IsVersion9OrHigher ) )
					{ // Check to see if the server is NOT at least version 9
						// Update our version number
						serverVersion = 8;
					}
					// The item is stored on the static retrieval-styles object before
					// ServeStyleList is called. Both lists below are built for this item.
					aaRetrievalStyles.retrievalTrendItem = trendItem as aaTrendItem;
					aaStringObjectPair[] styleList = aaRetrievalStyles.ServeStyleList( CultureInfo.CurrentCulture.Name, serverVersion, true );
					numItems = aaRetrievalStyles.ServeStyleList( CultureInfo.CurrentCulture.TwoLetterISOLanguageName, serverVersion, true ).Length;
					if( styleList.Length > numItems )
					{
						numItems = styleList.Length;
					}
				}
				catch( Exception e )
				{
					// This should not follow to here. But, the IncSnap control has been done that way, so do not risk it.
					Logger.LogError( e.ToString() );
					// As above, failure still reports one style.
					numItems = 1;
				}
			}
			return ( numItems );
		}

		/// <summary>Returns the name of the retrieval style available for the indicated trend item at the indicated index</summary>
		/// <param name="trendItem">Is the trend item</param>
		/// <param name="index">Is the index of the retrieval style to obtain</param>
		/// <returns>
		/// The name of the retrieval style available for the indicated trend item at the indicated index
		/// </returns>
		public string GetItemStyle( ITrendItemImpl trendItem, int index )
		{
			string resultString = "";
			string itemString = s_localizer.GetString( "aaTrend_CustomRetrievalStyle" );
			if( trendItem == null )
			{
				// Without a trend item the localized custom style name is returned.
				resultString = itemString;
			}
			else
			{
				try
				{
					int numStyles = 0;
					int serverVersion = 9;
					if( !( trendItem.Tag.Server.IsVersion9OrHigher ) )
					{ // Check to see if the server is NOT at least version 9
						serverVersion = 8;
					}
					aaRetrievalStyles.retrievalTrendItem = trendItem as aaTrendItem;
					aaStringObjectPair[] currentCultureList = aaRetrievalStyles.ServeStyleList( CultureInfo.CurrentCulture.Name, serverVersion, true );
					aaStringObjectPair[] twoLetterCultureList = aaRetrievalStyles.ServeStyleList( CultureInfo.CurrentCulture.TwoLetterISOLanguageName, serverVersion, true );
					numStyles = twoLetterCultureList.Length;
					if( currentCultureList.Length >= numStyles )
					{
						numStyles = currentCultureList.Length;
						if( numStyles == 0 )
						{
							resultString = itemString;
						}
						if( index >= numStyles )
						{
							resultString = "";
						}
						resultString = currentCultureList[ index ].DisplayString;
					}
					else
					{
						if( numStyles == 0 )
						{
							resultString = itemString;
						}
						if( index >= numStyles )
						{
							resultString = "";
						}
						resultString = twoLetterCultureList[ index ].DisplayString;
					}
				}
				catch( Exception e )
				{
					// This should not follow to here. But, the IncSnap control has been done that way, so do not risk it.
					Logger.LogError( e.ToString() );
					resultString = itemString;

				}
			}
			return ( resultString );
		}

		/// <summary>Gets or sets retrieval state of the update to current time button. This
		/// property can be used to ensure state of the retrieval button.</summary>
		public int UpdateToCurrentTimeButtonState
		{
			get
			{
				return ( m_UpdateToCurrentTimeButtonState );
			}
			set
			{
				m_UpdateToCurrentTimeButtonState = value ;
			}
		}
		#endregion		
		
		#region Events

		///<summary>Called when a trend item is added to the trend control</summary>    
		public event TrendItemDelegate OnTrendItemAdded;

		///<summary>Called when a trend item is removed from the trend control</summary>    
		public event TrendItemDelegate OnTrendItemRemoved;

		///<summary>Called when a trend item is selected in the trend control</summary>    
		public event TrendItemDelegate OnTrendItemSelected;

		///<summary>Called when the dates in the trend control have changed</summary>    
		public event TrendDatesChangedDelegate OnTrendDatesChanged;

		///<summary>Called when the state of the trend control has changed</summary>    
		public event TrendStateChangedDelegate OnTrendStateChanged;

		///<summary>Called when the refresh button is pressed in the trend control</summary>
		public event TrendDataRefreshed OnRefreshData;

		///<summary>Called when the way a trend item is displayed has changed</summary>    
		public event TrendItemDelegate OnTrendItemDisplayCharacteristicsChanged;

		/// <summary>Called when the trending mode (i.e.: History, Live, or Refresh) is changed.</summary>
		public event TrendModeChangedDelegate OnTrendModeChanged;

		/// <summary>Called when the trend chart type is changed.</summary>
		internal event ChartTypeChangedDelegate OnChartTypeChanged;

		/// <summary>Called when the state of the trend pen selection is changed.</summary>
		public event PenSelectionChangedDelegate OnPenSelectionChanged;

		/// <summary>Called when the state of the trend pen display is changed.</summary>
		public event PenDisplayChangedDelegate OnPenDisplayChanged;

		/// <summary>Called when the trend item properties are changed.</summary>
		///<remarks>
		///This is similar but different than the Display Characteristics event in that the style or retrieval state of
		///the trend item may have been changed.
		///</remarks>
		internal event ItemPropertiesChangedDelegate ItemPropertiesChanged;

		/// <summary>Fires the dates changed event</summary>
		private void FireDatesChangedEvent()
		{
			if( OnTrendDatesChanged != null )
			{
				OnTrendDatesChanged();
			}
		}

		/// <summary>Fires the refresh data event</summary>
		private void FireRefreshDataEvent()
		{
			if( OnRefreshData != null )
			{
				OnRefreshData();
			}
		}

		/// <summary>Fires the state changed event</summary>
		internal void FireStateChangedEvent()
		{
			if( OnTrendStateChanged != null )
			{
				OnTrendStateChanged();
			}
		}
		/// <summary>Fires the pen selection changed event</summary>
		internal void FirePenSelectionChangedEvent()
		{
			if( OnPenSelectionChanged != null )
			{
				OnPenSelectionChanged();
			}
		}
		/// <summary>Fires the pen display changed event</summary>
		internal void FirePenDisplayChangedEvent()
		{
			if( OnPenDisplayChanged != null )
			{
				OnPenDisplayChanged();
			}
		}	
														   /// <summary>Fires the display changed event</summary>
		internal void FireTrendItemDisplayChanged( aaTrendItem trendItem )
		{
			// The UI refresh runs only when updates are not suppressed. The list, coloring, trend
			// and value axis are updated before subscribers are notified, so they see the
			// refreshed state.
			if( avoidTrendItemUiUpdate == false )
			{
				UpdateTrendItemsList();
				UpdateTraceColoring();
				UpdateTrend( true );
				RefreshChartForValueAxis();

				if( OnTrendItemDisplayCharacteristicsChanged != null )
				{
					OnTrendItemDisplayCharacteristicsChanged( this, trendItem );
				}
			}
		}
		/// <summary>Fires the trend mode changed event</summary>
		private void FireTrendModeChanged( aaTrendModeEnumeration trendMode )
		{
			if( OnTrendModeChanged != null )
			{
				OnTrendModeChanged( trendMode );
			}
		}
		#endregion

		#region Public Functions

		private void SetThemeColors()
		{
			splitterList.BackColor = aaThemeUtilities.GetColor( ElleLix.CommonUI.ThemeColor.EUserInterfacePart.ContrastColor );			
		}

		internal ChartArea GetDefaultChartArea()
		{
			return ( m_defaultChartArea );
		}

		/// <summary>Removes the alarm and trend series of a trend item</summary>
		/// <param name="trendItem">Is the trend item to clean up</param>
		internal void RemoveAlarmsAndEventSeries( aaTrendItem trendItem )
		{
			string alarmSeriesName = trendItem.Name + "AlarmSeries";
			string trendSeriesName = trendItem.Name + "TrendSeries";
			string eventSeriesName = trendItem.Name + eventAnnotationSeriesNameSuffix;

			// The loop walks backwards so that RemoveAt does not shift series that have not been
			// checked yet.
			for( int index = chartImplementation.Series.Count - 1; index >= 0; index-- )
			{
				if( ( chartImplementation.Series[ index ].Name.Contains( alarmSeriesName ) ) ||
					( chartImplementation.Series[ index ].Name.Contains( trendSeriesName ) ) ||
					( chartImplementation.Series[ index ].Name.Contains( eventSeriesName ) ) )
				{
					chartImplementation.Series.RemoveAt( index );			
				}
			}
		}

		/// <summary>Removes a trend item from the trend</summary>
		/// <remarks>Does not operate on the trend item list</remarks>
		/// <param name="trendItem">Is the trend item to remove</param>
		private void RemoveTrendItemFromTrend( aaTrendItem trendItem )
		{
			// The data is reset before the series is removed. The axes and stacking are then
			// recomputed for the remaining items.
			trendItem.ResetData();
			chartImplementation.Series.Remove( trendItem.Series );
			RemoveAlarmsAndEventSeries( trendItem );
			SetTimeAxisLabels();
			SetValueAxisGridAndLabels();
			EnableDisableStackTraces();
		}
		#endregion

		#region Private Functions

		/// <summary>
		/// Get/Set the number of rows to display when in Cyclic mode. Cyclic rows is only
		/// used when the Trend is displaying History data and there is a date range
		/// selected.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public int CyclicRows
		{
			get
			{
				if( m_bUseCyclicRows )
				{
					return ( m_cyclicRows );
				}
				return ( GetRowCount( StartTime, EndTime ) );
			}
			set
			{
				// Setting any value switches on cyclic rows. Until then the getter computes the
				// count from the current start and end times.
				m_bUseCyclicRows = true;
				m_cyclicRows = value;
			}
		}

		/// <summary>Gets the number of rows to produce for the specified time range</summary>
		/// <param name="s">Is the starting time</param>
		/// <param name="e">Is the ending time</param>
		/// <returns>The number of rows that maximizes the resolution</returns>
		internal int GetRowCount( DateTime s, DateTime e )
		{
			// This controls the resolution vs. amount of data that gets returned.
			// 1.5 means an estimate of 1.5 pixels per returned datapoint (or approximately 1 datapoint per each new horizontal pixel)
			// more restrictive returns less data
			double maximumNumberOfRows = ( ( ( e.Subtract( s ).TotalMilliseconds / TimeSpan.TotalMilliseconds ) *
												( Screen.PrimaryScreen.WorkingArea.Width / 1.5 ) ) );
			// The row count is the smaller of a pixel-based estimate and a clock-resolution cap.
			// The estimate is the fraction of TimeSpan covered by s..e, times the screen width
			// divided by 1.5. For example, covering the whole TimeSpan on a 1920 pixel wide screen
			// gives 1920 / 1.5 = 1280 rows.
			double maximumClockResolution = TimeSpan.TotalMilliseconds / SQLCLOCKRESOLUTION;

			// We may be in cyclic mode. Cyclic mode is only available by the interface,
			// if we aren't in Live mode, and there are two selected dates.
			if( m_bUseCyclicRows && !LiveMode )
			{
				// A user-chosen cyclic row count replaces both limits, but only outside Live mode.
				maximumClockResolution = maximumNumberOfRows = m_cyclicRows;
			}

			// Find the minimum of maximum rows desired and minimum resolution
			return( ( int ) Math.Max( 2, Math.Min( maximumNumberOfRows, maximumClockResolution ) ) );
		}

		/// <summary>Sets the state of the labels in the trend</summary>
		/// <param name="state">True to enable labels visiblity, false to make them disappear</param>
		private void SetLabelState( bool state )
		{
			( ( AxisLabels ) GetTimeAxis() ).LabelStyle.Enabled = state;
			( ( AxisLabels ) GetTimeAxis2() ).LabelStyle.Enabled = state;
			( ( AxisLabels ) GetValueAxis() ).LabelStyle.Enabled = state;
			( ( AxisLabels ) GetValueAxis2() ).LabelStyle.Enabled = state;
		}

		/// <summary>Maximizes the trend area taking up the entire control</summary>
		private void MaximizeThePlotArea()
		{
			// There is a strange bug in the chart control whereby an event axis "Annotation" width of 1 or more pixels
			// will cause the negative value axes to collapse to exist only ON the value axis itself.
			// Reducing the splitter list height to 2 seems to fix the issue
			splitterList.Height = 2;

			// Set up default area coordinates
			GetDefaultChartArea().InnerPlotPosition.X = 0;
			GetDefaultChartArea().InnerPlotPosition.Y = 0f;
			GetDefaultChartArea().InnerPlotPosition.Width = 100;
			GetDefaultChartArea().InnerPlotPosition.Height = 100;

			// With Position.Y at 0.1 the outer height is 100 - 0.2 = 99.8 percent.
			GetDefaultChartArea().Position.Y = 0.1f;
			float height = GetDefaultChartArea().Position.Height = 100f - ( 2 * GetDefaultChartArea().Position.Y );

			float timeAxisWidth;
			if( ShowTimeAxisCursors )
				timeAxisWidth = 3.5f;
			else
				timeAxisWidth = 2;

			float eventAxisWidth = 4;

			// Trend Portion
			if( timeAxisWidth < 0f )
				timeAxisWidth = 0f;
			else if( timeAxisWidth > 100f )
				timeAxisWidth = 100f;
			GetDefaultChartArea().InnerPlotPosition.Y = timeAxisWidth;

			// The inner height leaves room for the time axis band above and a 4 percent event band
			// below. Without time cursors this is 99.8 - (2 + 4) = 93.8.
			float tempHeight = height - ( timeAxisWidth + eventAxisWidth );

			if( tempHeight < 0f )
				tempHeight = 0f;
			else if( tempHeight > 100f )
				tempHeight = 100f;
			GetDefaultChartArea().InnerPlotPosition.Height = tempHeight;
			// End of Trend Portion

			// Value Axis Width Portion (Grey strip on left)
			float valueAxisWidth = 2f;
			float valueAxisHeight = 1f;
			GetDefaultChartArea().Position.X = 0.1f;
			// The value axis strip is 2 percent of the width, 2 * 99.8 / 100 = 1.996. The inner
			// width is 99.8 * (99.8 - 3) / 100 = 96.6064.
			float width = GetDefaultChartArea().Position.Width = 100f - ( 2 * GetDefaultChartArea().Position.X );

			// Bounds Checking
			float realValueAxisWidth = ( valueAxisWidth * width ) /
										( 100f );
			if( realValueAxisWidth < 0f )
				realValueAxisWidth = 0f;
			else if( realValueAxisWidth > 100f )
				realValueAxisWidth = 100f;

			GetDefaultChartArea().InnerPlotPosition.X = realValueAxisWidth;

			float tempWidth = ( width * ( width - ( valueAxisWidth + valueAxisHeight ) ) ) / 100f;
			// Bounds Checking
			if( tempWidth < 0f )
				tempWidth = 0f;
			else if( tempWidth > 100f )
				tempWidth = 100f;

			GetDefaultChartArea().InnerPlotPosition.Width = tempWidth;
			// End of Value Axis Portion (Grey strip on left)

			SetLabelState( false );
		}

		/// <summary>Compute the drawing areas for each of the Axes, as well as the plot area</summary>
		private void CalculateChartDrawingArea()
		{
			// Below 3 pixels the chart is too small to size. This return sits before the try, so
			// ReCalc and the invalidation in the finally block do not run.
			if( chartImplementation.Height <= 2
				|| chartImplementation.Width <= 2 )
			{
				return;
			}

			// The font has a certain height in pixels which is constant.
			// We must convert this to a percentage
			try
			{
				GetValidFontHeight( this.Font );
				// The font height is fixed in pixels, but the chart positions are percentages of
				// the control. For example, a 13 pixel font on a 400 pixel tall chart gives 3.25
				// percent.
				float labelHeightAsPercent = this.Font.GetHeight() * 100f / chartImplementation.Height;
				float labelWidthAsPercent = this.Font.GetHeight() * 100f / chartImplementation.Width;

				// If area labels are disabled, maximize the plot area, and skip the figuring
				if( ValueAxisLabel == aaValueAxisLabelEnumeration.NoScale )
				{
					// Returning inside the try still runs the finally block, so ReCalc and the
					// redraw flag are applied after the maximized layout.
					MaximizeThePlotArea();
					return;
				}

				// Adjust our splitter to give us more of a thin area, or a little thicker.  Because the
				// chart control has a little bugger where it always insists on loosening one side of a three
				// side triangle, which means that we don't totally control how thin we can make the palette, we
				// must do this
				if( m_RTTrendControlMode )
				{
					if( ShowPenSelector )
						splitterList.Height = 2;
					else
						splitterList.Height = 1;
				}

				if( m_RTTrendControlMode )
				{
					GetDefaultChartArea().TrendLabelsDisplay = TrendLabelsDisplay;
					if( TrendLabelsDisplay == aaLabelDisplayEnumeration.NoLabels )
					{
						GetDefaultChartArea().InnerPlotPosition.X = 0f;
						GetDefaultChartArea().InnerPlotPosition.Y = 0f;
						GetDefaultChartArea().InnerPlotPosition.Width = 100;
						GetDefaultChartArea().InnerPlotPosition.Height = 100;
						// This early return also runs the finally block.
						return;
					}
				} 

				// Chart Area
				GetDefaultChartArea().Position.Y = 0.1f * labelHeightAsPercent;
				float height = GetDefaultChartArea().Position.Height = 100f - ( 2 * GetDefaultChartArea().Position.Y );
				float timeAxisWidth, eventAxisWidth;
				if( m_RTTrendControlMode )
				{
					if( ShowTimeAxisCursors )
						timeAxisWidth = 3.5f * labelHeightAsPercent;
					else
						timeAxisWidth = 2 * labelHeightAsPercent;

					eventAxisWidth = 4 * labelHeightAsPercent;

					// Trend Portion
					if( timeAxisWidth < 0f )
						timeAxisWidth = 0f;
					else if( timeAxisWidth > 100f )
						timeAxisWidth = 100f;
					GetDefaultChartArea().InnerPlotPosition.Y = timeAxisWidth;

					float tempHeight = height - ( timeAxisWidth + eventAxisWidth );

					if( tempHeight < 0f )
						tempHeight = 0f;
					else if( tempHeight > 100f )
						tempHeight = 100f;
					GetDefaultChartArea().InnerPlotPosition.Height = tempHeight;
					// End of Trend Portion
				}
				else
				{
					// XY scatter plots reserve about half the time-axis band of a trend plot: 2.12
					// font heights instead of 4.25.
					timeAxisWidth = labelHeightAsPercent * ( IsXYScatterPlotChartType ? 2.12f : 4.25f );
					
					eventAxisWidth = 5.25f * labelHeightAsPercent;
					
					// Design Mode for Trend Portion
					// Adjust design-mode X axis heights appropriately
					float designTimeAxisWidth = ( timeAxisWidth * height ) /
												( 100f );
					// Don't allow less than 0% nor more than 100%
					if( designTimeAxisWidth < 0f )
						designTimeAxisWidth = 0f;
					else if( designTimeAxisWidth > 100f )
						designTimeAxisWidth = 100f;

					GetDefaultChartArea().InnerPlotPosition.Y = designTimeAxisWidth;

					// The inner plot height is scaled by the outer height because inner positions
					// are relative to the chart area. For example, with height 99 and bands of 13
					// plus 16 percent, the inner height is 99 * (99 - 29) / 100 = 69.3.
					float designTempHeight = ( height * ( height - ( timeAxisWidth + eventAxisWidth ) ) ) / 100f;

					if( designTempHeight < 0f )
						designTempHeight = 0f;
					else if( designTempHeight > 100f )
						designTempHeight = 100f;
					GetDefaultChartArea().InnerPlotPosition.Height = designTempHeight;
					// End of Design-Mode Trend Portion Adjustments
				}

				// Value Axis Width Portion
				float valueAxisWidth = 6f * labelWidthAsPercent;
				float valueAxisHeight = 3f * labelWidthAsPercent;
				if( m_RTTrendControlMode )
				{
					Axis axis = GetValueAxis();
					int dataDigits = 0;
					if( axis != null )
						dataDigits = axis.Maximum.ToString().Length;

					// Find the decimal places, so that we know how much space the label needs
					if( SelectedItem != null )
						valueAxisWidth *= ( 0.5f + ( dataDigits + SelectedItem.DecimalPlaces ) * 0.1f );
					else
						valueAxisWidth *= 0.7f;

					valueAxisHeight *= 0.6f;
				}

				GetDefaultChartArea().Position.X = 0.1f * labelWidthAsPercent;
				float width = GetDefaultChartArea().Position.Width = 100f - ( 2 * GetDefaultChartArea().Position.X );

				float realValueAxisWidth = ( valueAxisWidth * width ) /
											( 100f );
				if( realValueAxisWidth < 0f )
					realValueAxisWidth = 0f;
				else if( realValueAxisWidth > 100f )
					realValueAxisWidth = 100f;

				GetDefaultChartArea().InnerPlotPosition.X = realValueAxisWidth;

				// The remaining width is scaled by the area width, as the height is above. Every
				// computed position is clamped to 0..100 percent, the range the chart area
				// accepts.
				float tempWidth = ( width * ( width - ( valueAxisWidth + valueAxisHeight ) ) ) / 100f;
				// Bounds Checking
				if( tempWidth < 0f )
					tempWidth = 0f;
				else if( tempWidth > 100f )
					tempWidth = 100f;

				GetDefaultChartArea().InnerPlotPosition.Width = tempWidth;
				// End of Value Axis Portion

				// End Area Computation
			}
			catch( Exception e )
			{
				Logger.LogError( e.ToString() );
			}
			finally
			{
				// This runs on success, on the early returns inside the try, and after a logged
				// exception, so the area is always recalculated and redrawn once the sizing has
				// started.
				GetDefaultChartArea().ReCalc();

				// Mark as dirty
				InvalidateDisplay = true;
			}
		}

		/// <summary>Sets the time axis grid lines and interval</summary>
		private void SetTimeAxisGridAndInterval()
		{
			// Both time axes share one interval, which spaces the labels evenly over the axis
			// range. For example, a range of 0..1 with 5 labels gives an interval of 0.25. With 4
			// grid lines per label the grid interval is 0.0625.
			double interval = ( ( GetTimeAxis().Maximum - GetTimeAxis().Minimum ) /
								( ( IsXYScatterPlotChartType ? NumXValueAxisLabels : NumTimeAxisValues ) - 1 ) );

			// Set up the intervals for the two time axes
			GetTimeAxis().Interval = GetTimeAxis2().Interval = interval;
			GetTimeAxis().MajorGrid.Interval = interval / ( IsXYScatterPlotChartType ? NumXValueAxisGridLinesPerLabel : NumTimeAxisGridPerValue );
		}

		/// <summary>
		/// Sets the time axis function of selected options and the number of labels to
		/// display
		/// </summary>
		private void SetTimeAxisLabels()
		{
			// Labels are not built until servers are known.
			if( m_servers == null )
			{
				return;
			}

			// Get rid of old labels
			( ( AxisLabels ) GetTimeAxis() ).CustomLabels.Clear();

			// Enable or disable the tick marks
			GetTimeAxis().MajorTickMark.Enabled = ( Items.Length > 0 );

			// This will handle the case of items.length == 0
			if( Items.Length > 0 )
			{
				SetTimeAxisTitle();

				if( IsXYScatterPlotChartType )
				{
					SetXAxisLabels();
				}
				else
				{
					// Tie the labels color to the trace color
					( ( AxisLabels ) GetTimeAxis() ).LabelStyle.FontColor = TimeAxisLabelColor;
					// Left label
					if( IsAbsoluteDateMode )
					{
						SetAbsoluteTimeAxisLabels();
					}
					else
					{
						SetRelativeTimeAxisLabels();
					}
				}
				// Put in cursor labels
				PresentCursorLabels();
			}

			// The ornamental series is rebuilt on every call, including when no items exist.
			RebuildOrnamentalSeries();
		}

		/// <summary>Gets the canonical notation for the specified time value offset</summary>
		internal string FormatTimeOffset( TimeSpan offset )
		{
			// In absolute date mode the offset is shown in canonical offset notation. Otherwise it
			// is shown as the matching local date and time.
			if( IsAbsoluteDateMode )
			{
				return( aaTimeOffsetFormat.ToCanonicalForm( offset ) );
			}

			DateTime dt = StartTimeFromOffset( offset );
			string dateString = dt.ToShortDateString();
			string timeString = dt.ToLongTimeString();
			return( dateString + " " + timeString );
		}

		/// <summary>Converts a time offset to an absolute time, relative to (or "from", you might say) our current dates</summary>
		/// <param name="offset">Is the time offset from our StartTime</param>
		/// <returns>The time corresponding to our given offset in the time zone as specified by our options</returns>
		internal DateTime StartTimeFromOffset( TimeSpan offset )
		{
			// The offset is applied in UTC and then converted to the time zone chosen in Options.
			return( Options.TimeZone.FromUtc( TimeRangePicker.ReferenceTimeUTC + offset ) );
		}

		/// <summary>Converts an absolute time to a time offset, relative to our current dates</summary>
		/// <param name="dt">Is the DateTime</param>
		/// <returns>The time offset of the given time from our reference time</returns>
		internal TimeSpan TimeOffsetFromStartTime( DateTime dt )
		{
			// The time is converted to UTC before the reference time is subtracted, which keeps
			// this the inverse of StartTimeFromOffset.
			return( Options.TimeZone.ToUtc( dt ) - TimeRangePicker.ReferenceTimeUTC );
		}

		/// <summary>Sets the axis labels to display the times in absolute mode</summary>
		private void SetAbsoluteTimeAxisLabels()
		{
			DateTime startTime = StartTime;
			DateTime endTime = EndTime;

			aaTimeZone timezone = Options.TimeZone;
			ITrendItemImpl trendItem = this.SelectedItem;
			if( trendItem != null )
			{
				// The selected item's time offset shifts every label, so the axis shows that
				// item's own times.
				startTime += trendItem.TimeOffset;
				endTime += trendItem.TimeOffset;
			}
			double value = 0.0;
			// Label times step evenly across the span. For example, a one-hour span with 5 labels
			// steps by 15 minutes.
			long add = TimeSpan.Ticks / ( NumTimeAxisValues - 1 );

			// Get the selected format from the time range pick
			string tTempString = TimeRangePicker.Format;

			for( int i = 0; i < NumTimeAxisValues; i++ )
			{
				string stringLabel;
				if( tTempString.CompareTo( aaFormatUtilities.NominalDateTimeFormat ) == 0 )
				{
				    string dateString = timezone.FromUtc( startTime ).ToShortDateString();
			        DateTime tempStartDateTime = timezone.FromUtc( startTime );
			        DateTime tempEndDateTime   = timezone.FromUtc( endTime );
			        // The last label shows the end time rather than the accumulated start time.
			        if( ( i == NumTimeAxisValues - 1 ) && ( tempStartDateTime != tempEndDateTime ) )
			        {
			            tempStartDateTime = tempEndDateTime;
			        }
					string timeString = tempStartDateTime.ToLongTimeString();
					// Millisecond precision is used for very short spans and for fast live
					// updates.
					if( ( TimeSpan.TotalMilliseconds < MSRESOLUTIONTHRESHOLD ) ||
						( LiveMode && LiveModeIntervalMS < TOGGLE_CHART_TYPE_MS ) )
					{
						timeString = timezone.FromUtc( startTime ).ToString( aaFormatUtilities.LongTimeFormatMillisecondPrecision );
					}
					// Spans over two days put the date on the first line. Shorter spans put the
					// time first.
					if( TimeSpan.TotalDays > 2.0 )
					{
						stringLabel = dateString + "\n" + timeString;
					}
					else
					{
						stringLabel = timeString + "\n" + dateString;
					}
				}
				else
				{
					// .NET Changes will reject invalid formats, so it no longer fails.
					stringLabel = timezone.FromUtc( startTime ).ToString( tTempString );
				}
				// Each custom label covers one interval either side of its position, so the label
				// is centered on its tick.
				double startValue = value - GetTimeAxis().Interval;
				double endValue = value + GetTimeAxis().Interval;
				( ( AxisLabels ) GetTimeAxis() ).CustomLabels.Add( startValue, endValue, stringLabel );

				startTime = startTime.AddTicks( add );
				value += GetTimeAxis().Interval;
			}
		}

		/// <summary>Sets the axis labels to display the times in relative mode</summary>
		private void SetRelativeTimeAxisLabels()
		{
			// Set up old labels
			TimeSpan[] timeArray = new TimeSpan[ NumTimeAxisValues ];
			// The offsets are relative to the reference time, and the labels show them in short
			// form.
			long start = ( StartTime - TimeRangePicker.ReferenceTimeUTC ).Ticks;
			long add = TimeSpan.Ticks / ( NumTimeAxisValues - 1 );

			for( int i = 0; i < NumTimeAxisValues; i++ )
			{
				timeArray[ i ] = new TimeSpan( start );
				start += add;
			}

			// Create the new expression
			string[] strings = aaTimeOffsetFormat.ToShortForm( timeArray );

			// If we break up to an even number, we lose 'REL'
			int middle = NumTimeAxisValues / 2;
			// With an odd count the middle label gets the relative marker appended. With 5 labels
			// that is index 2, the center tick.
			bool needToAddMiddle = !( NumTimeAxisValues == ( middle * 2 ) );

			// Make the REL, which is added to the end of the normal label
			string relString = "\n" + s_localizer.GetString( "aaTrend_Relative" );
			if( needToAddMiddle )
				strings[ middle ] += relString;

			// Set up axis information and add to graph
			double start_value = 0.0;
			for( int i = 0; i < NumTimeAxisValues; i++ )
			{
				double startValue = start_value - GetTimeAxis().Interval;
				double endValue = start_value + GetTimeAxis().Interval;

				( ( AxisLabels ) GetTimeAxis() ).CustomLabels.Add( startValue, endValue, strings[ i ] );

				start_value += GetTimeAxis().Interval;
			}

			// If we didn't add it originally, we have to add it now
			if( needToAddMiddle == false )
			{
				// With an even count there is no center tick. A separate marker label from (middle
				// - 1) to middle intervals is centered between the two middle ticks. With 4 labels
				// it spans 1..2 intervals, centered at the middle of the axis.
				double value = middle * GetTimeAxis().Interval;
				( ( AxisLabels ) GetTimeAxis() ).CustomLabels.Add( value - GetTimeAxis().Interval, value, relString );
			}
		}

		/// <summary>Sets the axis labels to display the time range in XYPlot mode</summary>
		private void SetXAxisLabels()
		{
			Axis axis = GetTimeAxis();
			( ( AxisLabels ) axis ).CustomLabels.Clear();

			aaTrendItem trendItem = this.SelectedItem as aaTrendItem;
			if( trendItem != null )
			{
				// In XY mode the X axis shows the values of the item paired with the selected
				// item, not of the selected item itself.
				trendItem = trendItem.XAxisTrendItem as aaTrendItem;
			}

			if( trendItem != null )
			{
				( ( AxisLabels ) axis ).LabelStyle.FontColor = trendItem.PenColor;

				aaTagType type = trendItem.Tag.TypeAsTagType;
				switch( type )
				{
					case aaTagType.Discrete:
						{
							// Discrete tags get exactly two labels, at the normalized positions of
							// 0 and 1, showing their two messages.
							double top = trendItem.ToNormalized( 1 );
							double bottom = trendItem.ToNormalized( 0 );
							double delta = top - bottom;
							( ( AxisLabels ) axis ).CustomLabels.Add( bottom - delta, bottom + delta, trendItem.Tag.Message0 );
							( ( AxisLabels ) axis ).CustomLabels.Add( top - delta, top + delta, trendItem.Tag.Message1 );
						}
						break;
					// We can't do these types over a time axis
					case aaTagType.String:
					case aaTagType.Blob:
						( ( AxisLabels ) axis ).CustomLabels.Add( -0.1, 0.1, "" );
						break;
					case aaTagType.Analog:
						{
							axis.MajorTickMark.Enabled = true;

							double startDisplayValue = trendItem.BottomY;
							double displayIncrement = ( trendItem.TopY - startDisplayValue ) / ( NumXValueAxisLabels - 1 );
							// The label spacing is 0.002 less than the full normalized span, and
							// the first label is moved up by VALUEAXISTWEAK. The loop stops before
							// NormalizedTopY is reached.
							double chartIncrement = ( trendItem.NormalizedTopY - trendItem.NormalizedBottomY - 0.002 ) / ( NumXValueAxisLabels - 1 );
							for( double logicalValue = trendItem.NormalizedBottomY + VALUEAXISTWEAK; logicalValue < trendItem.NormalizedTopY; )
							{
								( ( AxisLabels ) axis ).CustomLabels.Add( logicalValue - axis.Interval, logicalValue + axis.Interval, startDisplayValue.ToString( trendItem.ValueFormattingString ) );

								startDisplayValue += displayIncrement;
								logicalValue += chartIncrement;
							}
						}
						break;
					case aaTagType.Event:
						{
							axis.MajorTickMark.Enabled = true;

							double startDisplayValue = trendItem.BottomY;
							double displayIncrement = ( trendItem.TopY - startDisplayValue ) / ( NumXValueAxisLabels - 1 );
							double chartIncrement = ( trendItem.NormalizedTopY - trendItem.NormalizedBottomY - 0.002 ) / ( NumXValueAxisLabels - 1 );
							for( double logicalValue = trendItem.NormalizedBottomY + VALUEAXISTWEAK; logicalValue < trendItem.NormalizedTopY; )
							{
								( ( AxisLabels ) axis ).CustomLabels.Add( logicalValue - axis.Interval, logicalValue + axis.Interval, startDisplayValue.ToString( trendItem.ValueFormattingString ) );

								startDisplayValue += displayIncrement;
								logicalValue += chartIncrement;
							}
						}
						break;
				}
			}

			// This keeps at least one custom label on the axis, even for an unknown tag type or no
			// item.
			if( ( ( AxisLabels ) axis ).CustomLabels.Count == 0 )
			{
				( ( AxisLabels ) axis ).CustomLabels.Add( -0.1, 0.1, "" );
			}
		}

		/// <summary>Adds the labels for the cursors</summary>
		private void PresentCursorLabels()
		{
			if( IsXYScatterPlotChartType )
			{
				PresentXYCursorLabels();
				return;
			}

			PresentTrendCursorLabels();

			// Pen list cursor values are updated only when allowed and never in real-time design
			// mode.
			if( canUpdateCursorValuesInPenList )
			{
				// if this is called in RT control design mode, just return
				if( ! RTTrendControlMode || ( RTTrendControlMode && !RTTrendControlDesignMode ) ) 
					UpdateCursorValues();
			}
		}

		/// <summary>Adds the cursor labels that are appropriate to the XYPlot chart style</summary>
		private void PresentXYCursorLabels()
		{
			Axis axis = GetTimeAxis2();
			( ( AxisLabels ) axis ).CustomLabels.Clear();

			aaTrendItem selectedTrendItem = this.SelectedItem as aaTrendItem;

			// Value Cursors
			if( ShowValueAxisCursors )
			{
				StringBuilder startLabel = new StringBuilder( s_localizer.GetString( "aaTrend_YValueCursor" ) );
				StringBuilder cursor1Label = new StringBuilder( "[1]:" );
				StringBuilder cursor2Label = new StringBuilder( "[2]:" );
				StringBuilder deltaLabel = new StringBuilder();

				if( ( selectedTrendItem != null ) && ( selectedTrendItem.IsNumeric ) )
				{
					double value1 = Double.NaN;
					// A value stays NaN when the cursor gives no value. The difference is shown
					// only when both cursors give one.
					AppendValueCursorValue( cursor1Label, ref value1, m_valueAxisCursor1, selectedTrendItem );
					double value2 = Double.NaN;
					AppendValueCursorValue( cursor2Label, ref value2, m_valueAxisCursor2, selectedTrendItem );
					if( ( Double.IsNaN( value1 ) == false ) && ( Double.IsNaN( value2 ) == false ) )
					{
						deltaLabel.Append( "[" ).Append( s_localizer.GetString( "aaTrend_ValueCursorDiff" ) ).Append( "]: " ).Append( ( value2 - value1 ).ToString( selectedTrendItem.ValueFormattingString ) );
					}
				}

				// Value cursor labels are placed left to right from the axis minimum.
				double offset = axis.Minimum;
				AddLabelPieceLeft( axis, ref offset, startLabel, LabelRow.First, Color.Black );
				AddLabelPieceLeft( axis, ref offset, cursor1Label, LabelRow.First, ValueAxisCursor1Pen.Color );
				AddLabelPieceLeft( axis, ref offset, cursor2Label, LabelRow.First, ValueAxisCursor2Pen.Color );
				AddLabelPieceLeft( axis, ref offset, deltaLabel, LabelRow.First, Color.Black );
			}

			// Time Cursors
			if( ShowTimeAxisCursors )
			{
				if( selectedTrendItem != null )
				{
					// The time cursors in XY mode read the X axis item, so the values shown come
					// from that item.
					selectedTrendItem = selectedTrendItem.XAxisTrendItem as aaTrendItem;
				}

				StringBuilder startLabel = new StringBuilder( s_localizer.GetString( "aaTrend_XValueCursor" ) );
				StringBuilder cursor1Label = new StringBuilder( "[1]:" );
				StringBuilder cursor2Label = new StringBuilder( "[2]:" );
				StringBuilder deltaLabel = new StringBuilder();

				if( ( selectedTrendItem != null ) && ( selectedTrendItem.IsNumeric ) )
				{
					double value1 = Double.NaN;
					AppendValueCursorValue( cursor1Label, ref value1, m_timeAxisCursor1, selectedTrendItem );
					double value2 = Double.NaN;
					AppendValueCursorValue( cursor2Label, ref value2, m_timeAxisCursor2, selectedTrendItem );
					if( ( Double.IsNaN( value1 ) == false ) && ( Double.IsNaN( value2 ) == false ) )
					{
						deltaLabel.Append( "[" ).Append( s_localizer.GetString( "aaTrend_ValueCursorDiff" ) ).Append( "]: " ).Append( ( value2 - value1 ).ToString( selectedTrendItem.ValueFormattingString ) );
					}
				}

				// Time cursor labels are placed from the axis maximum leftwards, so they are added
				// in reverse to read start, [1], [2], difference from left to right.
				double offset = axis.Maximum;
				AddLabelPiece( axis, ref offset, deltaLabel, LabelRow.First, Color.Black );
				AddLabelPiece( axis, ref offset, cursor2Label, LabelRow.First, TimeAxisCursor2Pen.Color );
				AddLabelPiece( axis, ref offset, cursor1Label, LabelRow.First, TimeAxisCursor1Pen.Color );
				AddLabelPiece( axis, ref offset, startLabel, LabelRow.First, Color.Black );
			}

			if( ( ( AxisLabels ) axis ).CustomLabels.Count == 0 )
			{
				( ( AxisLabels ) axis ).CustomLabels.Add( new CustomLabel( axis.Minimum, axis.Maximum, " ", LabelRow.First, LabelMark.None ) );
			}
		}

		/// <summary>Updates the cursor values in the pen list</summary>
		private void UpdateCursorValues()
		{
			string value1 = string.Empty;
			ITrendPoint pointHolder = null;
			string timeHolder = null;
			string value2 = string.Empty;

			foreach( ITrendItemImpl trendItemImpl in Items )
			{
				if( trendItemImpl != null )
				{
					aaTrendItem trendItem = trendItemImpl as aaTrendItem;
					if( trendItem != null )
					{
						// Position Cursor #1 values
                        value1 = string.Empty;
                        // The holders are reset before each lookup so that a value from the
                        // previous cursor or item never carries over.
                        pointHolder = null;
                        timeHolder = null;
						trendItem.ValueAtCursor( trendItem.FromNormalizedTime( m_timeAxisCursor1.Position ), ref pointHolder , ref value1, ref timeHolder );

						// Position Cursor #2 values
                        value2 = string.Empty;
                        pointHolder = null;
                        timeHolder = null;
                        trendItem.ValueAtCursor( trendItem.FromNormalizedTime( m_timeAxisCursor2.Position ), ref pointHolder, ref value2, ref timeHolder );

						trendItemsList.UpdateCursorColumns( trendItem, value1, value2 );
					}
				}
			}
		}
		#endregion
	}
}
