/*
 * Manages the value-axis scaling of the trend control's items and the behaviour around it:
 * restoring original ranges, zooming in or out, shifting, setting explicit bounds, auto-scaling,
 * stacking traces, selection, data and annotation dialogs, printing, and the wiring of servers and
 * options. Each batch scaling method sets avoidTrendItemUiUpdate while it loops, changes each
 * item's TopY and BottomY, and calls ScaleItem on it. It then clears the flag and calls
 * RefreshChartForValueAxis once. Because that refresh sets Dirty, one undo entry is recorded per
 * batch. Selection, visibility and list layout are delegated to trendItemsList, so this control
 * keeps little selection state of its own.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection.Emit;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using Microsoft.Win32;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI;
using ElleLix.HistClient.Util;
using System.Globalization;

using Dundas.Charting.WinControl;
using ArchestrA.Diagnostics;
using System.Management;
using System.Drawing.Drawing2D;
using ArchestrA.CommonUI;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// A trend control object
    /// </summary>
    public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
    {
        /// <summary>
        /// Move to previous trend item
        /// </summary>
        /// <returns>Success</returns>
        public bool MovePreviousTag()
        {
            if (Items.Length != 0)
            {
                // The first item is the lower bound; moving back from it, or with no item
                // selected, fails rather than wrapping to the last item.
                if (SelectedIndex <= 0)
                {
                    return false;
                }

                // SelectedIndex is at least 1 on this line, so the modulo leaves any index within
                // the list unchanged. For example, index 3 in a five-item list becomes 2.
                SelectedIndex = (SelectedIndex - 1) % Items.Length;
                return true;
            }
            // With an empty item list there is nothing to move to, so the method fails whatever
            // the selection.
            return false;
        }

        /// <summary>
        /// Get/Set TagVisible.
        /// </summary>
        /// <remarks>This is used by the aaTrend6.0 client and not the archestra studio based smartsymbol client.</remarks>
        public bool CurrentTagVisible
        {
            get
            {
                if (SelectedItem == null)
                {
                    //no selected tag.
                    return false;
                }                
                return SelectedItem.Visible;
            }

            // With no selected item the assignment is ignored. Otherwise the new visibility is
            // pushed to the chart series first, then to the list, the annotations and the
            // time-axis title, so all of them agree.
            set
            {
                if (SelectedItem != null)
                {
                    SelectedItem.Visible = value;
                    SetTrendItemVisible(SelectedItem);
                    trendItemsList.UpdateItems();

                    RefreshAnnotations();
                    SetTimeAxisTitle();
                }
            }
        }

        /// <summary>
        /// Delete the currently selected tag
        /// </summary>
        /// <returns>Success</returns>
        public bool DeleteCurrentTag()
        {
            // Always reports success, whether or not anything was selected to remove.
            RemoveSelected();
            return true;
        }

        /// <summary>
        /// The index of the selected tag in the items collection
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                // The selection lives only in trendItemsList, so reading and writing here go
                // straight through to the list.
                return trendItemsList.SelectedIndex;
            }
            set
            {
                trendItemsList.SelectedIndex = value;
            }
        }

        /// <summary>
        /// Returns start and end times for the trend (in the trend's time zone)
        /// </summary>
        /// <param name="start">The start time</param>
        /// <param name="endTime">The end time</param>
        /// <returns>The type of duration</returns>
        public aaTimeRangeEnumeration GetTrendTimeSpan(out DateTime start, out DateTime endTime)
        {
            // EndTime is held in UTC and converted into the options' time zone. The start is then
            // derived from that local end, so both outputs share one zone. For example, an end of
            // 12:00 local with a one-hour TimeSpan gives a start of 11:00.
            endTime = Options.TimeZone.FromUtc(EndTime);
            start = endTime - TimeSpan;

            return Duration;
        }

        /// <summary>
        /// Sets start and end times for the trend (in UTC time)
        /// </summary>
        /// <param name="start">The start time</param>
        /// <param name="endTime">The end time</param>
        /// <param name="duration">The type of duration</param>
        /// <returns>Success</returns>
        public bool SetTrendTimeSpan(DateTime start, DateTime endTime, aaTimeRangeEnumeration duration)
        {
            // The picker validates and applies the range, and its result is returned unchanged.
            return TimeRangePicker.SetStartAndEndTimes(start, endTime, duration);
        }

        /// <summary>
        /// Returns whether we are in simulation time or not.  When in
        /// simulation time, this property returns true
        /// </summary>
        public bool IsSimulationTime { get { return m_bSimulationTime; } }

        /// <summary>
        /// Returns the server time when in simulation mode, the trending
        /// application will have the two copies of InSQLConfiguration API
        /// running at the same time - one pointing to the current server, and
        /// the other operating in simulation mode.  The simulation mode would set the
        /// server time internally in this interface.  The query for current server time
        /// would return a member of this interface
        /// </summary>
        public DateTime SimulatedServerTime
        {
            // Returns only the stored simulated time; there is no fallback to the real server
            // clock.
            get { return m_simServerTime; }
        }

        /// <summary>
        /// SetOriginalScale on the selected trenditems
        /// </summary>
        /// <returns>Success</returns> 
        public bool SetOriginalScale()
        {
            return SetOriginalScale(SelectedItems);
        }

        /// <summary>
        /// SetOriginalScale on all trenditems
        /// </summary>
        /// <returns>Success</returns> 
        public bool SetOriginalScaleAll()
        {
            return SetOriginalScale(Items);
        }

        /// <summary>
        /// Restores each item's original range. When an item uses automatic precision, its decimal
        /// places are recomputed from the restored bounds. Only then is ScaleItem called, so the
        /// rescale sees the final range. The return value is true exactly when the array is
        /// non-empty. RefreshData runs even when nothing was changed.
        /// </summary>
        private bool SetOriginalScale(ITrendItemImpl[] trendItems)
        {
            avoidTrendItemUiUpdate = true;
            bool bUpdated = false;
                    
            foreach (aaTrendItem trendItem in trendItems)
            {
                trendItem.SetOriginalRange();
                if (trendItem.AutoPrecision)
                {
                    trendItem.DecimalPlaces = (int)GetAutoPrecisionValue(trendItem.BottomY, trendItem.TopY);
                }
                ScaleItem(trendItem);
                bUpdated = true;
            }

            avoidTrendItemUiUpdate = false;
            if (bUpdated)
            {
                RefreshChartForValueAxis();
            }
            RefreshData();

            return bUpdated;
        }
        /// <summary>
        /// Rescales the item's own plotted values. In XY scatter mode it also rescales each
        /// sort-independent item whose XAxisTrendItem is this item, so items plotted against it
        /// follow its new range.
        /// </summary>
        internal void ScaleItem(ITrendItemImpl item)
        {
            aaTrendItem trendItem = item as aaTrendItem;
            trendItem.ScaleValues();

            if (IsXYScatterPlotChartType)
            {
                foreach (aaTrendItem indeItem in SortIndependentItems)
                {
                    if (trendItem == indeItem.XAxisTrendItem)
                    {
                        indeItem.ScaleValues();
                    }
                }
            }            
        }

        /// <summary>
        /// ScaleUpTag
        /// </summary>
        /// <returns>Success</returns>
        public bool ScaleUpTag()
        {
            // A scaleFactor below 1.0 selects the zoom-in branch, which pulls both bounds in by
            // range/8. For example, 0..100 gives an offset of 12.5 and becomes 12.5..87.5.
            return ScaleAndMoveTagsUpDown(SelectedItems, 0.5, 8.0);
        }

        /// <summary>
        /// ScaleUpAllTags
        /// </summary>
        /// <returns>Success</returns>
        public bool ScaleUpAllTags()
        {
            return ScaleAndMoveTagsUpDown(Items, 0.5, 8.0);
        }

        /// <summary>
        /// ScaleDownTag
        /// </summary>
        /// <returns>Success</returns>
        public bool ScaleDownTag()
        {
            // A scaleFactor of 2.0 selects the zoom-out branch, which pushes both bounds out by
            // range/6. For example, 0..120 gives an offset of 20 and becomes -20..140.
            return ScaleAndMoveTagsUpDown(SelectedItems, 2.0, 6);
        }

        /// <summary>
        /// ScaleDownAllTags
        /// </summary>
        /// <returns>Success</returns>
        public bool ScaleDownAllTags()
        {
            return ScaleAndMoveTagsUpDown(Items, 2.0, 6);
        }

        /// <summary>
        /// ScaleMoveUpTag
        /// </summary>
        /// <returns>Success</returns>
        public bool ScaleMoveUpTag()
        {
            // A scaleFactor of 1.0 selects the shift branch. Here both bounds move by -5% of the
            // range, so 0..100 becomes -5..95 and the trace sits higher in the plot.
            return ScaleAndMoveTagsUpDown(SelectedItems, 1.0, -0.05);
        }

        /// <summary>
        /// ScaleMoveUpAllTags
        /// </summary>
        /// <returns>Success</returns>
        public bool ScaleMoveUpAllTags()
        {
            return ScaleAndMoveTagsUpDown(Items, 1.0, -0.05);
        }

        /// <summary>
        /// ScaleMoveDownTag
        /// </summary>
        /// <returns>Success</returns>
        public bool ScaleMoveDownTag()
        {
            // Shifts both bounds by m_scaleMoveByPercentage times the current range, using the
            // same shift branch as ScaleMoveUpTag.
            return ScaleAndMoveTagsUpDown(SelectedItems, 1.0, m_scaleMoveByPercentage);
        }

        /// <summary>
        /// ScaleMoveDownAllTags
        /// </summary>
        /// <returns>Success</returns>
        public bool ScaleMoveDownAllTags()
        {
            return ScaleAndMoveTagsUpDown(Items, 1.0, m_scaleMoveByPercentage);
        }

        /// <summary>
        /// ScaleAllTagsDlg
        /// </summary>
        /// <returns>Success</returns>
        public bool ScaleAllTagsDlg()
        {
            // Needs at least one item and at least one selected item. The dialog is seeded with
            // the first selected item's bounds, and on OK those bounds are applied to every item.
            // The method returns false when there are no items, nothing is selected, or the dialog
            // is cancelled.
            if (Items.Length != 0)
            {
                using (aaTrendItemScaleDialog dialog = new aaTrendItemScaleDialog())
                {
                    if (SelectedItems.Length != 0)
                    {
                        ITrendItemImpl selectedTrendItem = SelectedItems[0];
                        dialog.TopValue = selectedTrendItem.TopY;
                        dialog.BottomValue = selectedTrendItem.BottomY;

                        if (DialogResult.OK == dialog.ShowDialog(this))
                        {
                            return ScaleTags(Items, dialog.BottomValue, dialog.TopValue);
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Batch wrapper shared by the scale-up, scale-down and move commands. It returns true
        /// exactly when the array is non-empty, and it always calls RefreshData at the end.
        /// </summary>
        private bool ScaleAndMoveTagsUpDown(ITrendItemImpl[] trendItems, double scaleFactor, double offsetFactor)
        {
            avoidTrendItemUiUpdate = true;
            bool bUpdated = false;
            foreach (aaTrendItem trendItem in trendItems)
            {
                ScaleAndMoveTagUpDown(trendItem, scaleFactor, offsetFactor);
                bUpdated = true;
            }

            avoidTrendItemUiUpdate = false;
            if (bUpdated)
            {
                RefreshChartForValueAxis();
            }

            RefreshData();
            return bUpdated;
        }

        /// <summary>
        /// scaleFactor selects a mode rather than acting as a plain multiplier: 1.0 shifts, 2.0
        /// widens, and anything below 1.0 narrows. Any other value, such as 1.5, leaves the bounds
        /// as they are but still rescales the item. The method always returns true.
        /// </summary>
        private bool ScaleAndMoveTagUpDown(ITrendItemImpl trendItem, double scaleFactor, double offsetFactor)
        {
            double offset;
            if (scaleFactor == 1.0)
            {
                // The offset is taken from the range before either bound changes, so both bounds
                // move by the same amount.
                offset = offsetFactor * (trendItem.TopY - trendItem.BottomY);

                trendItem.TopY *= scaleFactor;
                trendItem.BottomY *= scaleFactor;

                trendItem.TopY += offset;
                trendItem.BottomY += offset;
            }
            else if (scaleFactor == 2.0)
            {
                // In this branch offsetFactor acts as a divisor of the range, not as a percentage.
                offset = ((trendItem.TopY - trendItem.BottomY) / offsetFactor);
                trendItem.TopY += offset;
                trendItem.BottomY -= offset;
            }
            else if (scaleFactor < 1.0)
            {
                offset = ((trendItem.TopY - trendItem.BottomY) / offsetFactor);
                trendItem.TopY -= offset;
                trendItem.BottomY += offset;
            }
            ScaleItem(trendItem);
            return true;
        }

        /// <summary>
        /// newBottom and newTop are fractions of the current height, measured up from the current
        /// bottom. The height is captured first, and TopY is computed while BottomY still holds its
        /// old value. For example, 0..100 with fractions 0.25 and 0.75 becomes 25..75. Unlike the
        /// other batch methods, this one does not call RefreshData.
        /// </summary>
        private void ScaleTrendItems(ICollection trendItems, double newBottom, double newTop)
        {
            bool bUpdated = false;
            avoidTrendItemUiUpdate = true;
            foreach (aaTrendItem trendItem in trendItems)
            {
                double height = trendItem.TopY - trendItem.BottomY;
                trendItem.TopY = newTop * height + trendItem.BottomY;
                trendItem.BottomY = trendItem.BottomY + newBottom * height;
                ScaleItem(trendItem);
                bUpdated = true;
            }
            avoidTrendItemUiUpdate = false;
            if (bUpdated)
            {
                RefreshChartForValueAxis();
            }
        }

        /// <summary>
        /// ScaleTags
        /// </summary>
        /// <param name="minValue">The new bottom of the scale</param>
        /// <param name="maxValue">The new top of the scale</param>
        /// <param name="trendItems">The trend items to scale</param>
        /// <returns>Success</returns>
        public bool ScaleTags(ITrendItemImpl[] trendItems, double minValue, double maxValue)
        {
            // A null array is rejected, but an empty array simply returns false.
            if (trendItems == null)
            {
                throw new ArgumentNullException("trendItems");
            }

            bool bUpdated = false;
            avoidTrendItemUiUpdate = true;
            foreach (aaTrendItem trendItem in trendItems)
            {
                // Bounds are assigned exactly as given; nothing checks that minValue is below
                // maxValue.
                trendItem.TopY = maxValue;
                trendItem.BottomY = minValue;
                ScaleItem(trendItem);
                bUpdated = true;
            }

            avoidTrendItemUiUpdate = false;
            if (bUpdated)
            {
                RefreshChartForValueAxis();
            }

            return bUpdated;
        }


        /// <summary>
        /// StackTraces
        /// </summary>
        public bool StackTraces
        {
            get { return m_bStackTraces; }
            set
            {
                m_bStackTraces = value;

                if ((!m_bStackTraces)
                    && !SingleTagMode && HighlightCurrentTag && Items.Length > 1)
                {
                    // We want to turn off StackTraces but we're in HighlightTag mode so
                    // we may need to force highlight on.  The only reason we may not need
                    // to force the highlight turning on is if there is ONLY one item
                    PlotTrendItemOnTop(SelectedItem);
                }
                else
                {
                    foreach (aaTrendItem trendItem in Items)
                    {
                        if (trendItem.Visible || trendItem.EventAndAlarmSeries.Count > 0) //Performance improvement
                        {
                            trendItem.Trend.RefreshData();
                        }
                    }
                }


                // Runs after either branch, so the band layout always follows the new StackTraces
                // value.
                EnableDisableStackTraces();
            }
        }

        /// <summary>
        /// Counts the visible items and, outside RT trend mode, the state-summary and event tags.
        /// With no visible items nothing is changed. When stacking, the axis span is split into
        /// equal bands from top to bottom. Each band is trimmed by a buffer worth 4 pixels. For
        /// example, an axis of 0..100 with 2 visible items and a 400-pixel plot gives bands 50,
        /// buffer 1 and a start of 100.5, so the first item gets 50.5..99.5 and the second
        /// 0.5..49.5. Without stacking, every item spans the full axis.
        /// </summary>
        internal void EnableDisableStackTraces()
        {
            int visibleItemCount = 0;
            int alarmTagCount = 0;

            foreach (aaTrendItem trendItem in Items)
            {
                if (trendItem.Visible)
                {
                    visibleItemCount++;
                }

                if (!m_RTTrendControlMode)
                {
                    // In RT trend mode tag types are not examined, so alarmTagCount stays 0.
                    if (trendItem.Tag.TypeAsTagType == aaTagType.aaStateSummary || trendItem.Tag.TypeAsTagType == aaTagType.aaEvent)
                    {
                        alarmTagCount++;
                    }
                }
            }

            if (visibleItemCount > 0)
            {
                double fullScale = GetValueAxis().Maximum - GetValueAxis().Minimum;
                double heightPerScale = fullScale / visibleItemCount;
                double buffer = 4 * fullScale / PlotAreaHeight;
                // Alarm and event tags share the item's range in equal steps. With 3 such tags the
                // step is 0.25, and they are pinned at 0.75, 0.5 and 0.25 of the range, in Items
                // order.
                double shrinkPortion = 1.0 / (alarmTagCount + 1);
                double position = 1.0;                

                bool bUpdated = false;
                // Go from top to bottom
                double fromMax = GetValueAxis().Maximum + buffer / 2;

                foreach (aaTrendItem trendItem in Items)
                {
                    if (StackTraces)
                    {
                        if (trendItem.Visible)
                        {
                            // A zero-height plot leaves the method at the first visible item,
                            // before the chart refresh and recolouring; items handled before that
                            // point have already been rescaled.
                            if (PlotAreaHeight == 0)
            {
                return;//To avoid divide by zero
                            }
                            trendItem.SetNormalizedMinMaxValues(fromMax - heightPerScale, fromMax - buffer);
                            // Only visible items use up a band; hidden items keep their previous
                            // normalization but are still rescaled.
                            fromMax = fromMax - heightPerScale;
                        }
                    }
                    else
                    {
                        trendItem.SetNormalizedMinMaxValues(GetValueAxis().Minimum, GetValueAxis().Maximum);
                        if (!m_RTTrendControlMode)
                        {
                            if (trendItem.Tag.TypeAsTagType == aaTagType.aaStateSummary || trendItem.Tag.TypeAsTagType == aaTagType.aaEvent)
                            {
                                position -= shrinkPortion;
                                // FixedPosition is measured within each item's own Bottom..Top
                                // range, and hidden alarm tags take a step as well.
                                trendItem.FixedPosition = trendItem.BottomY + position * (trendItem.TopY - trendItem.BottomY);
                            }
                        }
                    }
                    ScaleItem(trendItem);
                    bUpdated = true;
                }

                if (bUpdated)
                {
                    RefreshChartForValueAxis();
                    UpdateTraceColoring();
                }                
            }
        }

        /// <summary>
        /// Scale the selected tag.
        /// </summary>
        /// <param name="item">ITrendItem to scale; the selected tag by default.</param>
        /// <returns>true if the tag was scaled, false if the tag could not be scaled or the selected tag is invalid.</returns>
        public bool ScaleAutoTag([Optional]aaTrendItem item)
        {
            // An explicit item is wrapped in a one-element array so that the same batch path is
            // used as for the selection.
            if (item != null)
            {
                ITrendItemImpl[] singleton = { item };
                return ScaleAutoTags(singleton);
            }
            return ScaleAutoTags(SelectedItems);
        }

        /// <summary>
        /// ScaleAutoAllTags
        /// </summary>
        /// <returns>Success</returns>
        public bool ScaleAutoAllTags()
        {
            return ScaleAutoTags(Items);
        }
        /// <summary>
        /// Items whose type is not analog get their original range back. Analog items with no valid
        /// points are left unchanged and do not count as updated. For the rest, delta is |max -
        /// min|, or 1 when they are equal. The quantum is 10 raised to round(log10(delta) -
        /// m_autoScaleAddendum). Each bound is widened by delta times m_autoScaleMultiplier and
        /// then rounded to a multiple of the quantum.
        /// </summary>
        private bool ScaleAutoTags(ITrendItemImpl[] trendItems)
        {
            bool bUpdated = false;
            
            // In RT trend mode the type is never read from the tag, so every item goes through the
            // analog path.
            aaTagType type = aaTagType.aaAnalogRaw;
            avoidTrendItemUiUpdate = true;
            double oldTopY = 0.0;
            double oldBottomY = 0.0;
            foreach (aaTrendItem trendItem in trendItems)
            {
                oldTopY = trendItem.TopY;
                oldBottomY = trendItem.BottomY;

                if (!RTTrendControlMode)
                {
                    type = trendItem.Tag.TypeAsTagType;
                }

                if (!(type == aaTagType.Analog || type == aaTagType.aaAnalogRaw || type == aaTagType.aaAnalogSummary))
                {
                    // set the original scale
                    trendItem.SetOriginalRange();
                    ScaleItem(trendItem);
                    bUpdated = true;
                    continue;
                }

                ArrayList validData = trendItem.GetValidPoints();
                if (validData.Count > 0)
                {
                    double min = aaTrendPoint.GetMinimumValue(validData);
                    double max = aaTrendPoint.GetMaximumValue(validData);
                    
                    if (trendItem.AutoPrecision)
                    {
                        trendItem.DecimalPlaces = (int)GetAutoPrecisionValue(min, max);
                    }

                    double delta = Math.Abs(max - min);

                    //take care of case max==min
                    if (delta == 0)
                    {
                        delta = 1.0;
                    }

                    double mag = Math.Log10(delta);
                    // With m_autoScaleAddendum of 1 and m_autoScaleMultiplier of 0.1, min 3 and
                    // max 47 give delta 44. log10(44) ≈ 1.64, minus 1 rounds to 1, so the quantum
                    // is 10. The top work value is 51.4, which rounds up to 60. The bottom work
                    // value is -1.4; Floor(-1.4 / -10) is 0, so the bottom becomes 0.
                    double quantum = 1.0 * Math.Pow(10, Math.Round(mag - m_autoScaleAddendum, 0));

                    double work = max + delta * m_autoScaleMultiplier;
                    // modulo carries the sign of work, so work / modulo is never negative. The
                    // sign of max or min then chooses whether Floor or Ceiling is used.
                    double modulo = Math.Sign(work) * quantum;
                    if (Math.Sign(max) == -1)
                    {
                        trendItem.TopY = Math.Floor(work / modulo) * modulo;
                    }
                    else
                    {
                        trendItem.TopY = Math.Ceiling(work / modulo) * modulo;
                    }

                    work = min - delta * m_autoScaleMultiplier;
                    modulo = Math.Sign(work) * quantum;
                    if (Math.Sign(min) == -1)
                    {
                        trendItem.BottomY = Math.Ceiling(work / modulo) * modulo;
                    }
                    else
                    {
                        trendItem.BottomY = Math.Floor(work / modulo) * modulo;
                    }

                    // The flag is cleared only when a bound actually moved, so an auto-scale that
                    // changes nothing leaves it as it was.
                    if (trendItem.TopY != oldTopY || trendItem.BottomY != oldBottomY)
                    {
                        trendItem.Tag.IsAutoScaleCallNeeded = false;
                    }

                    ScaleItem(trendItem);
                    bUpdated = true;
                }
            }

            // Unlike the other batch methods, this one calls RefreshData while
            // avoidTrendItemUiUpdate is still set.
            RefreshData();
            avoidTrendItemUiUpdate = false;
            if (bUpdated)
            {
                RefreshChartForValueAxis();
            }

            return bUpdated;
        }

        /// <summary>
        /// Shared tail of every scaling batch. It rebuilds the value-axis grid and labels, and in
        /// XY scatter mode the time-axis labels as well. It updates the list and rescales the
        /// annotations. Setting Dirty here records one undo entry for the whole batch.
        /// </summary>
        private void RefreshChartForValueAxis()
        {
            SetValueAxisGridAndLabels();
            if (IsXYScatterPlotChartType)
            {
                SetTimeAxisLabels();
            }
            trendItemsList.UpdateItems();
            AnnotationsList.Rescale();

            Dirty = true;
        }

        /// <summary>
        /// Display raw data in a narrow format
        /// </summary>
        /// <param name="topMost">Should the dialogs be topMost</param>  
        public void ShowDataInNarrowFormat(bool topMost = false)
        {
            // The form is modal, owned by this control and disposed when it closes. topMost keeps
            // it above other windows.
            using (aaTrendDataForm dataForm = new aaTrendDataForm())
            {
                dataForm.Trend = this;
                dataForm.TimeZone = Options.TimeZone;
                dataForm.NarrowData();
                dataForm.Text = s_localizer.GetString("aaTrend_narrowData");
                dataForm.TopMost = topMost;
                dataForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Display the data in wide format
        /// </summary>
        /// <param name="topMost">Should the dialogs be topMost</param>    
        public void ShowDataInWideFormat(bool topMost = false)
        {
            using (aaTrendDataForm dataForm = new aaTrendDataForm())
            {
                dataForm.Trend = this;
                dataForm.TimeZone = Options.TimeZone;
                dataForm.WideData();
                dataForm.Text = s_localizer.GetString("aaTrend_wideData");
                dataForm.TopMost = topMost;
                dataForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Add an annotation to the chart
        /// </summary>
        /// <param name="dateTime">The time to anchor the annotation</param>
        /// <param name="tagName">The name of the tag to associate the annotation</param>
        public void AddAnnotation(DateTime dateTime, string tagName)
        {
            // The annotation form is modal and owned by this control; the tag name and time are
            // only its defaults.
            using (aaTrendAnnotationForm e = new aaTrendAnnotationForm())
            {
                e.Trend = this;
                if (HierarchicalNameSelected)
                {
                    e.TagName = tagName; // Default to Hierarchical.
                }
                else
                {
                    e.TagName = tagName;
                }
                
                e.Time = dateTime;

                e.ShowDialog(this);
            }
        }

        /// <summary>
        /// AddAnnotationWithSelectedItemAsDefault
        /// </summary>
        public void AddAnnotationWithSelectedItemAsDefault()
        {
            // Without a selection, this falls back to the first of Items, but only when the
            // sort-independent list is not empty. If there is still no item, no dialog is shown.
            ITrendItemImpl trendItem = SelectedItem;

            if (trendItem == null)
            {
                if (SortIndependentItems.Length != 0)
                {
                    trendItem = Items[0];
                }
            }

            if (trendItem != null)
            {
                // Anchors the annotation at the latest UTC time shifted by the item's own time
                // offset.
                AddAnnotation(LatestUTCNow() + trendItem.TimeOffset, trendItem.Name);
            }
        }

        /// <summary>
        /// Shows the annotations
        /// </summary>
        public void ShowAnnotations()
        {
            using (aaTrendDataForm dataForm = new aaTrendDataForm())
            {
                dataForm.Trend = this;
                dataForm.TimeZone = Options.TimeZone;
                dataForm.Annotations();
                dataForm.Text = s_localizer.GetString("aaTrend_annotationsList");
                dataForm.ShowDialog(this);
                // Refreshed after the dialog closes so that the chart shows any changes made in
                // the list.
                RefreshAnnotations();
            }
        }

        /// <summary>
        /// Shows the statistics
        /// </summary>
        public void ShowStatistics()
        {
            using (aaTrendDataForm dataForm = new aaTrendDataForm())
            {
                dataForm.Trend = this;
                dataForm.TimeZone = Options.TimeZone;
                dataForm.Statistics();
                dataForm.Text = s_localizer.GetString("aaTrend_statistics");
                dataForm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Display the printing dialog to print the current trend
        /// </summary>
        public void ShowPrintDialog()
        {
            // Printing starts only when the print setup dialog returns OK.
            if (DialogResult.OK == aaSandBox.Print(PrintDocument))
            {
                Print();
            }
        }

        /// <summary>
        /// Print the current chart
        /// </summary>
        public void Print()
        {
            // UpdateTrendItems starts a data update. The worker waits for that cycle to finish,
            // and the modal progress form blocks this call until the worker's completion handler
            // closes it. Only then is the document printed, so the printout uses fresh data. Any
            // exception is reported to the user instead of being thrown.
            try
            {
                UpdateTrendItems();
                workerUpdateTrendThread = new BackgroundWorker();
                workerUpdateTrendThread.DoWork +=
                    new DoWorkEventHandler(workerUpdateTrendThread_DoWork);
                workerUpdateTrendThread.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler(workerUpdateTrendThread_RunWorkerCompleted);
                workerUpdateTrendThread.RunWorkerAsync();
                printingProgressForm = new PrintingProgressForm();
                printingProgressForm.ShowDialog();
                PrintDocument.Print();
            }
            catch (Exception e)
            {
                ShowErrorMessage(e.Message);
            }	
        }

        /// <summary>
        /// Print a batch of trend files
        /// </summary>
        /// <param name="batchFiles">The batch of files to print where each file represents a trend</param>
        /// <param name="duration">Specifies the duration of the trend to print in conjunction with the current time</param>
        public void PrintTrendBatch(String[] batchFiles, aaTimeRangeEnumeration duration)
        {
            // Each file gets a new servers object, is loaded, and has its range set to end now
            // with the given duration. The method then waits for the update, as Print does, before
            // calling Print, which runs its own update-and-wait cycle. The servers field is
            // assigned directly, so the Servers setter's event wiring and axis updates do not run.
            // A failure is logged and the loop moves on to the next file.
            if (batchFiles == null)
            {
                throw new ArgumentNullException("batchFiles");
            }

            foreach (String filename in batchFiles)
            {
                try
                {
                    m_servers = aaServersFactory.Create();
                    ReadFromFile(filename);
                    m_filename = filename;
                    TimeRangePicker.SetStartAndEndTimes(LatestUTCNow(), LatestUTCNow(), duration); // Start and end don't matter
                    UpdateTrendItems();
                    RefreshAnnotations();
                    workerUpdateTrendThread = new BackgroundWorker();
                    workerUpdateTrendThread.DoWork +=
                        new DoWorkEventHandler(workerUpdateTrendThread_DoWork);
                    workerUpdateTrendThread.RunWorkerCompleted +=
                        new RunWorkerCompletedEventHandler(workerUpdateTrendThread_RunWorkerCompleted);
                    workerUpdateTrendThread.RunWorkerAsync();
                    printingProgressForm = new PrintingProgressForm();
                    String file = Path.GetFileName(filename);
                    if (!String.IsNullOrEmpty(file))
                    {
                        // The file name is appended to the progress title only when the path
                        // contains one.
                        printingProgressForm.Text = printingProgressForm.Text + " " + file;
                    }
                    printingProgressForm.ShowDialog();
                    Print();
                }
                catch (Exception e)
                {
                    Logger.LogError("Unable to print: " + filename + ", "+ e.ToString());
                }
            }
        }

        private void workerUpdateTrendThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Closing the progress form ends its ShowDialog call, which lets the waiting print
            // code continue.
            if (printingProgressForm != null && printingProgressForm.Visible)
            {
                printingProgressForm.Close();
            }
        }

        /// <summary>
        /// Runs on the worker thread. It polls every 300 ms until no update cycle is running and
        /// the watchdog timer has stopped. Joining the current thread with a timeout simply waits
        /// for that timeout.
        /// </summary>
        private void workerUpdateTrendThread_DoWork(object sender, DoWorkEventArgs e)
        {
            while (InUpdateCycle || m_UpdateTrendWatchDogTimer.Enabled)
            {
                Thread.CurrentThread.Join(300);
            }
        }

        /// <summary>
        /// Trigger an annotation on the chart
        /// </summary>
        public void AnnotateChart()
        {
            // Restarting the timer collapses repeated calls within one interval into a single
            // annotation.
            m_annotationTimer.Stop();
            m_annotationTimer.Start();
        }

        private void m_annotationTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first, so each AnnotateChart call produces at most one
            // annotation.
            m_annotationTimer.Stop();
            aaUtilities.AnnotateWindow(this.Handle);
        }

        /// <summary>
        /// Returns a string containing all supported file extensions
        /// </summary>
        /// <returns>The file filter</returns>
        public static string GetFileFilter()
        {
            return s_localizer.GetString("aaTrend_FilesFilter");
        }


        internal static ChartDashStyle PenStyleToChartPenStyle(DashStyle ds)
        {
            // Converts through a static lookup table; ChartPenStyleToPenStyle uses a second table
            // for the reverse direction.
            return (ChartDashStyle)(s_PenStyleToChartPenStyle[ds]);
        }

        internal static DashStyle ChartPenStyleToPenStyle(ChartDashStyle cds)
        {
            return (DashStyle)s_ChartPenStyleToPenStyle[cds];
        }

        /// <summary>
        /// A null name throws; an empty or whitespace-only name returns false and changes nothing.
        /// </summary>
        public bool TagDisplayChange(string tagName)
        {
            if (tagName == null)
            {
                throw new System.ArgumentNullException("tagName");
            }
            if (string.IsNullOrEmpty(tagName.Trim()))
            {
                return false;
            }
            TrendItemsList.HierarchicalNameDisplay(tagName);
            return true;
        }

        /// <summary>
        /// Reapplies the localized resources to the context-menu items and child controls. With a
        /// null culture, ComponentResourceManager uses the current UI culture.
        /// </summary>
        private void applyResources(System.Globalization.CultureInfo cul = null)
        {
            resources.ApplyResources(this.cmiPaste, "cmiPaste", cul);
            resources.ApplyResources(this.cmiDelete, "cmiDelete", cul);
            resources.ApplyResources(this.menuItem3, "menuItem3", cul);
            resources.ApplyResources(this.cmiAddAnnotation, "cmiAddAnnotation", cul);
            resources.ApplyResources(this.menuItem11, "menuItem11", cul);
            resources.ApplyResources(this.cmiTagList, "cmiTagList", cul);
            resources.ApplyResources(this.cmi3D, "cmi3D", cul);
            resources.ApplyResources(this.cmiAnnotateChart, "cmiAnnotateChart", cul);            
            resources.ApplyResources(this.menuItem1, "menuItem1", cul);
            resources.ApplyResources(this.cmiAbsoluteTime, "cmiAbsoluteTime", cul);
            resources.ApplyResources(this.cmiRelativeTime, "cmiRelativeTime", cul);
            resources.ApplyResources(this.menuItem2, "menuItem2", cul);
            resources.ApplyResources(this.cmiStatistics, "cmiStatistics", cul);
            resources.ApplyResources(this.cmiDataLog, "cmiDataLog", cul);
            resources.ApplyResources(this.cmiNarrow, "cmiNarrow", cul);
            resources.ApplyResources(this.cmiWide, "cmiWide", cul);
            resources.ApplyResources(this.menuItem9, "menuItem9", cul);
            resources.ApplyResources(this.cmiProperties, "cmiProperties", cul);
            resources.ApplyResources(this.cmiOptions, "cmiOptions", cul);
            resources.ApplyResources(this.cmiLicenseStatus, "cmiLicenseStatus", cul);
            resources.ApplyResources(this.menuItem10, "menuItem10", cul);
            resources.ApplyResources(this.cmiRefresh, "cmiRefresh", cul);
            resources.ApplyResources(this.trendItemsList, "trendItemsList", cul);
            resources.ApplyResources(this.chartImplementation, "chartImplementation", cul);
            resources.ApplyResources(this.splitterList, "splitterList", cul);

        }

        public bool HierarchicalNameSelected
        {
            get { return m_bHierarchicalNameSelected; }
            set { m_bHierarchicalNameSelected = value; }
        }

        /// <summary>
        /// AllowGridEditing
        /// </summary>
        public bool AllowGridEditing
        {
            // Stored inverted in the list, so true here means editing is not disabled there.
            get { return ! trendItemsList.DisableEditing; }
            set { trendItemsList.DisableEditing = !value; }
        }

        private ITrendItemImpl PreviousSelectedItem
        {
            get { return trendItemsList.PreviousSelectedItem; }
        }
        /// <summary>
        /// The selected item
        /// </summary>
        public ITrendItemImpl SelectedItem
        {
            get { return trendItemsList.SelectedItem; }
            set { trendItemsList.SelectedItem = value; }
        }

        /// <summary>
        /// SelectedItems
        /// </summary>
        public ITrendItemImpl[] SelectedItems
        {
            get
            {
                ITrendItemImpl[] items = trendItemsList.SelectedItems;
                return items;
            }
        }
        /// <summary>
        /// The items
        /// </summary>
        public ITrendItemImpl[] Items
        {
            get
            {
                ITrendItemImpl[] items = trendItemsList.Items;

                return items;
            }
        }

        /// <summary>
        /// The items that are suitable for annotation
        /// </summary>
        public ITrendItemImpl[] ItemsForAnnotation
        {
            get
            {
                // Keeps only items that have a tag with a server that does not use HTTP.
                List<aaTrendItem> tagList = new List<aaTrendItem>();
                foreach (aaTrendItem item in Items)
                {
                    if (item.Tag != null && item.Tag.Server != null && item.Tag.Server.UseHttp == false)
                    {
                        tagList.Add(item);
                    }
                }

                return tagList.ToArray();

            }
        }

        /// <summary>
        /// Outside XY scatter mode, all sort-independent items are returned. In XY mode, an item is
        /// kept if it has an X-axis item or is one, and the original order is preserved. For
        /// example, with A, B and C where B's X axis is index 0, A and B are kept and C is dropped.
        /// </summary>
        private ITrendItemImpl[] ItemsForDataRetrieval
        {
            get
            {
                ITrendItemImpl[] items = SortIndependentItems;
                if (IsXYScatterPlotChartType)
                {
                    bool[] hasSortIndependTagId = new bool[items.Length];
                    for (int index = 0; index < items.Length; index++)
                    {
                        aaTrendItem trendItem = items[index] as aaTrendItem;
                        if (trendItem.HasXAxisTrendItem)
                        {
                            hasSortIndependTagId[index] = true;
                            hasSortIndependTagId[trendItem.XAxisTrendItemIndex] = true;
                        }
                    }
                    ArrayList al = new ArrayList();
                    for (int index = 0; index < items.Length; ++index)
                    {
                        if (hasSortIndependTagId[index])
                        {
                            al.Add(items[index]);
                        }
                    }
                    ITrendItemImpl[] sortedItems = (aaTrendItem[])al.ToArray(typeof(aaTrendItem));
                    return sortedItems;
                }
                else
                {
                    return items;
                }
            }
        }

        /// <summary>
        /// With true, returns the items that another item uses as its X axis; with false, returns
        /// the rest. With A, B and C where B's X axis is index 0, true gives [A] and false gives
        /// [B, C].
        /// </summary>
        private ITrendItemImpl[] GetXAxisItems(bool bUsedAsXAxisItem)
        {
            ITrendItemImpl[] items = SortIndependentItems;
            bool[] hasOtherTagAsXAxisTrendItem = new bool[items.Length];
            for (int index = 0; index < items.Length; index++)
            {
                aaTrendItem trendItem = items[index] as aaTrendItem;
                if (trendItem.HasXAxisTrendItem)
                {
                    // XAxisTrendItemIndex is used as an index into the same SortIndependentItems
                    // order.
                    hasOtherTagAsXAxisTrendItem[trendItem.XAxisTrendItemIndex] = true;
                }
            }
            ArrayList al = new ArrayList();
            for (int index = 0; index < items.Length; ++index)
            {
                if (bUsedAsXAxisItem == hasOtherTagAsXAxisTrendItem[index])
                {
                    al.Add(items[index]);
                }
            }
            ITrendItemImpl[] sortedItems = (aaTrendItem[])al.ToArray(typeof(aaTrendItem));
            return sortedItems;
        } 

        /// <summary>
        /// Clears points and data only for items that are neither an X axis for another item nor
        /// have one themselves. In the A, B, C example, only C is cleared.
        /// </summary>
        internal void RemoveUnneededData()
        {
            ITrendItemImpl[] xAxisItems = GetXAxisItems(false);            
            foreach (aaTrendItem xAxisItem in xAxisItems)
            {
                if (!xAxisItem.HasXAxisTrendItem)
                {
                    xAxisItem.ResetPoints();
                    xAxisItem.ResetData();
                }
            }            
        }

        /// <summary>
        /// SortIndependentItems
        /// </summary>
        public ITrendItemImpl[] SortIndependentItems
        {
            get
            {
                ITrendItemImpl[] sortedItems = trendItemsList.SortIndependentItems;
                return sortedItems;
            }
        }

        /// <summary>
        /// Displays the tag list
        /// </summary>
        public bool ItemsListVisible
        {
            get { return trendItemsList.Visible; }
            set
            {
                // Acts only on a change. The splitter is shown or hidden along with the list.
                if (trendItemsList.Visible != value)
                {
                    splitterList.Visible = value;
                    trendItemsList.Visible = value;
                    Dirty = true;
                    DisplayMode = m_DisplayMode; //this is to make screen size adjustments for the TagListPosition.           
                }
            }
        }
        /// <summary>
        /// Places the list vertically on right
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ItemsListVertical
        {
            get { return m_bItemsListVertical; }
            set
            {
                // Only a change triggers re-docking. The width is set only when the list moves to
                // the right; the bottom layout keeps whatever size the list already has.
                if ((value != m_bItemsListVertical) )
                {
                    m_bItemsListVertical = value;
                    if (value)
                    {

                        splitterList.Dock = DockStyle.Right;
                        trendItemsList.Dock = DockStyle.Right;
                        // 15 percent of the control width, never below 2 pixels: an 800-pixel
                        // control gives 120 pixels.
                        trendItemsList.Width = Math.Max(2, ((15 * this.Width) / 100));
                    }
                    else
                    {
                        splitterList.Dock = DockStyle.Bottom;
                        trendItemsList.Dock = DockStyle.Bottom;
                    }
                }
            }
        }

        /// <summary>
        /// Displays trends by showing only the selected trend item
        /// </summary>
        public bool SingleTagMode
        {
            get { return m_bDisplaySingleTag; }
            set
            {
                m_bDisplaySingleTag = value;

                if ((!value) && (! StackTraces) && HighlightCurrentTag && (Items.Length > 1) )
                {
                    // We want to turn off SingleTag but we're in HighlightTag so
                    // we may need to force highlight on if there is more than one item. 
                    PlotTrendItemOnTop(SelectedItem);
                }

                foreach (aaTrendItem trendItem in Items)
                {
                    if (trendItem.IsSelectedItem)
                    {
                        // In normal situations we dont have to refresh this as the 
                        // data was pulled in when it was the selected item.
                        // But if we are going from multiple to single tag, we need ALL the data.
                        // so we need to refresh it.
                        trendItem.Trend.RefreshData();
                    }
                }
                
                // Runs after any data refresh, so visibility is applied to up-to-date series.
                ShowHideTrendItems();
                RefreshAnnotations();
                Dirty = true;
            }
        }
        /// <summary>
        /// Indicates whether the selected tags are highlighted
        /// </summary>
        public bool HighlightCurrentTag
        {
            get { return m_highlightCurrentTag; }
            set
            {
                // Storing the value first lets SetTrendItemHighlights and the recolouring read the
                // new setting.
                m_highlightCurrentTag = value;
                SetTrendItemHighlights();
                UpdateTraceColoringForSelectedItem();
                Dirty = true;
            }
        }

        /// <summary>
        /// HighlightShadowColor
        /// </summary>
        public Color HighlightShadowColor
        {
            // Alias of HighlightColor, so setting it also reapplies the highlights and marks the
            // chart dirty.
            get { return HighlightColor; }
            set { HighlightColor = value; }
        }

        /// <summary>
        /// HighlightShadowOffset
        /// </summary>
        public int HighlightShadowOffset
        {
            // Alias of HighlightPenWidth, with the same side effects.
            get { return HighlightPenWidth; }
            set { HighlightPenWidth = value; }
        }

        /// <summary>
        /// The color of the highlight
        /// </summary>
        public Color HighlightColor
        {
            get { return m_HighlightColor; }
            set
            {
                m_HighlightColor = value;
                SetTrendItemHighlights();
                Dirty = true;
            }
        }

        /// <summary>
        /// Size of the highlight pen width
        /// </summary>
        public int HighlightPenWidth
        {
            get { return m_HighlightPenWidth; }
            set
            {
                m_HighlightPenWidth = value;
                SetTrendItemHighlights();
                Dirty = true;
            }
        }


        /// <summary>
        /// Gets or sets the rows of the visible portion of the list.
        /// </summary>
        /// <value>The rows of the visible portion of the list.</value>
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

        #region ISupportsEdit Members

        /// <summary>
        /// Whether the chart is dirty
        /// </summary>
        public bool Dirty
        {
            get { return m_dirty; }
            set
            {
                // Setting false only clears the flag; each true assignment adds another undo
                // entry, even when the chart is already dirty.
                m_dirty = value;
                if (m_dirty)
                {
                    // Add to undo/redo each time we get a Dirty = true
                    AddUndo();	// Don't need BeginUndoRedo()
                }
            }
        }

        /// <summary>
        /// The file name of the currently opened chart
        /// </summary>
        public string FileName
        {
            get
            {
                return m_filename;
            }
        }

        /// <summary>
        /// Whether the chart has been saved
        /// </summary>
        public bool HasBeenSaved
        {
            get { return m_bHasBeenSaved; }
        }

        /// <summary>
        /// The file filter of supported file extensions
        /// </summary>
        public string FileFilter
        {
            get { return GetFileFilter(); }
        }
        #endregion

        /// <summary>
        /// The servers object
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IServersInterface Servers
        {
            get 
            {
                // Created lazily through the setter, so the event wiring and axis setup below also
                // apply to the default object.
                if (m_servers == null)
                {
                    Logger.LogTrace("Premature servers instantiation in the trend object");
                    Servers = aaServersFactory.Create(true);
                }
                return m_servers;
            }
            // Detaches the handler from the old object before attaching it to the new one, so no
            // object keeps a stale handler. Outside RT mode the same object is shared with
            // TrendAction.Instance. The update-cycle flag is reset and the axes are rebuilt for
            // the new servers. If null is assigned, the getter will create a new object.
            set
            {
                if (m_servers != null)
                {
                    m_servers.OnServerStateChange -= m_servers_OnServerStateChange;
                }
                m_servers = value;
                if (m_servers != null)
                {
                    m_servers.OnServerStateChange += m_servers_OnServerStateChange;
                }
                if (!m_RTTrendControlMode)
                {
                    TrendAction.Instance.Servers = m_servers;
                }
                
                InUpdateCycle = false;
                trendItemsList.Servers = value;
                SetTimeAxisGridAndInterval();
                SetTimeAxisLabels();
                SetValueAxisGridAndLabels();
            }
        }

        /// <summary>
        /// Checks the field directly, so it never triggers the lazy creation the Servers getter
        /// performs.
        /// </summary>
        public bool PeekServersCreated()
        {
            bool servers = false;
            if (m_servers != null)
            {
                servers = true;
            }
            return servers;
        }

        /// <summary>
        /// Reacts only to the Connected state. Outside RT mode it updates the SSO settings of the
        /// trend action from the server. The refresh is skipped when the control has no handle or
        /// is disposed, and it is marshalled to the UI thread when raised from another thread.
        /// </summary>
        private void m_servers_OnServerStateChange(object source, aaServerStateChangeArgs args)
        {
            if (args.State == aaServerState.Connected)
            {
                Logger.LogTrace("IsRTrendControl:" + RTTrendControlMode.ToString());
                if (!RTTrendControlMode)
                {
                    if (m_trendAction != null)
                    {
                        m_trendAction.SSOLicenseAcquired = Servers.GetEntitled();
                        m_trendAction.EnableSSO = Servers.GetAuthenticationToken() != null;
                        Logger.LogTrace(String.Format("FileOpenDefault : m_trendAction.EnableSSO {0}", m_trendAction.EnableSSO));
                    }
                }

                if (IsHandleCreated && !IsDisposed)
                {
                    if (InvokeRequired)
                    {
                        Invoke(new Func<bool>(() => RefreshData()));
                    }
                    else
                    {
                        RefreshData();
                    }
                }     
            }
        }

        /// <summary>
        /// The current server object
        /// </summary>
        public IServerBase CurrentServer
        {
            get { return m_CurrentServer; }
            // Also stored in aaRetrievalStyles.CurrentServer, so both always refer to the same
            // server.
            set { m_CurrentServer = value; aaRetrievalStyles.CurrentServer = value; }
        }

        internal aaTrendOptions OptionsInternal
        {
            get
            {
                // The Options setter keeps only aaTrendOptions instances, so this cast matches
                // whatever Options holds.
                return Options as aaTrendOptions;
            }
            set
            {
                Options = value;
            }
        }

        /// <summary>
        /// Trend Options
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ITrendOptions Options
        {
            get
            {
                // Lazy creation may also create Servers through its getter.
                if (m_trendOptions == null)
                {
                    Options = new aaTrendOptions(Servers, RTTrendControlMode);
                }

                return m_trendOptions;
            }

            // Any value that is not an aaTrendOptions becomes null, and the next read then creates
            // default options. After a successful assignment, OnOptionsEdited is called at once so
            // that the new options take effect right away.
            set
            {
                if (m_trendOptions != null)
                {
                    m_trendOptions.OnOptionsEdited -= m_trendOptionsEditedDelegate;
                }
                m_trendOptions = value as aaTrendOptions;

                if (m_trendOptions != null)
                {
                    m_trendOptions.OnOptionsEdited += m_trendOptionsEditedDelegate;
                    OnOptionsEdited(null, null);
                }
            }
        }
        
        /// <summary>
        /// Request table
        /// </summary>
        public SortedList Requests
        {
            get { return m_requests; }
        }

        /// <summary>
        /// Whether the chart is currently connecting
        /// </summary>
        public bool Connecting
        {
            // Only this class can set the flag, through the write-only SetConnecting.
            get { return m_bAsyncConnecting; }
        }

        private bool SetConnecting
        {
            set { m_bAsyncConnecting = value; }
        }

        /// <summary>
        /// Whether a chart is quitting (i.e. closing) or not
        /// </summary>
        public bool AppIsQuitting
        {
            // Write-only from outside; the class reads the value back through MustKill.
            set { m_bKillThreadWeAreQuitting = value; }
        }

        private bool MustKill
        {
            get { return m_bKillThreadWeAreQuitting; }
        }
    }
}
