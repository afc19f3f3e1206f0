/*
 * Builds the retrieval requests for a trend chart's items and then draws the data that comes back.
 * MakeDataRequests walks each trend item and settles its time window, retrieval mode, cycle count
 * or resolution, and rule settings from three sources: the control options, the item's own
 * settings and its retrieval style. It then calls aaTrendDataRequest.Add once for a value request
 * and, when alarms apply, once more. In live mode it also moves per-item cycle bookkeeping
 * forward, and the next call reads that bookkeeping back, so calls build on each other. After
 * retrieval, DrawFetchedData moves onto the chart's thread and, outside RT trend control mode,
 * passes m_requests to DrawRequestedData, which plots value requests first and alarm and event
 * requests second.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI;
using ElleLix.HistClient.UI.Controls;
using ElleLix.HistClient.UI.DataReq;
using ElleLix.HistClient.UI.History;
using ElleLix.HistClient.UI.Simulation;
using ElleLix.HistClient.Util;
using Dundas.Charting.WinControl;
using Microsoft.Win32;


namespace ElleLix.HistClient.UI
{
  public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
  {
    ///<summary>
    ///Determine the request data we have to make
    ///</summary>
    private SortedList MakeDataRequests(ITrendItemImpl[] trendItems, DateTime startTime, DateTime endTime)
    {
      // This list is filled through aaTrendDataRequest.Add and returned even when it is empty;
      // items skipped below add nothing to it.
      var requests = new SortedList();

      // The live-mode full refresh start is realigned only on the first pass of a live interval,
      // when m_liveModeIntervalCount is zero; on other passes each item keeps its stored value.
      bool resetLiveModePlotStartTime = false;
      if (LiveMode)
      {
        resetLiveModePlotStartTime = (m_liveModeIntervalCount == 0);
      }
      // An item gets no request at all if it has no tag, if its server is missing or not logged
      // on, or if its tag has neither a type nor an alias.
      foreach (aaTrendItem trendItem in trendItems)
      {
        if (trendItem.Tag == null)
        {
          continue;
        }

        IServerBase tagServer = trendItem.Tag.Server;
        if (tagServer == null || tagServer.LoggedOn == false)
        {
          continue;
        }
        if (trendItem.Tag.TypeAsTagType == aaTagType.None && string.IsNullOrEmpty(trendItem.Tag.Alias))
        {
          continue;
        }

        // Each item's window is shifted by its own TimeOffset; the start also goes through
        // ComputeStartTime, while the end is the plain sum.
        DateTime trendItemStartTime = trendItem.ComputeStartTime(startTime + trendItem.TimeOffset);
        DateTime trendItemEndTime = endTime + trendItem.TimeOffset;

        //if sim time is on, we need to reset end times of retrievals to sim server time
        var tagServerTime = trendItem.Tag.Server.ServerTime;

        // In live mode, an item whose live cycle is already set up may have its request start
        // pulled earlier, so the window covers everything from the last cycle or full refresh
        // point onward. Items flagged to refresh are set up later, in the live-mode region,
        // instead.
        if (LiveMode && !trendItem.ItemMustRefreshLiveStartAndCycle)
        {
          if (resetLiveModePlotStartTime)
          {
            DateTime plotStartTime = StartTime;
            DateTime fullRefreshStartTime = trendItem.ItemNextFullRefreshStartTimeForLiveMode;

            bool doneFullRefreshCalc = false;

            // Steps forward one live cycle at a time and stops at the last full refresh point that
            // is not after the plot start. Example: stored 10:00, cycle 5 minutes, StartTime 10:12
            // gives 10:05, then 10:10; 10:15 is past 10:12, so 10:10 is kept and stored back on
            // the item.
            while (!doneFullRefreshCalc)
            {
              DateTime nextFullRefreshStartTime = fullRefreshStartTime + trendItem.ItemLiveCycleTimeSpan;

              if (nextFullRefreshStartTime > plotStartTime)
              {
                doneFullRefreshCalc = true;
              }
              else
              {
                fullRefreshStartTime = nextFullRefreshStartTime;
              }
            }

            trendItemStartTime = fullRefreshStartTime + trendItem.TimeOffset;
            trendItem.ItemNextFullRefreshStartTimeForLiveMode = fullRefreshStartTime;
          }

          // ItemMoveToNewStartTime is set in the live-mode region below during an earlier call,
          // once the item's end has reached its cycle boundary. Here the reached boundary becomes
          // the next live start, and the boundary advances to the last cycle step that is not
          // after this call's end time. The flag is then cleared, so this runs once per crossing.
          if (trendItem.ItemMoveToNewStartTime)
          {
            trendItem.ItemNextStartTimeForLiveMode = trendItem.ItemNextCycleBoundary;

            DateTime movedCycleBoundary = trendItem.ItemNextStartTimeForLiveMode;

            bool doneMoveCalc = false;

            while (!doneMoveCalc)
            {
              DateTime nextMovedCycleBoundary = movedCycleBoundary + trendItem.ItemLiveCycleTimeSpan;

              if (nextMovedCycleBoundary > trendItemEndTime)
              {
                doneMoveCalc = true;
              }
              else
              {
                movedCycleBoundary = nextMovedCycleBoundary;
              }
            }

            trendItem.ItemNextCycleBoundary = movedCycleBoundary;
            trendItem.ItemMoveToNewStartTime = false;
          }

          // Defaults to the control-wide live start; the listed calculated modes use the item's
          // own live start instead. The request start becomes the earlier of two times: that live
          // start plus the item's offset, or the start computed above.
          DateTime liveStartTime = m_nextStartTimeForLiveMode;

          switch (trendItem.ItemLastLiveRetrievalMode)
          {
            case aaRetrievalMode.Cyclic:
            case aaRetrievalMode.Interpolated:
            case aaRetrievalMode.BestFit:
            case aaRetrievalMode.Average:
            case aaRetrievalMode.Minimum:
            case aaRetrievalMode.Maximum:
            case aaRetrievalMode.Integral:
            case aaRetrievalMode.Counter:
            case aaRetrievalMode.ValueState:
            case aaRetrievalMode.RoundTrip:
              liveStartTime = trendItem.ItemNextStartTimeForLiveMode;
              break;
          }

          DateTime liveStartTimeWithOffset = liveStartTime + trendItem.TimeOffset;

          if (liveStartTimeWithOffset < trendItemStartTime)
          {
            trendItemStartTime = liveStartTimeWithOffset;
          }
        }

        // Under simulated time the server clock is refreshed into m_simServerTime. A window that
        // would begin after that clock shrinks to a single instant, with both start and end set to
        // the simulated time.
        if (aaSimulationAccess.IsSimTime)
        {
          RefreshServerTimes();
          tagServerTime = m_simServerTime;

          if (trendItemStartTime > tagServerTime)
          {
            trendItemStartTime = trendItemEndTime = tagServerTime;
          }
        }

        #region List Variables and Defaults

        // Starts from option-level values; the style switch further down may replace any of them
        // with item-level ones.
        int rowLimit = 0, cycleCount = 0, resolution = 0;
        aaRetrievalMode retrievalMode = Options.RetrievalMode;
        bool hasRetrievalModeBeenSetByUserDefinedStyle = false;
        string itemStyle = trendItem.ItemStyleSelection;
        string analogFilter = "";
        bool phantomFilter = false;
        // Servers below 10.2 start with an empty analog filter and no phantom filter; only the
        // XMLDefined style sets an analog filter for them.
        if (tagServer.IsVersion10Pt2OrHigher)
        {
          analogFilter = SetAnalogFilter(tagServer, Options.AnalogFilter);
          phantomFilter = Options.PhantomFilter;
        }

        // style starts as Custom, and GetStyle may replace both it and itemStyle by reference,
        // based on the item's style selection.
        aaRetrievalStyle style = aaRetrievalStyle.Custom;
        aaRetrievalStyles.GetStyle(trendItem.ItemStyleLanguage, trendItem.ItemStyleLanguage, ref itemStyle, ref style);

        aaRetrievalStyle optionStyle = style;

        // this is the application being used
        if (style == aaRetrievalStyle.AppSetting)
        {
          // An item that defers to application settings also has the option-level style looked up.
          // If that style is user-defined, the mode is read from the options query and written
          // back into Options.RetrievalMode, which changes shared option state seen by later items
          // and later calls.
          string optionStyleSelection = Options.StyleSelection;

          aaRetrievalStyles.GetStyle(trendItem.ItemStyleLanguage, trendItem.ItemStyleLanguage, ref optionStyleSelection, ref optionStyle);

          // The item's stored analog filter is overwritten with the option value after it passes
          // through SetAnalogFilter.
          trendItem.ItemAnalogFilter = SetAnalogFilter(tagServer, Options.AnalogFilter);

          if (optionStyle == aaRetrievalStyle.UserDefined)
          {
            hasRetrievalModeBeenSetByUserDefinedStyle = true;

            retrievalMode = GetRetrievalModeInUserQuery(Options.UserDefinedQuery);

            Options.RetrievalMode = retrievalMode;
          }
        }

        // In RT trend control mode the item's own mode, row limit, cycle count and resolution
        // replace the option values. Otherwise only row limit, cycle count and resolution come
        // from the options, and the mode stays as set above.
        if (RTTrendControlMode)
        {
          retrievalMode = trendItem.ItemRetrievalMode;
          rowLimit = trendItem.ItemRowLimit;
          cycleCount = trendItem.ItemCycleCount;
          resolution = trendItem.ItemResolution;
        }
        else
        {
          rowLimit = Options.RowLimit;
          cycleCount = Options.CycleCount;
          resolution = Options.Resolution;
        }

        // if we use resolution as the solution method, we need to make sure we use the right resolution
        // the options instead of item info is the way we go

        if (Options.UseResolution)
        {
          // When resolution is in use, the cycle count is dropped, and a zero resolution is filled
          // from the chart width at one pixel per point.
          cycleCount = 0;

          if (resolution == 0)
          {
            resolution = AutoResolution(startTime, endTime, 1);
          }
        }
        else if (LiveMode)
        {
          // Live mode always works from a resolution: a positive cycle count is converted with
          // CycleCountToResolution, otherwise the width-based value is used, and the cycle count
          // is then cleared.
          if (cycleCount > 0)
          {
            resolution = CycleCountToResolution(cycleCount);
          }
          else
          {
            resolution = AutoResolution(startTime, endTime, 1);
          }
          cycleCount = 0;
        }
        else
        {
          // Historical mode works from the cycle count: resolution is cleared and refilled from
          // the width only when there is no cycle count, so only one of the two is set.
          resolution = 0;
          if (cycleCount == 0)
          {
            resolution = AutoResolution(startTime, endTime, 1);
          }
        }

        // Auto cycles override the choice above. The first group of modes gets one point per
        // pixel. The second group passes m_nDemoModeMaxTimeInMinutes to AutoResolution as the
        // pixel count, which scales the resolution by that factor. Any other mode falls back to
        // one pixel.
        if (Options.UseAutoCycles)
        {
          cycleCount = 0;
          switch (retrievalMode)
          {
            case aaRetrievalMode.Cyclic:
            case aaRetrievalMode.Interpolated:
            case aaRetrievalMode.Average:
            case aaRetrievalMode.Integral:
              resolution = AutoResolution(startTime, endTime, 1);
              break;

            case aaRetrievalMode.BestFit:
            case aaRetrievalMode.Minimum:
            case aaRetrievalMode.Maximum:
            case aaRetrievalMode.Counter:
            case aaRetrievalMode.ValueState:
            case aaRetrievalMode.RoundTrip:
              resolution = AutoResolution(startTime, endTime, m_nDemoModeMaxTimeInMinutes);
              break;

            default:
              resolution = AutoResolution(startTime, endTime, 1);
              break;
          }
        }
        #endregion

        #region Initialize .aapx style variables from the option level variables

        // Rule settings default to the options. The Custom and UserDefined styles override
        // interpolation, timestamp, quality and state calculation only when the item's value is
        // not NoOverride, and they copy deadbands, history version and state outright.
        var interpolationType = Options.InterpolationType;
        var timeDeadband = Options.TimeDeadband;
        var valueDeadband = Options.ValueDeadband;
        var historyVersion = Options.HistoryVersion;
        var timeStampRule = Options.TimeStampRule;
        var qualityRule = Options.QualityRule;
        var stateCalc = Options.StateCalculation;
        var state = Options.State;

        bool getSummaryData = false;
        int summaryFrequency = 0;
        int movingAverageValues = 0;

        string userDefinedQuery = string.Empty;

        // Set only for the AppSetting style; it sends the item back to the option-level style
        // further down.
        bool getRetrievalParameters = false;

        switch (style)
        {
          case aaRetrievalStyle.Custom:
            // A Custom item whose mode is SetUsingStyle keeps the mode chosen above. Servers older
            // than version 9 are limited to Cyclic or Delta, so any other mode becomes Cyclic.
            if (trendItem.ItemRetrievalMode == aaRetrievalMode.SetUsingStyle)
            {
              if (!tagServer.IsVersion9OrHigher){
                if (retrievalMode != aaRetrievalMode.Cyclic && retrievalMode != aaRetrievalMode.Delta)
                {
                  retrievalMode = aaRetrievalMode.Cyclic;
                }
              }
            }
            else
            {
              retrievalMode = trendItem.ItemRetrievalMode;
            }

            rowLimit = trendItem.ItemRowLimit;

            // Cycle count and resolution follow the same rules as the option-level block above,
            // applied to the item's own flags and values.
            if (trendItem.ItemUseAutoCycles)
            {
              cycleCount = 0;
              switch (retrievalMode)
              {
                case aaRetrievalMode.Cyclic:
                case aaRetrievalMode.Interpolated:
                case aaRetrievalMode.Average:
                case aaRetrievalMode.Integral:
                  resolution = AutoResolution(startTime, endTime, 1);
                  break;

                case aaRetrievalMode.BestFit:
                case aaRetrievalMode.Minimum:
                case aaRetrievalMode.Maximum:
                case aaRetrievalMode.Counter:
                case aaRetrievalMode.ValueState:
                case aaRetrievalMode.RoundTrip:
                  resolution = AutoResolution(startTime, endTime, m_nDemoModeMaxTimeInMinutes);
                  break;

                default:
                  resolution = AutoResolution(startTime, endTime, 1);
                  break;
              }
            }
            else
            {
              cycleCount = trendItem.ItemCycleCount;
              resolution = trendItem.ItemResolution;

              if (trendItem.ItemUseResolution)
              {
                cycleCount = 0;

                if (resolution == 0)
                {
                  resolution = AutoResolution(startTime, endTime, 1);
                }
              }
              else if (LiveMode)
              {
                if (cycleCount > 0)
                {
                  resolution = CycleCountToResolution(cycleCount);
                }
                else
                {
                  resolution = AutoResolution(startTime, endTime, 1);
                }

                cycleCount = 0;
              }
              else
              {
                resolution = 0;
                if (cycleCount == 0)
                {
                  resolution = AutoResolution(startTime, endTime, 1);
                }
              }
            }

            if (trendItem.ItemInterpolationType != aaInterpolationType.NoOverride)
            {
              interpolationType = trendItem.ItemInterpolationType;
            }

            timeDeadband = trendItem.ItemTimeDeadband;
            valueDeadband = trendItem.ItemValueDeadband;
            historyVersion = trendItem.ItemHistoryVersion;

            if (trendItem.ItemTimeStampRule != aaTimeStampRules.NoOverride)
            {
              timeStampRule = trendItem.ItemTimeStampRule;
            }

            if (trendItem.ItemQualityRule != aaQualityRules.NoOverride)
            {
              qualityRule = trendItem.ItemQualityRule;
            }

            if (trendItem.ItemStateCalculation != aaStateCalculation.NoOverride)
            {
              stateCalc = trendItem.ItemStateCalculation;
            }

            state = trendItem.ItemState;

            // Item filters apply only on servers at 10.2 or later; an item analog filter equal to
            // the NoOverride name keeps the option-level filter.
            if (tagServer.IsVersion10Pt2OrHigher)
            {
              if (trendItem.ItemAnalogFilter != aaAnalogFilter.NoOverride.ToString())
              {
                analogFilter = SetAnalogFilter(tagServer, trendItem.ItemAnalogFilter);
              }
              
              phantomFilter = trendItem.ItemPhantomFilter;
            }

            break;

          case aaRetrievalStyle.XMLDefined:
            // XMLDefined copies every item setting outright. ResolveStyle may then replace the
            // mode, state calculation, cycle count, resolution and summary settings from the
            // style's parameter list.
            retrievalMode = trendItem.ItemRetrievalMode;
            rowLimit = trendItem.ItemRowLimit;
            cycleCount = trendItem.ItemCycleCount;
            resolution = trendItem.ItemResolution;

            interpolationType = trendItem.ItemInterpolationType;

            timeDeadband = trendItem.ItemTimeDeadband;
            valueDeadband = trendItem.ItemValueDeadband;
            historyVersion = trendItem.ItemHistoryVersion;

            timeStampRule = trendItem.ItemTimeStampRule;
            qualityRule = trendItem.ItemQualityRule;

            stateCalc = trendItem.ItemStateCalculation;
            state = trendItem.ItemState;

            analogFilter = SetAnalogFilter(trendItem.Tag.Server, trendItem.ItemAnalogFilter);

            ResolveStyle(trendItem, startTime, endTime,
                         trendItem.ItemStyleSelection,
                         trendItem.ItemStyleLanguage,
                         ref retrievalMode,
                         ref stateCalc,
                         ref cycleCount,
                         ref resolution,
                         ref getSummaryData,
                         ref summaryFrequency,
                         ref movingAverageValues);
            break;

          case aaRetrievalStyle.UserDefined:
            // This continue belongs to the enclosing foreach, so a user-defined item with no query
            // gets no request at all, alarms included.
            if (string.IsNullOrEmpty(trendItem.ItemUserDefinedQuery))
            {
              continue;
            }

            // The mode is read out of the query text and also stored on the item. The flag sends
            // the item to the query-carrying Add overload at the end.
            hasRetrievalModeBeenSetByUserDefinedStyle = true;

            // UserDefinedQuery is one option.  We need to have a proxy ReqType due to performance tweaking available

            retrievalMode = GetRetrievalModeInUserQuery(trendItem.ItemUserDefinedQuery);

            trendItem.ItemRetrievalMode = retrievalMode;

            if (trendItem.ItemUseAutoCycles)
            {
              cycleCount = 0;

              switch (retrievalMode)
              {
                case aaRetrievalMode.Cyclic:
                case aaRetrievalMode.Interpolated:
                case aaRetrievalMode.Average:
                case aaRetrievalMode.Integral:
                  resolution = AutoResolution(startTime, endTime, 1);
                  break;

                case aaRetrievalMode.BestFit:
                case aaRetrievalMode.Minimum:
                case aaRetrievalMode.Maximum:
                case aaRetrievalMode.Counter:
                case aaRetrievalMode.ValueState:
                case aaRetrievalMode.RoundTrip:
                  resolution = AutoResolution(startTime, endTime, m_nDemoModeMaxTimeInMinutes);
                  break;

                default:
                  resolution = AutoResolution(startTime, endTime, 1);
                  break;
              }
            }
            else
            {
              cycleCount = trendItem.ItemCycleCount;
              resolution = trendItem.ItemResolution;

              if (trendItem.ItemUseResolution)
              {
                cycleCount = 0;

                if (resolution == 0)
                {
                  resolution = AutoResolution(startTime, endTime, 1);
                }
              }
              else if (LiveMode)
              {
                if (cycleCount > 0)
                {
                  resolution = CycleCountToResolution(cycleCount);
                }
                else
                {
                  resolution = AutoResolution(startTime, endTime, 1);
                }

                cycleCount = 0;
              }
              else
              {
                resolution = 0;
                if (cycleCount == 0)
                {
                  resolution = AutoResolution(startTime, endTime, 1);
                }
              }
            }

            if (trendItem.ItemInterpolationType != aaInterpolationType.NoOverride)
            {
              interpolationType = trendItem.ItemInterpolationType;
            }

            rowLimit = trendItem.ItemRowLimit;

            timeDeadband = trendItem.ItemTimeDeadband;
            valueDeadband = trendItem.ItemValueDeadband;
            historyVersion = trendItem.ItemHistoryVersion;

            if (trendItem.ItemTimeStampRule != aaTimeStampRules.NoOverride)
            {
              timeStampRule = trendItem.ItemTimeStampRule;
            }

            if (trendItem.ItemQualityRule != aaQualityRules.NoOverride)
            {
              qualityRule = trendItem.ItemQualityRule;
            }

            if (trendItem.ItemStateCalculation != aaStateCalculation.NoOverride)
            {
              stateCalc = trendItem.ItemStateCalculation;
            }

            state = trendItem.ItemState;

            userDefinedQuery = trendItem.ItemUserDefinedQuery;

            break;

          case aaRetrievalStyle.AppSetting:
            getRetrievalParameters = true;

            break;
        }

        // the item is set to not override the option overall, 
        // so back up and get the right option

        if (getRetrievalParameters)
        {
          // The option-level style is resolved again. Custom keeps the option values; on servers
          // at version 9 or higher but below 10.2, it drops a Contained state calculation for
          // ValueState and turns RoundTrip into Cyclic. XMLDefined resolves against the option
          // style name. A UserDefined option style with no query skips the item through the
          // foreach continue.
          itemStyle = Options.StyleSelection;
          style = aaRetrievalStyle.Custom;
          aaRetrievalStyles.GetStyle(trendItem.ItemStyleLanguage, trendItem.ItemStyleLanguage, ref itemStyle, ref style);
          switch (style)
          {
            case aaRetrievalStyle.Custom:
              if (!tagServer.IsVersion10Pt2OrHigher && tagServer.IsVersion9OrHigher)
              {
                if (retrievalMode == aaRetrievalMode.ValueState)
                {
                  if (stateCalc.ToString().Contains("Contained"))
                  {
                    stateCalc = aaStateCalculation.NotApplicable;
                  }
                }
                else if (retrievalMode == aaRetrievalMode.RoundTrip)
                {
                  retrievalMode = aaRetrievalMode.Cyclic;
                }
              }
              break;

            case aaRetrievalStyle.XMLDefined:
              ResolveStyle(trendItem, startTime, endTime, itemStyle, trendItem.ItemStyleLanguage,
                           ref retrievalMode,
                           ref stateCalc,
                           ref cycleCount,
                           ref resolution,
                           ref getSummaryData,
                           ref summaryFrequency,
                           ref movingAverageValues);
              break;

            case aaRetrievalStyle.UserDefined:
              if (string.IsNullOrEmpty(Options.UserDefinedQuery))
              {
                continue;
              }

              userDefinedQuery = Options.UserDefinedQuery;
              break;

            case aaRetrievalStyle.AppSetting:
              ArchestrA.Diagnostics.Logger.LogWarning("Retrieval style of the item is AppSetting, at option level.");
              break;
          }
        }

        // Pre-version-9 servers that use option parameters and no summary data get a mode from the
        // tag type. Analog and discrete tags use Cyclic unless delta retrieval is enabled and the
        // control's TimeSpan is shorter than that type's limit; for example, 30 minutes against a
        // 60-minute limit gives Delta. Other tag types always get Delta. A Cyclic request with
        // neither cycle count nor resolution uses five pixels per point, and timestamps use the
        // start-time rule.
        if (!trendItem.Tag.Server.IsVersion9OrHigher)
        {
          if (!getSummaryData)
          {
            if (getRetrievalParameters)
            {
              switch (trendItem.Tag.TypeAsTagType)
              {
                case aaTagType.Analog:
                  retrievalMode = aaRetrievalMode.Cyclic;

                  if (Options.EnableDeltaRetrieval)
                  {
                    if (TimeSpan.TotalMinutes < Options.MaxMinutesForDeltaAnalog)
                    {
                      retrievalMode = aaRetrievalMode.Delta;
                    }
                  }
                  break;

                case aaTagType.Discrete:
                  retrievalMode = aaRetrievalMode.Cyclic;

                  if (Options.EnableDeltaRetrieval)
                  {
                    if (TimeSpan.TotalMinutes < Options.MaxMinutesForDeltaDiscrete)
                    {
                      retrievalMode = aaRetrievalMode.Delta;
                    }
                  }
                  break;

                default:
                  retrievalMode = aaRetrievalMode.Delta;
                  break;
              }

              if (retrievalMode == aaRetrievalMode.Cyclic &&
                  cycleCount == 0 && resolution == 0)
              {
                resolution = AutoResolution(startTime, endTime, 5);
              }

              timeStampRule = aaTimeStampRules.StartTime;
            }
          }
        }

        // XY scatter plots that always use full data take Full on servers at version 9 or higher
        // and Delta otherwise. Summary retrieval is switched off both for this request and on the
        // item.
        if (IsXYScatterPlotChartType && AlwaysUseFullForXYScatterPlots == true)
        {
          retrievalMode = aaRetrievalMode.Delta;
          if (trendItem.Tag.Server.IsVersion9OrHigher)
          {
            retrievalMode = aaRetrievalMode.Full;
          }

          getSummaryData = false;
          summaryFrequency = 0;
          movingAverageValues = 0;

          trendItem.ItemGetSummaryData = false;
          trendItem.ItemSummaryFrequency = 0;
        }

        #region Live Mode Variables



        if (LiveMode)
        {
          // copyMode means the item stays within Delta, Full or Slope, and those modes skip the
          // live cycle bookkeeping below. Moving from that group to another mode forces a full
          // live setup; any other mode change is only recorded.
          bool copyMode = false;

          if (!trendItem.ItemMustRefreshLiveStartAndCycle)
          {
            if (trendItem.ItemLastLiveRetrievalMode == aaRetrievalMode.Delta ||
              trendItem.ItemLastLiveRetrievalMode == aaRetrievalMode.Full ||
              trendItem.ItemLastLiveRetrievalMode == aaRetrievalMode.Slope)
            {
              if (retrievalMode != trendItem.ItemLastLiveRetrievalMode)
              {
                if (retrievalMode == aaRetrievalMode.Delta ||
                  retrievalMode == aaRetrievalMode.Full ||
                  retrievalMode == aaRetrievalMode.Slope)
                {
                  copyMode = true;
                }
                else
                {
                  trendItem.ItemMustRefreshLiveStartAndCycle = true;
                }

                trendItem.ItemLastLiveRetrievalMode = retrievalMode;
              }
              else
              {
                copyMode = true;
              }
            }
            else if (retrievalMode != trendItem.ItemLastLiveRetrievalMode)
            {
              trendItem.ItemLastLiveRetrievalMode = retrievalMode;
            }
          }

          if (!copyMode)
          {

            if (trendItem.ItemMustRefreshLiveStartAndCycle)
            {
              // The live cycle length is the resolution in milliseconds, or the converted cycle
              // count when resolution is zero. Both live start times reset to the control's
              // StartTime, and the loop finds the last cycle boundary that is not after EndTime.
              // Example: StartTime 10:00, EndTime 10:20 and a 6-minute cycle give 10:06, 10:12,
              // 10:18; 10:24 stops the loop, so 10:18 is stored.
              trendItem.ItemLastLiveRetrievalMode = retrievalMode;

              int localResolution = resolution;

              if (localResolution == 0)
              {
                localResolution = CycleCountToResolution(cycleCount);
              }

              double interval = localResolution;

              trendItem.ItemLiveCycleTimeSpan = TimeSpan.FromMilliseconds(interval);

              trendItem.ItemNextStartTimeForLiveMode = StartTime;


              // reset the ItemNextFullRefreshStartTimeForLiveMode to StartTime as well
              // so we have good start times for our requests

              trendItem.ItemNextFullRefreshStartTimeForLiveMode = StartTime;


              DateTime nextCycleBoundary = StartTime;

              bool doneCycleBoundaryCalc = false;

              while (!doneCycleBoundaryCalc)
              {
                DateTime newCycleBoundary = nextCycleBoundary + trendItem.ItemLiveCycleTimeSpan;

                if (newCycleBoundary > EndTime)
                {
                  doneCycleBoundaryCalc = true;
                }
                else
                {
                  nextCycleBoundary = newCycleBoundary;
                }
              }
              //ok we have the nextCycleBoundary even if its a couple of cycles ahead of start

              trendItem.ItemNextCycleBoundary = nextCycleBoundary;

              trendItem.ItemMustRefreshLiveStartAndCycle = false;
            }

            // Once this request reaches the boundary, the flag tells the next call to advance the
            // live start at the top of the loop.
            if (trendItemEndTime >= trendItem.ItemNextCycleBoundary)
            {
              trendItem.ItemMoveToNewStartTime = true;
            }
          }

          // In live mode, every mode other than BestFit, Full, Delta and Cyclic uses the
          // TimeStampBehavior rule, overriding any style setting.
          if (retrievalMode != aaRetrievalMode.BestFit &&
              retrievalMode != aaRetrievalMode.Full &&
              retrievalMode != aaRetrievalMode.Delta &&
              retrievalMode != aaRetrievalMode.Cyclic)
          {
            timeStampRule = aaTimeStampRules.TimeStampBehavior;
          }
        }

        #endregion

        // A separate alarm and event request is added only when all of these hold: options enable
        // alarms, the mode is BestFit, Full or Delta, the server is an aaServer reporting event
        // block storage, the item is visible, and RT trend control mode is off. It uses the
        // unadjusted window plus offset, not the live or simulated start and end worked out above.
        bool needAlarms = (Options.AlarmsEventsEnabled
                           && (retrievalMode == aaRetrievalMode.BestFit ||
                               retrievalMode == aaRetrievalMode.Full ||
                               retrievalMode == aaRetrievalMode.Delta));

        aaServer historyServer = tagServer as aaServer;

        bool needAlarmEventsRequest = (historyServer != null && historyServer.EventBlockStorageStatus);

        if (needAlarms &&
            trendItem.Visible &&
            needAlarmEventsRequest &&
            m_RTTrendControlMode == false)
        {
          aaTrendDataRequest.Add(requests, trendItem,
                                 startTime + trendItem.TimeOffset,
                                 endTime + trendItem.TimeOffset, true);
        }
        #endregion

        // User-defined items pass the query text and no filters or summary settings. A cycle count
        // with no resolution is converted first, so the query path always carries a resolution.
        // Every other item passes filters and summary settings instead.
        if (hasRetrievalModeBeenSetByUserDefinedStyle)
        {
          if (cycleCount > 0 && resolution == 0)
          {
            resolution = CycleCountToResolution(cycleCount);
          }

          aaTrendDataRequest.Add(requests, trendItem,
            trendItemStartTime, trendItemEndTime,
            retrievalMode,
            rowLimit,
            cycleCount,
            resolution,
            interpolationType,
            timeDeadband,
            valueDeadband,
            historyVersion,
            timeStampRule,
            qualityRule,
            stateCalc,
            state,
            userDefinedQuery,
            false);
        }
        else
        {
          aaTrendDataRequest.Add(requests, trendItem,
            trendItemStartTime, trendItemEndTime,
            retrievalMode,
            rowLimit,
            cycleCount,
            resolution,
            interpolationType,
            timeDeadband,
            valueDeadband,
            historyVersion,
            timeStampRule,
            qualityRule,
            stateCalc,
            state,
            analogFilter,
            phantomFilter,
            getSummaryData,
            summaryFrequency,
            movingAverageValues,
            false);
        }
      }

      return requests;
    }

    /// <summary>
    /// The condition tests Options.AnalogFilter, not the argument. When the option value is
    /// Default() in any letter case and the server version is at most 11.6.8000.0, the result is
    /// the None filter name whatever was passed; otherwise the argument is returned unchanged.
    /// </summary>
    private string SetAnalogFilter(IServerBase itemServer, string analogFilter)
    {
      if (Options.AnalogFilter.Equals(aaAnalogFilter.Default.ToString() + "()", StringComparison.CurrentCultureIgnoreCase) &&
          itemServer.ServerVersion <= new Version("11.6.8000.0"))
      {
        analogFilter = aaAnalogFilter.None.ToString();
      }
      return analogFilter;
    }

    #region Drawing Methods
    /// <summary>
    /// Draw the retrieved data on the chart.  This method is called asynchronously after all the necessary
    /// data has been retrieved (blocking call).
    /// </summary>
    private void DrawFetchedData()
    {
      // The drawing work is wrapped so it can run on the chart's thread. In RT trend control mode
      // it only draws the container's live data set and returns before the try, so the finally
      // steps below do not run in that mode.
      Action action = delegate
        {
          //Draw the fetched values here
          if (m_RTTrendControlMode)
          {
            if (m_TrendContainer != null)
            {
              SortedList sortedList = m_TrendContainer.GetDataSetForTrend();
              if (sortedList != null)
              {
                DrawLiveData(ref sortedList);
              }
            }
            return;
          }
          // BeginInit and EndInit bracket the redraw. An exception before EndInit is logged and
          // skips the rest of the try, including EndInit and annotation retrieval.
          try
          {
            chartImplementation.BeginInit();
            if (!this.RTTrendControlMode && UpdatingTrendFromRefresh)
            {
              ResetPoints();
            }

            DrawRequestedData(m_requests);

            SetTimeAxisLabels();

            InvalidateDisplay = true;

            chartImplementation.EndInit();

            AnnotationsList.RetrieveAnnotations(StartTime, EndTime);
          }
          catch (Exception ex)
          {
            ArchestrA.Diagnostics.Logger.LogWarning("Unable to perform DrawFetchedData, Error :-" + ex.ToString());
          }
          finally
          {
            // Runs on every non-RT pass. It ends a refresh-driven update and restores the cursor,
            // then clears InUpdateCycle. It runs UOM scaling once, with a null argument, only when
            // scaling is still pending and the events UOM license did not fail.
            if (UpdatingTrendFromRefresh)
            {
              UpdatingTrendFromRefresh = false;
              SetMouseCursorBackToNormal();
            }

            InUpdateCycle = false;
            
            //if events UOM license comes in after alarm scaling, we need to delay UOM scaling for events to avoid the display bug
            UpdateUOMScaling = UpdateUOMScaling && EventsUOMLicenseFailed == false;
            //When EventCounts finish, UOM Scaling may not update, so run it again
            if (UpdateUOMScaling)
            {
              ScaleAutoTag(null);
              UpdateUOMScaling = false;
            }
          }
        };

      // With no chart the action is dropped. From a worker thread, BeginInvoke queues it and
      // returns at once, so exceptions inside the action do not reach the caller's try; on the UI
      // thread it runs inline.
      if (chartImplementation != null)
      {
        if (chartImplementation.InvokeRequired)
        {
          chartImplementation.BeginInvoke(action);
        }
        else
        {
          action();
        }
      }
    }

    /// <summary>
    /// Handles the trend container's fetched event; errors that escape DrawFetchedData are logged
    /// rather than thrown back into whatever raised the event.
    /// </summary>
    private void TrendContainer_OnDataSetForTrendFetched(object sender, EventArgs e)
    {
      try
      {
        DrawFetchedData();
      }
      catch (Exception ex)
      {
        ArchestrA.Diagnostics.Logger.LogError(" Error in TrendContainer_OnDataSetForTrendFetched = " + ex.ToString());
      }
    }

    /// <summary>
    /// We found a number of occurrences where the chartcontrol.width was smaller than 2.  This appeared to happen when setting autohide to true when applications got
    /// closed/hidden.  The result would be no autosizing of the cycle count and no pixel values being written back.  The solution appears not to rely on the
    /// chartimplementation being exactly the right size but rather a close estimation.
    /// </summary>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <param name="pixels"></param>
    /// <returns></returns>
    private int AutoResolution(DateTime startTime, DateTime endTime, int pixels)
    {
      // Returns milliseconds per point for the span at the given pixels per point, rounded to the
      // nearest value. A chart smaller than 2 by 2 uses the saved plot width. Example: one hour is
      // 3,600,000 ms, so at width 720 and 1 pixel the result is 5000, and at 5 pixels it is 25000.
      // A negative result, as when endTime precedes startTime, becomes int.MaxValue, and the floor
      // is 2.
      double width = 0;

      if (chartImplementation.Width >= 2 && chartImplementation.Height >= 2)
      {
        width = PlotAreaWidth;
      }
      else
      {
        //otherwise, use the saved width
        width = SavedPlotAreaWidth;
      }
      int resolution = (int)((endTime.Subtract(startTime).TotalMilliseconds / width * pixels) + 0.5);

      if (resolution < 0)
      {
        resolution = int.MaxValue;
      }

      resolution = Math.Max(2, resolution);
      return resolution;
    }

    /// <summary>
    /// Method uses aaRetrievalStyles.GetParameterList to convert the a style into a historian style query
    /// </summary>
    /// <param name="trendItem"></param>
    /// <param name="startTime"></param>
    /// <param name="endTime"></param>
    /// <param name="styleName"></param>
    /// <param name="retrievalMode"></param>
    /// <param name="stateCalc"></param>
    /// <param name="cycleCount"></param>
    /// <param name="resolution"></param>
    /// <param name="getSummaryData"></param>
    /// <param name="summaryFrequency"></param>
    /// <param name="movingAverageValues"></param>
    private void ResolveStyle(aaTrendItem trendItem, DateTime startTime, DateTime endTime,
      string styleName, string styleLanguage, ref aaRetrievalMode retrievalMode, ref aaStateCalculation stateCalc, ref int cycleCount, ref int resolution, ref bool getSummaryData,
      ref int summaryFrequency, ref int movingAverageValues)
    {
      // Servers map to style versions 8, 9 or 10: below version 9 is 8, version 10.2 and above is
      // 10, and the rest is 9.
      IServerBase itemServer = trendItem.Tag.Server;
      TimeSpan totalTime = (endTime - startTime);
      int server_version = 9;
      if (!itemServer.IsVersion9OrHigher)
      {
        server_version = 8;
      }
      else if (itemServer.IsVersion10Pt2OrHigher)
      {
        server_version = 10;
      }

      var tagType = trendItem.Tag.TypeAsTagType;
      var parameters = new ArrayList();

      // Summary outputs and the item's summary flags are cleared first. When no parameter applies,
      // the mode, state calculation, cycle count and resolution keep their incoming values, but
      // summary retrieval is off.
      getSummaryData = false;
      summaryFrequency = 0;
      movingAverageValues = 0;

      trendItem.ItemGetSummaryData = false;
      trendItem.ItemSummaryFrequency = 0;

      if (aaRetrievalStyles.GetParameterList(styleName, styleLanguage, server_version, totalTime, tagType, ref parameters))
      {
        bool haveAllParameters = false;
        int count = parameters.Count;
        // Parameters are tried in list order and the first usable one wins. Non-summary entries
        // are always usable; summary entries are usable only when the server reports summary data
        // for the span at that resolution. Null entries are skipped.
        for (int i = 0; i < count && haveAllParameters == false; ++i)
        {
          aaRetrievalParameters parameter = (aaRetrievalParameters)parameters[i];
          if (parameter == null)
          {
            continue;
          }
          // A zero resolution in the parameter is derived from the chart width at the parameter's
          // pixel count, or at five pixels when that count is also zero.
          int resolutionFromParameters = parameter.Resolution;
          if (resolutionFromParameters == 0)
          {
            if (parameter.Pixels == 0)
            {
              resolutionFromParameters = AutoResolution(startTime, endTime, 5);
            }
            else
            {
              resolutionFromParameters = AutoResolution(startTime, endTime, parameter.Pixels);
            }
          }

          if (parameter.GetSummaryData == false)
          {
            retrievalMode = parameter.RetrievalMode;

            // Version 8 servers keep only Cyclic or Delta; any other mode becomes Cyclic.
            if (server_version == 8)
            {
              //win 7 doesn't support state calculation
              //win7 doesn't support state interp
              //win7 only has interp + cyclic as stairstep data, otherwise its delta
              if (retrievalMode != aaRetrievalMode.Cyclic &&
                  retrievalMode != aaRetrievalMode.Delta)
              {
                retrievalMode = aaRetrievalMode.Cyclic;
              }
            }

            stateCalc = parameter.StateCalc;

            cycleCount = 0;
            resolution = resolutionFromParameters;

            movingAverageValues = parameter.MovingAverageValues;

            // A moving average switches the request to a cycle count derived from the resolution,
            // and the resolution is cleared.
            if (movingAverageValues > 0)
            {
              cycleCount = CycleCountFromResolution(resolution);
              resolution = 0;
            }

            haveAllParameters = true;
          }
          else if (itemServer.SummaryDataAvailable(startTime, endTime, trendItem.Tag.Name, resolutionFromParameters))
          {
            retrievalMode = parameter.RetrievalMode;
            stateCalc = parameter.StateCalc;

            // Summary retrieval carries the resolution as summaryFrequency, also stored on the
            // item, and leaves cycle count and resolution at zero.
            cycleCount = 0;
            resolution = 0;

            getSummaryData = true;
            summaryFrequency = resolutionFromParameters;

            trendItem.ItemGetSummaryData = true;
            trendItem.ItemSummaryFrequency = summaryFrequency;

            haveAllParameters = true;
          }
        }
      }
    }

    /// <summary>
    /// Draw only the data requested with the requested parameters.  This is blocking.
    /// </summary>
    /// <param name="requests"></param>
    public void DrawRequestedData(SortedList requests)
    {
      // A null list throws; otherwise the total event count resets before drawing.
      if (requests == null)
      {
        throw new ArgumentNullException("requests");
      }

      m_TotalEvent = 0;

      //Draw all cyclic data
      foreach (aaTrendDataRequest request in requests.Values)
      {
        // The first pass plots value data. It skips alarm requests, requests not yet complete, and
        // user-defined queries whose result lacks the plotting columns.
        if (request.IsAlarmEventEnabled || !request.RetrieveCompleted)
        {
          continue;
        }

        if (request.UseUserDefinedQuery &&
            IsAllPlottingColumnsAvailable(request.DataSet, request.UserDefinedQuery) == false)
        {
          continue;
        }

        foreach (aaTrendItem trendItem in request.TrendItems)
        {
          //handle default values
          int resolution = request.Resolution;
          int cycleCount = request.CycleCount;
          var retrievalMode = request.RetrievalMode;

          // overrideItem may be replaced by the user-defined query parameters, and its TimeOffset
          // sets the start passed to AddData, while the data always goes to trendItem.
          // RemoveAlarmsAndEventSeries runs for each item before its data is added.
          var overrideItem = trendItem;
          RemoveAlarmsAndEventSeries(trendItem);

          if (request.UseUserDefinedQuery)
          {
            GetUserDefinedQueryPlotingParameter(request.DataSet, ref overrideItem,
                                                ref resolution, ref cycleCount,
                                                ref retrievalMode, request.TrendItems.Count);
          }

          // A zero resolution is derived from the cycle count before AddData.
          if (resolution == 0)
          {
            resolution = CycleCountToResolution(cycleCount);
          }

          // An empty data set adds nothing; in that case only expression tags log a warning.
          if (request.DataSet.Tables.Count > 0)
          {
            trendItem.AddData(request.DataSet, StartTime.Add(overrideItem.TimeOffset),
                              request.EndTime, request.ServerTime,
                              retrievalMode, resolution);
          }
          else if (trendItem.Tag.IsExpression)
          {
            ArchestrA.Diagnostics.Logger.LogWarning(s_localizer.Format("Warning_invalidExpression") + overrideItem.Name);
          }
        }
      }

      List<aaTrendDataRequest> allAlarmsAndEvents = new List<aaTrendDataRequest>();

      // Draw all alarm / event stuff
      // Requests being looked at here are inReverse order of the requests that were sent to the server.
      // Since events are being read back from the retrieval server in reverse order ( descending ),
      // this line is draw properly.
      foreach (aaTrendDataRequest request in requests.Values)
      {
        if (!request.RetrieveCompleted)
        {
          continue;
        }

        // Alarm requests with at most 100 rows in the first table are collected for
        // DrawTrendAlarmData and skip DrawTrendData. Larger alarm requests and every other
        // completed request go through DrawTrendData.
        if (request.IsAlarmEventEnabled &&
          (null != request.AlarmDataSet) &&
           request.AlarmDataSet.Tables.Count > 0)
        {
          if (request.AlarmDataSet.Tables[0].Rows.Count <= 100)
          {
            ReadAlarmData(allAlarmsAndEvents, request);
            continue;
          }
          else
          {
            TotalEvent = 101; //Just need to set to value > 100;
          }
        }

        DrawTrendData(request);
      }

      //ok draw in alarm points
      if (!RTTrendControlMode)
      {
        // Collected alarm points are drawn only outside RT trend control mode; item colors are
        // applied afterwards in every case.
        DrawTrendAlarmData(allAlarmsAndEvents);
      }

      //Now set Color based on Item Colors if set.
      SetTrendItemColors(requests);
    }

    #endregion
  }
}
