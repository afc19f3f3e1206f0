using System;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using ElleLix.HistClient.Util;
using ElleLix.HistClient.Database;

using ElleLix.HistClient.UI;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// A State changed delegate for Controls references
    /// </summary>
    public delegate void TrendStateChangedDelegate();

    /// <summary>
    /// The licence display mode of the chart
    /// </summary>
    public enum DisplayModeEnum
    {
        /// <summary>
        /// Normal is 0, so a new field or default(DisplayModeEnum) reads as Normal until another
        /// mode is assigned.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// GraceMode exists only in this enum, not in Feature1DisplayModeEnum. IWatermarkControl
        /// pairs it with GraceModeMinutesRemaining and GraceModeExpiration.
        /// </summary>
        GraceMode = 1,
        /// <summary>
        /// IWatermarkControl pairs this value with DemoMinutesRemaining, DemoExpiration and
        /// DemoModeStartedAt.
        /// </summary>
        DemoMode = 2,
        /// <summary>
        /// Disabled is the highest value. A cast from any integer above 3 gives a DisplayModeEnum
        /// that names no member.
        /// </summary>
        Disabled = 3
    }

    /// <summary>
    /// The licence display mode of feature 1
    /// </summary>
    public enum Feature1DisplayModeEnum
    {
        /// <summary>
        /// These numbers do not line up with DisplayModeEnum. DemoMode is 1 here but 2 there, and
        /// Disabled is 2 here but 3 there. Converting one enum to the other by casting the integer
        /// turns a Disabled feature 1 into DemoMode, so convert by member name.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// DemoMode is 1 here but 2 in DisplayModeEnum. IWatermarkControl.Feature1DisplayMode holds
        /// this type, separately from DisplayMode.
        /// </summary>
        DemoMode = 1,
        /// <summary>
        /// Disabled is the highest value here, and it has the same number as DemoMode in
        /// DisplayModeEnum.
        /// </summary>
        Disabled = 2,
        Enabled = Normal
    }

    /// <summary>
    /// IChartControl
    /// </summary>
    public interface IChartControl
    {
        /// <summary>
        /// The main chart element on the Trend Control
        /// </summary>
        Control ChartImplementation { get; }

        /// <summary>
        /// A boolean to indicate if the tag can participate in the XY Scatter plot
        /// </summary>
        /// <returns></returns>
        bool IsXYScatterPlotRestricted { get; }

        /// <summary>
        /// Gets the chart replay mode
        /// </summary>
        bool InReplayMode { get; }

        /// <summary>
        /// Gets and sets the chart refresh mode
        /// </summary>
        aaTrendRefreshMode AutoRefreshMode { get; set; }

        /// <summary>
        /// Gets and sets the current tag visible
        /// </summary>
        bool CurrentTagVisible { get; set; }

        /// <summary>
        /// Gets and sets the selected index
        /// </summary>
        int SelectedIndex { get; set; }

        /// <summary>
        /// Gets and sets stack traces
        /// </summary>
        bool StackTraces { get; set; }

        /// <summary>
        /// Gets and sets allow grid editing
        /// </summary>
        bool AllowGridEditing { get; set; }

        /// <summary>
        /// Gets and sets the selected item
        /// </summary>
        ITrendItemImpl SelectedItem { get; set; }

        /// <summary>
        /// Gets the trend items selected
        /// </summary>
        ITrendItemImpl[] SelectedItems { get; }

        /// <summary>
        /// Gets the trend items 
        /// </summary>
        ITrendItemImpl[] Items { get; }

        /// <summary>
        /// Gets the trend items to be layered (i.e items to be visible independent of the sort order)
        /// </summary>
        ITrendItemImpl[] SortIndependentItems { get; }

        /// <summary>
        /// Gets or sets if items list visibility
        /// </summary>
        bool ItemsListVisible { get; set; }

        /// <summary>
        /// Gets or sets items list vertical
        /// </summary>
        bool ItemsListVertical { get; set; }

        /// <summary>
        /// Gets or sets single tag mode
        /// </summary>
        bool SingleTagMode { get; set; }

        /// <summary>
        /// Gets or sets highlight current tag
        /// </summary>
        bool HighlightCurrentTag { get; set; }

        /// <summary>
        /// Gets or sets the highlight shadow color
        /// </summary>
        Color HighlightShadowColor { get; set; }

        /// <summary>
        /// Gets or sets the highlight offset
        /// </summary>
        int HighlightShadowOffset { get; set; }

        /// <summary>
        /// Gets or sets the highlight color
        /// </summary>
        Color HighlightColor { get; set; }

        /// <summary>
        /// Gets or sets the pen highlight width
        /// </summary>
        int HighlightPenWidth { get; set; }

        /// <summary>
        /// Gets or sets if the document was changed
        /// </summary>
        bool Dirty { get; set; }

        /// <summary>
        /// Gets the filename
        /// </summary>
        string FileName { get; }

        /// <summary>
        /// Gets if the document has been saved
        /// </summary>
        bool HasBeenSaved { get; }

        /// <summary>
        /// Gets the file filter
        /// </summary>
        string FileFilter { get; }

        /// <summary>
        /// Gets or sets the Servers interface reference
        /// </summary>
        IServersInterface Servers { get; set; }

        /// <summary>
        /// Gets or sets the Trend Options interface reference
        /// </summary>
        ITrendOptions Options { get; set; }

        /// <summary>
        /// Gets if the chart control is connecting
        /// </summary>
        bool Connecting { get; }

        /// <summary>
        /// Sets if the application is quitting
        /// </summary>
        bool AppIsQuitting { set; }

        /// <summary>
        /// Gets or sets live mode
        /// </summary>
        bool LiveMode { get; set; }

        /// <summary>
        /// Gets or sets the Live Mode View Update Interval
        /// </summary>
        int LiveModeIntervalMS { get; set; }

        /// <summary>
        /// Gets or sets the background color
        /// </summary>
        Color BackgroundColor { get; set; }

        /// <summary>
        /// Gets or sets the Ending Background Gradient Color
        /// </summary>
        Color BackGradientEndColor { get; set; }
        
        /// <summary>
        /// Gets or sets the background image
        /// </summary>
        string BackImage { get; set; }

        /// <summary>
        /// Gets or sets the background gradient
        /// </summary>
        aaTrendGradientType BackGradient { get; set; }

        /// <summary>
        /// Gets or sets the plot color
        /// </summary>
        Color PlotColor { get; set; }

        /// <summary>
        /// Gets or sets the Plot Gradient Ending Color
        /// </summary>
        Color PlotGradientEndColor { get; set; }

        /// <summary>
        /// Gets or sets the plot image
        /// </summary>
        string PlotImage { get; set; }

        /// <summary>
        /// Gets or sets the plot gradient
        /// </summary>
        aaTrendGradientType PlotGradient { get; set; }

        /// <summary>
        /// Gets or sets the border color
        /// </summary>
        Color BorderColor { get; set; }

        /// <summary>
        /// Gets or sets the border width
        /// </summary>
        int BorderWidth { get; set; }

        /// <summary>
        /// Gets or sets the border style
        /// </summary>
        System.Drawing.Drawing2D.DashStyle BorderStyle { get; set; }

        /// <summary>
        /// Gets or sets the chart type
        /// </summary>
        aaChartType ChartType { get; set; }

        /// <summary>
        /// Gets a Boleean to indicate if the chart type Is Trend
        /// </summary>
        bool IsTrendChartType { get; }

        /// <summary>
        /// Gets a Boleean to indicate if the chart type Is XYScatterPlot
        /// </summary>
        bool IsXYScatterPlotChartType { get; }

        /// <summary>
        /// Gets or sets the grid color
        /// </summary>
        Color GridColor { get; set; }

        /// <summary>
        /// Gets or sets the grid width
        /// </summary>
        int GridWidth { get; set; }

        /// <summary>
        /// Gets or sets the grid style
        /// </summary>
        System.Drawing.Drawing2D.DashStyle GridStyle { get; set; }

        /// <summary>
        /// Gets or sets the horizontal grid for the plot
        /// </summary>
        bool GridHorizontal { get; set; }

        /// <summary>
        /// Gets or sets the vertical grid for the plot
        /// </summary>
        bool GridVertical { get; set; }

        /// <summary>
        /// Gets or sets the time axix label color
        /// </summary>
        Color TimeAxisLabelColor { get; set; }

        /// <summary>
        /// Gets or sets the cursor color
        /// </summary>
        Color DeltaCursorColor { get; set; }

        /// <summary>
        /// Gets or sets the number of time axis values
        /// </summary>
        int NumTimeAxisValues { get; set; }

        /// <summary>
        /// Gets or sets the number of grid lines per value
        /// </summary>
        int NumTimeAxisGridPerValue { get; set; }

        /// <summary>
        /// Gets or sets the number of value axis values
        /// </summary>
        int NumValueAxisValues { get; set; }

        /// <summary>
        /// Gets or sets the number of grid lines per value
        /// </summary>
        int NumValueAxisGridPerValue { get; set; }

        /// <summary>
        /// Gets or sets the end time date
        /// </summary>
        DateTime EndTime { get; set; }

        /// <summary>
        /// Gets the start time date
        /// </summary>
        DateTime StartTime { get; }

        /// <summary>
        /// Gets or sets the date mode
        /// </summary>
        aaDateModeEnumeration DateMode { get; set; }

        /// <summary>
        /// Gets if the date mode is absolute
        /// </summary>
        bool IsAbsoluteDateMode { get; }

        /// <summary>
        /// Gets if teh date mode is relative
        /// </summary>
        bool IsRelativeDateMode { get; }

        /// <summary>
        /// Gets or sets if the time axis cursors are visible
        /// </summary>
        bool ShowTimeAxisCursors { get; set; }

        /// <summary>
        /// Gets or sets the time axis cursor difference
        /// </summary>
        bool ShowTimeAxisCursorDifference { get; set; }

        /// <summary>
        /// Gets or sets if the value axis cursors are visible
        /// </summary>
        bool ShowValueAxisCursors { get; set; }

        /// <summary>
        /// Gets a reference to the time axis cursor 1
        /// </summary>
        ITrendCursor TimeAxisCursor1 { get; }

        /// <summary>
        /// Gets a reference to the time axis cursor 2
        /// </summary>
        ITrendCursor TimeAxisCursor2 { get; }

        /// <summary>
        /// Gets a reference to the value axis cursor 1
        /// </summary>
        ITrendCursor ValueAxisCursor1 { get; }

        /// <summary>
        /// Gets a reference to the value axis cursor 2
        /// </summary>
        ITrendCursor ValueAxisCursor2 { get; }

        /// <summary>
        /// Gets or sets the time axis cursor 2 pen properties
        /// </summary>
        aaPenProperties TimeAxisCursor2Pen { get; set; }

        /// <summary>
        /// Gets or sets the value axis cursor 1 pen properties
        /// </summary>
        aaPenProperties ValueAxisCursor1Pen { get; set; }

        /// <summary>
        /// Gets or sets the value axis cursor 2 pen properties
        /// </summary>
        aaPenProperties ValueAxisCursor2Pen { get; set; }

        /// <summary>
        /// Gets or sets if the values at cursors are visible
        /// </summary>
        bool ShowValuesAtCursors { get; set; }

        /// <summary>
        /// Gets or sets the value axis label
        /// </summary>
        aaValueAxisLabelEnumeration ValueAxisLabel { get; set; }

        /// <summary>
        /// Gets or sets if the limits are visible
        /// </summary>
        bool LimitsVisible { get; set; }

        /// <summary>
        /// Gets or sets the moving average mode
        /// </summary>
        bool MovingAverageMode { get; set; }

        /// <summary>
        /// Gets or sets the moving average samples
        /// </summary>
        int MovingAverageSamples { get; set; }

        /// <summary>
        /// Gets or sets the summary data mode
        /// </summary>
        bool SummaryDataMode { get; set; }

        /// <summary>
        /// Gets or sets the pan percentage
        /// </summary>
        int PanPercentage { get; set; }

        /// <summary>
        /// Gets or sets the time axis zoom out percentage
        /// </summary>
        int TimeAxisZoomOutPercentage { get; set; }

        /// <summary>
        /// Gets or sets if annotations should be retrieved
        /// </summary>
        bool RetrieveAnnotations { get; set; }

        /// <summary>
        /// Gets or sets if public annotations are visible
        /// </summary>
        bool PublicAnnotationsVisible { get; set; }

        /// <summary>
        /// Gets or sets the 3D mode
        /// </summary>
        bool Enable3D { get; set; }

        /// <summary>
        /// Gets or sets the 3D point depth
        /// </summary>
        int PointDepth3D { get; set; }

        /// <summary>
        /// Gets or sets the 3D point gap depth
        /// </summary>
        int PointGapDepth3D { get; set; }

        /// <summary>
        /// Gets or sets the 3D elevation
        /// </summary>
        int Elevation3D { get; set; }

        /// <summary>
        /// Gets or sets the 3D rotation
        /// </summary>
        int Rotation3D { get; set; }

        /// <summary>
        /// Gets or sets the 3D perspective
        /// </summary>
        int Perspective3D { get; set; }

        /// <summary>
        /// Gets or sets the 3D right angle axes
        /// </summary>
        bool RightAngledAxes3D { get; set; }

        /// <summary>
        /// Gets or sets the string to be used as the print title
        /// </summary>
        string PrintTitle { get; set; }

        /// <summary>
        /// Gets or sets the print title visibility
        /// </summary>
        bool PrintTitleVisible { get; set; }

        /// <summary>
        /// Gets or sets if the tag items list should be printed
        /// </summary>
        bool PrintTrendItemsList { get; set; }

        /// <summary>
        /// Gets the print document
        /// </summary>
        PrintDocument PrintDocument { get; }

        /// <summary>
        /// Gets or sets the print active tag
        /// </summary>
        bool PrintShowActiveTag { get; set; }

        /// <summary>
        /// Gets or sets the print show markers
        /// </summary>
        bool PrintShowMarkers { get; set; }

        /// <summary>
        /// Gets or sets suppress error messages
        /// </summary>
        bool SuppressErrors { get; set; }

        /// <summary>
        /// Gets the last error message
        /// </summary>
        string LastErrorMessage { get; }

        /// <summary>
        /// Gets or sets the data point label type
        /// </summary>
        aaDataPointLabelingType DataPointLabelType { get; set; }

        /// <summary>
        /// Gets or sets the number of data point labels
        /// </summary>
        int NumDataPointLabels { get; set; }

        /// <summary>
        /// Gets or sets the number of markers
        /// </summary>
        int NumMarkerSizes { get; set; }

        /// <summary>
        /// Gets or sets the trace gradient type
        /// </summary>
        aaTraceGradientType TraceGradientType { get; set; }

        /// <summary>
        /// Gets or sets the trace gradient starting percentage
        /// </summary>
        int TraceGradientStartingPercentage { get; set; }

        /// <summary>
        /// Gets or sets the trace gradient ending percentage
        /// </summary>
        int TraceGradientEndingPercentage { get; set; }

        /// <summary>
        /// Gets or sets the always use full for XY scatter plots
        /// </summary>
        bool AlwaysUseFullForXYScatterPlots { get; set; }

        /// <summary>
        /// Gets or sets the number of x axis values for an XY Scatter Plot
        /// </summary>
        int NumXValueAxisLabels { get; set; }

        /// <summary>
        /// Gets or sets the number of X value axis grid lines per value
        /// </summary>
        int NumXValueAxisGridLinesPerLabel { get; set; }

        /// <summary>
        /// Gets a boleean if the X axis is out of range (low)
        /// </summary>
        bool XAxisOutOfRangeLow { get; }

        /// <summary>
        /// Gets a Boleean if the X axis is out of range (high)
        /// </summary>
        bool XAxisOutOfRangeHigh { get; }

        /// <summary>
        /// Gets the X axis outof range color
        /// </summary>
        Color XAxisOutOfRangeColor { get; }

        /// <summary>
        /// Gets or sets the target region type
        /// </summary>
        aaTargetRegionExcursionType TargetRegionExcursionType { get; set; }

        /// <summary>
        /// Gets or sets the target region transparency
        /// </summary>
        int TargetRegionOpacity { get; set; }

        /// <summary>
        /// Gets or sets the target region color
        /// </summary>
        Color TargetRegionExcursionColor { get; set; }

        /// <summary>
        /// Gets the number of option styles for the chart control
        /// </summary>
        int NumOptionsStyles { get; }

        /// <summary>
        /// Gets or sets the update to current time button state
        /// </summary>
        int UpdateToCurrentTimeButtonState { get; set; }

        /// <summary>
        /// Gets or sets the cylic mode rows
        /// </summary>
        int CyclicRows { get; set; }

        /// <summary>
        /// Gets or sets the pen properties for the time axis cursor 1
        /// </summary>
        aaPenProperties TimeAxisCursor1Pen { get; set; }

        /// <summary>
        /// Gets a SortedList of all the historical queries
        /// </summary>
        SortedList Requests { get; }

        /// <summary>
        /// Gets or sets the number of tag list rows
        /// </summary>
        int TagListRows { get; set; }

        /// <summary>
        /// A method to indicate something changed (used to set that the display is dirty)
        /// </summary>
        void CheckChanged();

        /// <summary>
        /// A method to add a range of trend items
        /// </summary>
        /// <param name="trendItems"></param>
        void AddRange(ITrendItemImpl[] trendItems);

        /// <summary>
        /// A method to add a list of tags to the chart 
        /// </summary>
        /// <param name="tags"></param>
        void AddTags(aaTag[] tags);

        /// <summary>
        /// A method to remove a trend item
        /// </summary>
        /// <param name="trendItem"></param>
        void Remove(ITrendItemImpl trendItem);

        /// <summary>
        /// A method to clear all trend items
        /// </summary>
        void Clear();

        /// <summary>
        /// A method to get the trend items to be layered (i.e. items to be visible independent of the sort order)
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        int GetSortIndependentIndex(ITrendItemImpl item);

        /// <summary>
        /// A method to indicate if a style name is a valid style name
        /// </summary>
        /// <param name="styleName"></param>
        /// <param name="newServer"></param>
        /// <param name="itemLevel"></param>
        /// <returns></returns>
        bool IsValidStyleName(string styleName, bool newServer, bool itemLevel);

        /// <summary>
        /// A method to save the chart file to a XML file
        /// </summary>
        /// <param name="file"></param>
        /// <param name="errorStatus"></param>
        /// <returns></returns>
        bool Save(string file, out string errorStatus);

        /// <summary>
        /// A method to save the current displayed image to a file
        /// </summary>
        /// <returns></returns>
        bool FileSaveImage();

        /// <summary>
        /// A method to save the image to a supplied file name
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        bool FileSaveImage(string fileName);


        /// <summary>
        /// A method to save data to a named file
        /// </summary>
        /// <returns></returns>
        bool FileSaveData();

        /// <summary>
        /// A method to save data to a supplie file name
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        bool FileSaveData(string fileName);

        /// <summary>
        /// A method to indicate the playback speed has been changed
        /// </summary>
        void PlaybackSpeedChanged();

        /// <summary>
        /// A method to refresh annotations
        /// </summary>
        void RefreshAnnotations();

        /// <summary>
        /// A method to trigger a refresh 
        /// </summary>
        void TriggerRefresh();

        /// <summary>
        /// A method to refresh the trend data
        /// </summary>
        /// <returns></returns>
        bool RefreshData();

        /// <summary>
        /// A method to edit the properties of the chart
        /// </summary>
        void EditProperties();

        /// <summary>
        /// A method to edit the options for the chart
        /// </summary>
        void EditOptions();

        /// <summary>
        /// A method to show the license status
        /// </summary>
        void ShowLicenseStatus();

        /// <summary>
        /// A method called when the options are edited
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        void OnOptionsEdited(object sender, EventArgs args);

        /// <summary>
        /// A method to create a new chart item
        /// </summary>
        /// <returns></returns>
        bool FileNew();

        /// <summary>
        /// A method to open a file containing chart data
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="duration"></param>
        /// <returns></returns>
        bool FileOpen(string fileName, [Optional]aaTimeRangeEnumeration duration);

        /// <summary>
        /// A method to open a file containing chart data
        /// </summary>
        /// <returns></returns>
        bool FileOpen();

        /// <summary>
        /// A method to save a file containing chart data
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        bool FileSave(string fileName);

        /// <summary>
        /// A method to save a file containing chart data
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="modifyDirty"></param>
        /// <returns></returns>
        bool FileSave(string fileName, bool modifyDirty);

        /// <summary>
        /// A method to save a file containing chart data
        /// </summary>
        /// <returns></returns>
        bool FileSave();

        /// <summary>
        /// A method to pan left
        /// </summary>
        /// <returns></returns>
        bool PanLeft();

        /// <summary>
        /// A method to pan right
        /// </summary>
        /// <returns></returns>
        bool PanRight();

        /// <summary>
        /// A method to zoom in
        /// </summary>
        /// <returns></returns>
        bool ZoomIn();

        /// <summary>
        /// A method to zoom out
        /// </summary>
        /// <returns></returns>
        bool ZoomOut();

        /// <summary>
        /// A method to move to the next tag
        /// </summary>
        /// <returns></returns>
        bool MoveNextTag();

        /// <summary>
        /// A method to move to the previous tag
        /// </summary>
        /// <returns></returns>
        bool MovePreviousTag();

        /// <summary>
        /// A method to delete the current tag
        /// </summary>
        /// <returns></returns>
        bool DeleteCurrentTag();

        /// <summary>
        /// A method to obtain the trend time span
        /// </summary>
        /// <param name="start"></param>
        /// <param name="endTime"></param>
        /// <returns></returns>
        aaTimeRangeEnumeration GetTrendTimeSpan(out DateTime start, out DateTime endTime);

        /// <summary>
        /// A method to set the trend time span
        /// </summary>
        /// <param name="start"></param>
        /// <param name="endTime"></param>
        /// <param name="duration"></param>
        /// <returns></returns>
        bool SetTrendTimeSpan(DateTime start, DateTime endTime, aaTimeRangeEnumeration duration);

        /// <summary>
        /// A method to reset zoom scale to original scale for the tag
        /// </summary>
        /// <returns></returns>
        bool SetOriginalScale();

        /// <summary>
        /// A method to reset zoom scale to original scale for all tags
        /// </summary>
        /// <returns></returns>
        bool SetOriginalScaleAll();

        /// <summary>
        /// A method to scale up for a tag
        /// </summary>
        /// <returns></returns>
        bool ScaleUpTag();

        /// <summary>
        /// A method to scale up for all tags
        /// </summary>
        /// <returns></returns>
        bool ScaleUpAllTags();

        /// <summary>
        /// A method to scale down for tag 
        /// </summary>
        /// <returns></returns>
        bool ScaleDownTag();

        /// <summary>
        /// A method to scale down for all tags
        /// </summary>
        /// <returns></returns>
        bool ScaleDownAllTags();

        /// <summary>
        /// A method to scale move up for a tag
        /// </summary>
        /// <returns></returns>
        bool ScaleMoveUpTag();

        /// <summary>
        /// A method to scale move up for all tag
        /// </summary>
        /// <returns></returns>
        bool ScaleMoveUpAllTags();

        /// <summary>
        /// A method to scale move down for tag
        /// </summary>
        /// <returns></returns>
        bool ScaleMoveDownTag();

        /// <summary>
        /// A method to scale move down for all tags
        /// </summary>
        /// <returns></returns>
        bool ScaleMoveDownAllTags();

        /// <summary>
        /// A method to scale the current tags
        /// </summary>
        /// <param name="trendItems"></param>
        /// <param name="minValue"></param>
        /// <param name="maxValue"></param>
        /// <returns></returns>
        bool ScaleTags(ITrendItemImpl[] trendItems, double minValue, double maxValue);

        /// <summary>
        /// A method to autoscale a tag
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        bool ScaleAutoTag([Optional]aaTrendItem item);

        /// <summary>
        /// A method to autoscale all tags
        /// </summary>
        /// <returns></returns>
        bool ScaleAutoAllTags();

        /// <summary>
        /// A method to show the data log with narrow format
        /// </summary>
        /// <param name="topMost"></param>
        void ShowDataInNarrowFormat(bool topMost);

        /// <summary>
        /// A method to show the data log with wide format
        /// </summary>
        /// <param name="topMost"></param>
        void ShowDataInWideFormat(bool topMost);

        /// <summary>
        /// A method to add an annotation
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="tagName"></param>
        void AddAnnotation(DateTime dateTime, string tagName);

        /// <summary>
        /// A method to show annotations
        /// </summary>
        void ShowAnnotations();

        /// <summary>
        /// A method to show chart statistics
        /// </summary>
        void ShowStatistics();

        /// <summary>
        /// A method to show the print dialog
        /// </summary>
        void ShowPrintDialog();

        /// <summary>
        /// A method to print the chart
        /// </summary>
        void Print();

        /// <summary>
        /// A method to print a batch of trend files
        /// </summary>
        /// <param name="batchFiles"></param>
        /// <param name="duration"></param>
        void PrintTrendBatch(string[] batchFiles, aaTimeRangeEnumeration duration);

        /// <summary>
        /// A method to get an options style by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        string GetOptionsStyle(int index);

        /// <summary>
        /// A method to get the number of styles for a trend item
        /// </summary>
        /// <param name="trendItem"></param>
        /// <returns></returns>
        int NumItemStyles(ITrendItemImpl trendItem);

        /// <summary>
        /// A method to get the item style by index
        /// </summary>
        /// <param name="trendItem"></param>
        /// <param name="index"></param>
        /// <returns></returns>
        string GetItemStyle(ITrendItemImpl trendItem, int index);

        /// <summary>
        /// A method to get/set the date/time at the cursor
        /// </summary>
        /// <param name="cursor"></param>
        /// <param name="cursorTime"></param>
        void DateTimeAtCursor(ITrendCursor cursor, ref DateTime cursorTime);

        /// <summary>
        /// A method to set the time stamp within the time axis cursors
        /// </summary>
        /// <param name="cursor"></param>
        /// <param name="timeValue"></param>
        void SetXCursorPos(ITrendCursor cursor, DateTime timeValue);

        /// <summary>
        /// A method to set the X cursor position
        /// </summary>
        /// <param name="cursor"></param>
        /// <param name="position"></param>
        void SetXCursorPos(ITrendCursor cursor, double position);

        /// <summary>
        /// A method to set the X axis trend item index
        /// </summary>
        /// <param name="item"></param>
        /// <param name="index"></param>
        void SetXAxisTrendItemIndex(ITrendItemImpl item, int index);

        /// <summary>
        /// A method to set the value axis grid and labels
        /// </summary>
        void SetValueAxisGridAndLabels();

        /// <summary>
        /// A method to set the trend type
        /// </summary>
        /// <param name="trendItem"></param>
        void SetTrendType(ITrendItemImpl trendItem);

        /// <summary>
        /// A method to set the trend pen
        /// </summary>
        /// <param name="trendItem"></param>
        void SetTrendPen(ITrendItemImpl trendItem);

        /// <summary>
        /// A method to set the trend item visible
        /// </summary>
        /// <param name="trendItem"></param>
        void SetTrendItemVisible(ITrendItemImpl trendItem);

        /// <summary>
        /// A metod to update the trend
        /// </summary>
        /// <param name="retrieveData"></param>
        /// <returns></returns>
        bool UpdateTrend(bool retrieveData);

        /// <summary>
        /// A method to add the can add annotation
        /// </summary>
        /// <returns></returns>
        bool CanAddAnnotation();

        /// <summary>
        /// A method to add annotation
        /// </summary>
        void AddAnnotation();

        /// <summary>
        /// A method to toggle the chart type
        /// </summary>
        void ToggleChartType();

        /// <summary>
        /// A method to build the playback speed on the menus
        /// </summary>
        /// <param name="m"></param>
        void BuildPlaybackSpeedMenuItems(Menu m);

        /// <summary>
        /// Occurs when a new trend item has been added.  
        /// </summary>
        event TrendItemDelegate OnTrendItemAdded;

        /// <summary>
        /// Occurs when new trend item is about to removed
        /// </summary>
        event TrendItemDelegate OnTrendItemRemoved;

        /// <summary>
        /// Occurs when trend item has been selected
        /// </summary>
        event TrendItemDelegate OnTrendItemSelected;

        /// <summary>
        /// Occurs when trend dates are changed
        /// </summary>
        event TrendDatesChangedDelegate OnTrendDatesChanged;

        /// <summary>
        /// Occurs when trend data is changed from curremt time
        /// </summary>
        event TrendDataRefreshed OnRefreshData;

        /// <summary>
        /// Occurs when trend item display characteristics change
        /// </summary>
        event TrendItemDelegate OnTrendItemDisplayCharacteristicsChanged;

        /// <summary>
        /// Occurs when the chart mode of trend has changed
        /// </summary>
        event TrendModeChangedDelegate OnTrendModeChanged;
    }

    /// <summary>
    /// IWatermarkControl
    /// </summary>
    public interface IWatermarkControl
    {
        /// <summary>
        /// Gets or sets if the chart is in demo mode
        /// </summary>
        DisplayModeEnum DisplayMode { get; set; }

        /// <summary>
        /// Gets or sets if the chart is in demo mode for feature 1
        /// </summary>
        Feature1DisplayModeEnum Feature1DisplayMode { get; set; }

        /// <summary>
        /// Gets the demo minutes that remain
        /// </summary>
        int DemoMinutesRemaining { get; }

        /// <summary>
        /// Gets the grace mode minutes that remain
        /// </summary>
        int GraceModeMinutesRemaining { get; }

        /// <summary>
        /// Gets or sets the demo expiration date/time
        /// </summary>
        DateTime DemoExpiration { get; set; }

        /// <summary>
        /// Gets or sets the demo mode start time
        /// </summary>
        DateTime DemoModeStartedAt { get; set; }

        /// <summary>
        /// Gets or sets the grace mode expiration date/time
        /// </summary>
        DateTime GraceModeExpiration { get; set; }

        /// <summary>
        /// Gets or sets to refresh the image
        /// </summary>
        bool RefreshImage { get; set; }

        /// <summary>
        /// Sets to invalidate the display
        /// </summary>
        bool InvalidateDisplay { set; }
    }

    /// <summary>
    /// DataSetForTrendFetchedEvent
    /// </summary>
    public delegate void DataSetForTrendFetchedEventHandler(object sender, EventArgs e);

    /// <summary>
    /// TrendItemDelegate
    /// </summary>
    public delegate void TrendItemDelegate(object sender, ITrendItemImpl trendItem);

    /// <summary>
    /// TrendDatesChangedDelegate
    /// </summary>
    public delegate void TrendDatesChangedDelegate();

    /// <summary>
    /// TrendDataRefreshed
    /// </summary>
    public delegate void TrendDataRefreshed();

    /// <summary>
    /// TrendModeChangedDelegate
    /// </summary>
    /// <param name="trendMode"></param>
    public delegate void TrendModeChangedDelegate(aaTrendModeEnumeration trendMode);

    /// <summary>
    /// aaTrendModeEnumeration
    /// </summary>
    public enum aaTrendModeEnumeration
    {
        /// <summary>
        /// TrendModeChangedDelegate passes this value. Normal is 0, so
        /// default(aaTrendModeEnumeration) reads as Normal.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Live and Replay are separate single values, not flags, so one enum value cannot report
        /// both at once.
        /// </summary>
        Live = 1,
        /// <summary>
        /// Replay is the highest value. IChartControl also reports this state through the separate
        /// InReplayMode boolean.
        /// </summary>
        Replay = 2
    }

    /// <summary>
    /// Data point labeling types
    /// </summary>
    [System.Runtime.InteropServices.Guid("B9CBAC6A-647E-43da-8C80-FB16ADC8BEF9"),
    System.Runtime.InteropServices.ComVisible(true)]
    public enum aaDataPointLabelingType
    {
        /// <summary>
        /// The enum is ComVisible with a fixed Guid, so COM callers pass these integers directly
        /// and renumbering any member changes what they select. Zero is StartEndMarkerOnly, not
        /// NoMarkerOrTimeLabels, so an unset DataPointLabelType reads as StartEndMarkerOnly.
        /// </summary>
        StartEndMarkerOnly = 0,
        /// <summary>
        /// TimeLabelsOnCurrentTag sits between the marker-only values, so the numbers do not rise
        /// with the amount of labelling. Compare members for equality, not with &lt; or &gt;.
        /// </summary>
        TimeLabelsOnCurrentTag = 1,
        /// <summary>
        /// StartMarkerOnly and EndMarkerOnly (2 and 3) are separate values, not flags.
        /// StartEndMarkerOnly is 0, not 2 | 3, so no bitwise test on these members recovers the
        /// start or end part.
        /// </summary>
        StartMarkerOnly = 2,
        /// <summary>
        /// EndMarkerOnly is 3 and StartMarkerOnly is 2, so the start marker has the lower number of
        /// the pair.
        /// </summary>
        EndMarkerOnly = 3,
        /// <summary>
        /// Automatic (5) is the highest member. Any integer above 5 cast to this type names no
        /// member, and Enum.IsDefined reports false for it.
        /// </summary>
        NoMarkerOrTimeLabels = 4,
        Automatic = 5
    }

    /// <summary>
    /// Trace gradient types
    /// </summary>
    [System.Runtime.InteropServices.Guid("B0A95F07-30CC-4a0f-8BFE-70D8E9B62285"),
    System.Runtime.InteropServices.ComVisible(true)]
    public enum aaTraceGradientType
    {
        /// <summary>
        /// This enum is ComVisible with a fixed Guid, so COM callers send these numbers. None is 0,
        /// so an unset TraceGradientType reads as None.
        /// </summary>
        None = 0,
        /// <summary>
        /// This is the only gradient member. TraceGradientStartingPercentage and
        /// TraceGradientEndingPercentage on IChartControl are the settings that go with it.
        /// </summary>
        OpacityGradient = 1
    }

    /// <summary>
    /// aaDataLogWindowType
    /// </summary>
    public enum aaDataLogWindowType
    {
        /// <summary>
        /// Wide is 0, so default(aaDataLogWindowType) is Wide. IChartControl offers
        /// ShowDataInWideFormat and ShowDataInNarrowFormat for the two layouts.
        /// </summary>
        Wide = 0,
        /// <summary>
        /// Narrow is the last of two values. Any other integer cast to this type names no layout.
        /// </summary>
        Narrow = 1
    }

    /// <summary>
    /// aaDiscreteLogEnum
    /// </summary>
    public enum aaDiscreteLogEnum
    {
        /// <summary>
        /// ActualNumericValues is 0 and is the default for an unset field.
        /// </summary>
        ActualNumericValues = 0,
        /// <summary>
        /// AssociatedMessages is the only alternative to ActualNumericValues. These are exclusive
        /// values, not flags.
        /// </summary>
        AssociatedMessages = 1
    }

    /// <summary>
    /// Trend refresh modes
    /// </summary>
    [System.Runtime.InteropServices.Guid("1DE2CB4E-75D6-4eb4-99C2-9BBCE6046BD7")]
    public enum  aaTrendRefreshMode : short
    {
        /// <summary>
        /// Dont refresh
        /// </summary>
        Never = 0,
        /// <summary>
        /// Refresh when new tags are added to the chart
        /// </summary>
        OnAddTags = 1,
        /// <summary>
        /// Refresh when the Time span is changed
        /// </summary>
        OnTimeSpanChange = 2,
        /// <summary>
        /// Refresh on both
        /// </summary>
        OnBoth = 3,
        None = Never,
        Off = Never
    }

    /// <summary>
    /// aaColorsEnum
    /// </summary>
    public enum aaColorsEnum
    {
        /// <summary>
        /// The member name is kept as spelled, and renaming it changes its Enum.ToString and
        /// Enum.Parse text. It is 0, so an unset SelectedColorsType on ITrendOptions or
        /// ITrendItemImpl reads as this member.
        /// </summary>
        StandardDefultColors = 0,
        /// <summary>
        /// Both ITrendOptions and ITrendItemImpl hold a SelectedColorsType of this enum, so every
        /// value has to mean the same thing at options level and at item level.
        /// </summary>
        DimensionColors = 1,
        /// <summary>
        /// CustomColors is the highest value. A cast from any integer above 2 names no member.
        /// </summary>
        CustomColors = 2
    }

    /// <summary>
    /// The Severity
    /// </summary>
    public enum Severity
    {
        /// <summary>
        /// Numbering starts at 1, so default(Severity) is 0, which matches no member, and
        /// Enum.IsDefined reports false for it. Assign a value explicitly rather than relying on
        /// the default.
        /// </summary>
        Critical = 1,
        /// <summary>
        /// Lower numbers mean higher severity. An ascending sort by value therefore puts Critical
        /// first, and a test such as severity &lt;= High selects both Critical and High.
        /// </summary>
        High = 2,
        Medium = 3,
        /// <summary>
        /// Low is 4, the largest number and the least severe level. A check for "at least Medium"
        /// is written as &lt;= Medium, not &gt;= Medium.
        /// </summary>
        Low = 4
    }

    /// <summary>
    /// The different source types
    /// </summary>
    public enum SourceType
    {
        /// <summary>
        /// InSQL is 0, so default(SourceType) is InSQL.
        /// </summary>
        InSQL = 0,
        /// <summary>
        /// There are only two members. Any other integer cast to SourceType names no member.
        /// </summary>
        LGH = 1
    }

    /// <summary>
    /// aaRetrievalStyle
    /// </summary>
    internal enum aaRetrievalStyle 
    {
        /// <summary>
        /// This enum is internal, so it cannot appear on the public interfaces in this file. Custom
        /// is 0 and is the default for an unset field.
        /// </summary>
        Custom = 0,
        /// <summary>
        /// AppSetting, XMLDefined and UserDefined are single values, not flags, so styles cannot be
        /// combined with |.
        /// </summary>
        AppSetting = 1,
        XMLDefined = 2,
        /// <summary>
        /// UserDefined is the highest value. The text name "UserDefined" also appears in the
        /// ITrendItemImpl.ItemStyleLanguage comment as an ItemStyleSelection string, and renaming
        /// this member changes its ToString text.
        /// </summary>
        UserDefined = 3
    }

    /// <summary>
    /// The TrendExcursionType
    /// </summary>
    [System.Runtime.InteropServices.Guid("E9633752-8743-4d29-9900-3471A3E45995"),
    System.Runtime.InteropServices.ComVisible(true)]
    public enum aaTargetRegionExcursionType
    {
        /// <summary>
        /// This enum is ComVisible with a fixed Guid, so COM callers send these integers. None is
        /// 0, so default(aaTargetRegionExcursionType) means no excursion handling.
        /// </summary>
        None = 0,
        /// <summary>
        /// There are only two members. TargetRegionExcursionColor on IChartControl holds the color
        /// that pairs with this value.
        /// </summary>
        ShowWithSpecialColor = 1,
    }

    /// <summary>
    /// Trend Gradient Types
    /// </summary>
    [System.Runtime.InteropServices.Guid("0E6E3E16-9134-4b2f-91DC-35437E3EC600"),
    System.Runtime.InteropServices.ComVisible(true)]
    public enum aaTrendGradientType
    {
        /// <summary>
        /// This enum is ComVisible with a fixed Guid, and it backs both BackGradient and
        /// PlotGradient on IChartControl. A renumbered member changes both the background and the
        /// plot area for COM callers. None is 0 and is the default.
        /// </summary>
        None = 0,
        /// <summary>
        /// From here on the values run 1 to 7 with no gaps, so a cast integer outside 0..7 names no
        /// member.
        /// </summary>
        LeftRight = 1,
        TopBottom = 2,
        Center = 3,
        DiagonalLeft = 4,
        DiagonalRight = 5,
        HorizontalCenter = 6,
        /// <summary>
        /// VerticalCenter is the highest value. Any member added after it should take 8 so the
        /// existing COM numbers stay where they are.
        /// </summary>
        VerticalCenter = 7
    }

    /// <summary>
    /// Trend Chart Types
    /// </summary>
    [System.Runtime.InteropServices.Guid("1F7E35B5-AA18-4cda-86C5-0E4EC8F00B5E"),
    System.Runtime.InteropServices.ComVisible(true)]
    public enum aaChartType
    {
        /// <summary>
        /// Trend is 0, so default(aaChartType) is Trend. IChartControl exposes IsTrendChartType and
        /// IsXYScatterPlotChartType for the two members.
        /// </summary>
        Trend = 0,
        /// <summary>
        /// This enum is ComVisible with a fixed Guid. A value other than 0 or 1 (FastBar, FastLine,
        /// any other integer cast) matches neither IsTrendChartType nor IsXYScatterPlotChartType.
        /// </summary>
        XYScatterPlot = 1,
        aaTrendChart = Trend,
        aaXYScatterPlotChart = XYScatterPlot,
        FastBar = 2,
        FastLine = 3
    }

    /// <summary>
    /// A common interface for options (i.e. to be shared bewteen ITrendOptions and ITrendItemImpl)
    /// </summary>
    public interface ITrendOptions
    {
        /// <summary>
        /// Gets or sets the rubber band scaling
        /// </summary>
        bool ApplyRubberBandToAllTags { get; set; }

        /// <summary>
        /// Gets or sets the cycle count for auto resolution
        /// </summary>
        int CycleCount { get; set; }

        /// <summary>
        /// Gets or sets the decimal places
        /// </summary>
        int DecimalPlaces { get; set; }

        /// <summary>
        /// Gets or sets the auto decimal place
        /// </summary>
        bool AutoPrecision { get; set; }

        /// <summary>
        /// Gets or sets enable delta retrieval
        /// </summary>
        bool EnableDeltaRetrieval { get; set; }

        /// <summary>
        /// Gets or sets the history source
        /// </summary>
        aaRetrievalSource HistorySource { get; set; }

        /// <summary>
        /// Gets or sets the history verion
        /// </summary>
        aaRetrievalVersion HistoryVersion { get; set; }

        /// <summary>
        /// Gets or sets the interpolation type
        /// </summary>
        aaInterpolationType InterpolationType { get; set; }

        /// <summary>
        /// Gets or sets max miutes for delta retrieval analog
        /// </summary>
        int MaxMinutesForDeltaAnalog { get; set; }

        /// <summary>
        /// Gets or sets max minutes for delta retrieval discrete 
        /// </summary>
        int MaxMinutesForDeltaDiscrete { get; set; }

        /// <summary>
        /// Gets or sets max samples for tag
        /// </summary>
        int MaxSamplesPerTag { get; set; }

        /// <summary>
        /// Gets or sets the quality rule to use
        /// </summary>
        aaQualityRules QualityRule { get; set; }

        /// <summary>
        /// Gets or sets the resolution
        /// </summary>
        int Resolution { get; set; }

        /// <summary>
        /// Gets or sets the retrieval mode 
        /// </summary>
        aaRetrievalMode RetrievalMode { get; set; }

        /// <summary>
        /// Gets or sets the selected colors enumeration
        /// </summary>
        aaColorsEnum SelectedColorsType { get; set; }

        /// <summary>
        /// Gets or sets the row limit for retrieval
        /// </summary>
        int RowLimit { get; set; }

        /// <summary>
        /// Gets or sets rubber band scaling
        /// </summary>
        bool RubberBandScaling { get; set; }

        /// <summary>
        /// Gets or sets the state (historical retrieval)
        /// </summary>
        string State { get; set; }

        /// <summary>
        /// Gets or sets the state calculation
        /// </summary>
        aaStateCalculation StateCalculation { get; set; }

        /// <summary>
        /// Gets or sets the style selection
        /// </summary>
        string StyleSelection { get; set; }

        /// <summary>
        /// Gets or sets the time deadband
        /// </summary>
        int TimeDeadband { get; set; }

        /// <summary>
        /// Gets or sets the time stamp rule
        /// </summary>
        aaTimeStampRules TimeStampRule { get; set; }

        /// <summary>
        /// Gets the time zone
        /// </summary>
        aaTimeZone TimeZone { get;  }

        /// <summary>
        /// Gets or sets the trend value format
        /// </summary>
        aaTrendValueFormat TrendValueFormat { get; set; }

        /// <summary>
        /// Gets or sets use auto cycles
        /// </summary>
        bool UseAutoCycles { get; set; }

        /// <summary>
        /// Gets or sets use resolution
        /// </summary>
        bool UseResolution { get; set; }

        /// <summary>
        /// Gets or sets the value deadband
        /// </summary>
        double ValueDeadband { get; set; }

        /// <summary>
        /// Gets or sets the always on top flag
        /// </summary>
        bool AlwaysOnTop { get; set; }

        /// <summary>
        /// Gets or sets if previous documents should be displayed
        /// </summary>
        bool OpenDocumentsOnStartup { get; set; }

        /// <summary>
        /// Gets or sets if alarmas and events should be enabled
        /// </summary>
        bool AlarmsEventsEnabled { get; set; }

        /// <summary>
        /// Gets or sets enable autoscaling. Only a few clients use this.
        /// </summary>
        bool EnableAutoScaling { get; set; }

        /// <summary>
        /// Gets or sets AskConfirmationToImportAppStyleInDoc
        /// </summary>
        bool AskConfirmationToImportAppStyleInDoc { get; set; }

        /// <summary>
        /// Gets the playback speed interface reference
        /// </summary>
        IPlaybackSpeed PlaybackSpeed { get; }

        /// <summary>
        /// Gets or sets the analog filter
        /// </summary>
        string AnalogFilter { get; set; }

        /// <summary>
        /// Gets or sets the phantom filter
        /// </summary>
        bool PhantomFilter { get; set; }

        /// <summary>
        /// Gets or sets the user defined query for a named style
        /// </summary>
        string UserDefinedQuery { get; set; }

        /// <summary>
        /// Gets or sets the predictive opacity
        /// </summary>
        int PredictiveOpacity { get; set; }

        /// <summary>
        /// A method to edit the trend options
        /// </summary>
        /// <param name="owner"></param>
        void Edit(IWin32Window owner);

        /// <summary>
        /// An event fired when the options are edited
        /// </summary>
        event EventHandler OnOptionsEdited;
    }

    /// <summary>
    /// IPlaybackSpeed
    /// </summary>
    public interface IPlaybackSpeed
    {
        /// <summary>
        /// Gets or sets the speed
        /// </summary>
        double Speed { get; set; }

        /// <summary>
        /// A method to handle mjenu click
        /// </summary>
        /// <param name="menuItem"></param>
        /// <param name="chartControlSource"></param>
        void HandleClick(MenuItem menuItem, IChartControl chartControlSource);

        /// <summary>
        /// A method to update the menu
        /// </summary>
        /// <param name="menuSource"></param>
        void UpdateMenu(Menu menuSource);       
    }

    /// <summary>
    /// A common interface for a tends item
    /// </summary>
    [ComVisible(true)]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [Guid("E1648479-580A-43aa-AB3E-A90110294008")]
    public interface ITrendItemInterface
    {
        /// <summary>
        /// Gets or sets if the tag is visible
        /// </summary>
        bool Visible { get; set; }

        /// <summary>
        /// Gets or sets the tag pen color
        /// </summary>
        Color PenColor { get; set; }

        /// <summary>
        /// Gets or sets the tag pen width
        /// </summary>
        int PenWidth { get; set; }

        /// <summary>
        /// Gets or sets the tag style
        /// </summary>
        aaDashStyle Style { get; set; }
        
        /// <summary>
        /// Gets the tag reference
        /// </summary>
        aaTag Tag { get; }

        /// <summary>
        /// Gets or sets the value format
        /// </summary>
        aaTrendValueFormat ValueFormat { get; set; }

        /// <summary>
        /// Gets or sets the decimal places for this tag
        /// </summary>
        int DecimalPlaces { get; set; }

        /// <summary>
        /// Gets or sets the bottom Y axis scaling
        /// </summary>
        double BottomY { get; set; }

        /// <summary>
        /// Gets or sets the top Y axis scaling
        /// </summary>
        double TopY { get; set; }

        /// <summary>
        /// Gets or sets the trend type
        /// </summary>
        aaTrendType TrendType { get; set; }

        /// <summary>
        /// Gets or sets the time offset
        /// </summary>
        TimeSpan TimeOffset { get; set; }

        /// <summary>
        /// Gets the tag name
        /// </summary>
        string Name { get; }
    }

    /// <summary>
    /// A common interface for a trend item with an implement, used to avoid using strongly typed objects
    /// directly between client code.
    /// </summary>
    public interface ITrendItemImpl : ITrendItemInterface
    {
        /// <summary>
        /// Gets a Booleon to indicate if the tag can participate in XY Scatter Plot
        /// </summary>
        /// <returns></returns>
        bool CanParticipateInXYScatterPlot { get; }

        /// <summary>
        /// Gets the effective retrieval mode. To be deprecated8
        /// </summary>
        aaRetrievalMode EffectiveRetrievalMode { get; }

        /// <summary>
        /// Gets if it is forced to hide
        /// </summary>
        bool ForcedToHide { get; }

        /// <summary>
        /// Gets if the tag has an X axis trend item
        /// </summary>
        bool HasXAxisTrendItem { get; }

        /// <summary>
        /// Gets if the tag is numeric
        /// </summary>
        bool IsNumeric { get; }

        /// <summary>
        /// Gets or sets the cycle count to use for auto resolution
        /// </summary>
        int ItemCycleCount { get; set; }

        /// <summary>
        /// Gets or sets the History Version method
        /// </summary>
        aaRetrievalVersion ItemHistoryVersion { get; set; }

        /// <summary>
        /// Gets or sets the interpolation type
        /// </summary>
        aaInterpolationType ItemInterpolationType { get; set; }

        /// <summary>
        /// Gets or sets the QualityRule
        /// </summary>
        aaQualityRules ItemQualityRule { get; set; }

        /// <summary>
        /// Gets or sets the resolution
        /// </summary>
        int ItemResolution { get; set; }

        /// <summary>
        /// Gets or sets the RetrievalMode
        /// </summary>
        aaRetrievalMode ItemRetrievalMode { get; set; }

        /// <summary>
        /// Gets or sets the item row limit
        /// </summary>
        int ItemRowLimit { get; set; }

        /// <summary>
        /// Gets or sets the state to use for Async History
        /// </summary>
        string ItemState { get; set; }

        /// <summary>
        /// Gets or sets the state calculation method
        /// </summary>
        aaStateCalculation ItemStateCalculation { get; set; }

        /// <summary>
        /// Gets or sets the style to use
        /// </summary>
        string ItemStyleSelection { get; set; }

        /// <summary>
        /// Gets or sets the item time deadband
        /// </summary>
        int ItemTimeDeadband { get; set; }

        /// <summary>
        /// Gets or sets the time stamp rule
        /// </summary>
        aaTimeStampRules ItemTimeStampRule { get; set; }

        /// <summary>
        /// Gets or sets the item to use auto cycles
        /// </summary>
        bool ItemUseAutoCycles { get; set; }

        /// <summary>
        /// Gets or sets the item to use resolution
        /// </summary>
        bool ItemUseResolution { get; set; }

        /// <summary>
        /// Gets or sets the value deadband
        /// </summary>
        double ItemValueDeadband { get; set; }

        /// <summary>
        /// Gets or sets the dash style
        /// </summary>
        System.Drawing.Drawing2D.DashStyle PenDashStyle { get; set; }

        /// <summary>
        /// Gets or sets the start date
        /// </summary>
        DateTime StartDate { get; set; }

        /// <summary>
        /// Gets or sets the selected colors type
        /// </summary>
        aaColorsEnum SelectedColorsType { get; set; }

        /// <summary>
        /// Gets or sets the target region visibility
        /// </summary>
        bool TargetRegionVisible { get; set; }

        /// <summary>
        /// Gets or sets the X axis trend item
        /// </summary>
        ITrendItemImpl XAxisTrendItem { get; set; }

        /// <summary>
        /// Gets or sets the X axis trend item index
        /// </summary>
        int XAxisTrendItemIndex { get; set; }
        
        /// <summary>
        /// Gets the internal trend type (i.e. effective trend type)
        /// </summary>
        aaTrendType InternalTrendType { get; }

        /// <summary>
        /// Gets or sets the analog filter set by user in customized view, saved if applicable.
        /// Default is "" which leads to "AnalogFilter" not set if changed in this way.
        /// </summary>
        string ItemAnalogFilter { get; set; }

        /// <summary>
        /// Gets or sets the phantom filter for datalog.
        /// </summary>
        bool ItemPhantomFilter { get; set; }

        /// <summary>
        /// Gets or sets the named style for Async History if the ItemStyleSelection == "UserDefined"
        /// </summary>
        string ItemStyleLanguage { get; set; }

        /// <summary>
        /// A method to get a trend point value from normalized scale factor
        /// </summary>
        /// <param name="normalizedValue"></param>
        /// <returns></returns>
        double FromNormalized(double normalizedValue);

        /// <summary>
        /// A method to convert a trend value to normalized scale
        /// </summary>
        /// <param name="scaledValue"></param>
        /// <returns></returns>
        double ToNormalized(double scaledValue);

        /// <summary>
        /// A method to scale a trend point value at a cursor
        /// </summary>
        /// <param name="cursorTime"></param>
        /// <param name="point"></param>
        /// <param name="stringValue"></param>
        /// <param name="units"></param>
        void ValueAtCursor(DateTime cursorTime, ref ITrendPoint point, ref string stringValue, ref string units);

        /// <summary>
        /// A method to load the target region from a file
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        bool LoadTargetRegionFromFile(string source);
    }

    /// <summary>
    /// A trend point
    /// </summary>
    public interface ITrendPoint
    {
        /// <summary>
        /// Gets the trend point value
        /// </summary>
        double Value { get; }
    }

    /// <summary>
    /// A trend cursor interface
    /// </summary>
    public interface ITrendCursor
    {
        /// <summary>
        /// Gets or sets the cursor position
        /// </summary>
        double Position { get; set; }
    }


    /// <summary>
    /// A common interface for a target region element (for internal use only)
    /// </summary>
    public interface ITargetRegionElement
    {
        /// <summary>
        /// A method to copy the target region element
        /// </summary>
        /// <returns></returns>
        ITargetRegionElement Copy();

        /// <summary>
        /// Initializes the target region element from XML serialized data
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        ITargetRegionElement FromXml(aaXmlTools xml);

        /// <summary>
        /// Serilizes the target region element to XML
        /// </summary>
        /// <param name="xml"></param>
        /// <returns></returns>
        ITargetRegionElement ToXml(aaXmlTools xml);

        /// <summary>
        /// Gets data for the target region element
        /// </summary>
        /// <returns></returns>
        string[] GetData();

        /// <summary>
        /// Sets data for the target region element
        /// </summary>
        /// <param name="data"></param>
        /// <param name="errorIndex"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        bool SetData(string[] data, ref int errorIndex, ref string errorMessage);

        /// <summary>
        /// A method to parse the CSV data of the target region element
        /// </summary>
        /// <param name="data"></param>
        /// <param name="rowIndex"></param>
        /// <param name="decimalSeparator"></param>
        /// <param name="timeSeparator"></param>
        void ParseCSV(string[,] data, int rowIndex, char decimalSeparator, char timeSeparator);
    }

    /// <summary>
    /// ITrendContainer
    /// </summary>
    public interface ITrendContainer
    {
        /// <summary>
        /// Gets the data set for the trend
        /// </summary>
        /// <returns></returns>
        SortedList GetDataSetForTrend();

        /// <summary>
        /// Occurs when a data set for trend is fetched
        /// </summary>
        event DataSetForTrendFetchedEventHandler OnDataSetForTrendFetched;
    }

}
