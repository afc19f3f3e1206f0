/*
 * Groups trend items into shared history data requests, so that items on the same server with
 * matching settings and nearly equal time windows are fetched together. The static Add overloads
 * build a string key from the server, the live mode, the item's time offset and one of three
 * things: the retrieval settings, the alarm-event flag or the substituted user query. They look
 * the key up in a SortedList supplied by the caller and reuse a request whose window lies within
 * the coalesce tolerance, or store a new one under that key. Each reused request widens its start
 * and end to cover the new item. A static constructor reads the tolerances and poll settings from
 * the HistClient section of the Windows profile once, before first use. Callers fill in the result
 * data sets and the completion flag later through properties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Runtime.InteropServices;

using System.Security;
using System.Security.Permissions;

using ArchestrA.Diagnostics;
using ElleLix.HistClient.Constants;
using ElleLix.HistClient.Database;

using ElleLix.HistClient.UI.Simulation;

namespace ElleLix.HistClient.UI
{
   /// <summary>
   /// Holds one batched retrieval: the server, a time window that only grows, the trend items
   /// sharing it, the retrieval settings and the data sets filled in later. All constructors are
   /// private, so instances come only from the static Add overloads.
   /// </summary>
   public class aaTrendDataRequest
   {
      #region Private Variables
      /// <summary>
      /// Lowered by the private Add whenever a merged item starts earlier, so it is the earliest
      /// start of all items in the request.
      /// </summary>
      private DateTime                 m_startTime;
      /// <summary>
      /// Raised by the private Add whenever a merged item ends later, so it is the latest end of
      /// all items in the request.
      /// </summary>
      private DateTime                 m_endTime;
      private IServerBase              m_server;
      /// <summary>
      /// Holds aaTrendItem objects, which ToString and Tags cast back in their loops.
      /// </summary>
      private ArrayList                m_trendItems;
      private DataSet                  m_dataSet;
      private bool                     m_bLiveMode;
      /// <summary>
      /// Taken once when the request is created, from the simulated clock or from the server, and
      /// never updated afterwards.
      /// </summary>
      private DateTime                 m_serverTime;
      /// <summary>
      /// Alarm and Event data set
      /// </summary>
      private DataSet                  m_alarmDataSet;
      /// <summary>
      /// The retrieval settings from here to m_PhantomFilter stay at their type defaults when the
      /// short alarm-event constructor is used.
      /// </summary>
      aaRetrievalMode                  m_RetrievalMode;
      int                              m_iRowLimit;
      int                              m_iCycleCount;
      int                              m_iResolution;
      aaInterpolationType              m_InterpolationType;
      int                              m_iTimeDeadband;
      double                           m_dValueDeadband;
      aaRetrievalVersion               m_HistoryVersion;
      aaTimeStampRules                 m_TimeStampRule;
      aaQualityRules                   m_QualityRule;
      aaStateCalculation               m_StateCalculation;
      string                           m_State;
      bool                             m_GetSummaryData;
      int                              m_SummaryFrequency;
      int                              m_MovingAverageValues;
      string                           m_AnalogFilter;
      bool                             m_PhantomFilter;
      /// <summary>
      /// Starts false and changes only through the RetrieveCompleted setter.
      /// </summary>
      bool                             m_completed;

      /// <summary>
      /// Lower bound in milliseconds for the tolerance TimeSpanInProximity uses to merge windows;
      /// read from CoalesceMS, 5000 when absent.
      /// </summary>
      static double s_coalesceEpsilon;
      /// <summary>
      /// Share of the trend span added to the merge tolerance; both CoalescePercent keys default to
      /// 0, so the fixed epsilon alone decides unless configured.
      /// </summary>
      static double s_coalesceFraction;

      /// <summary>
      /// Lower bound in milliseconds for IsFastTag; read from SlowTagMS, 5000 when absent.
      /// </summary>
      static double s_slowEpsilon;
      /// <summary>
      /// Share of the trend period used by IsFastTag; 5 percent when SlowTagPercent is absent.
      /// </summary>
      static double s_slowFraction;
      /// <summary>
      /// Number of calls per cycle in which TimeForSlowPoll returns true once; 15 when
      /// SlowTagInterval is absent.
      /// </summary>
      static int s_fastPollsPerSlow;
      public static int s_PollWindowOffsetMS;
      /// <summary>
      /// True only when the KeepAllTrendPoints profile value is exactly 1.
      /// </summary>
      public static bool s_KeepAllTrendPoints;
      /// <summary>
      /// Set to true only by the user-query constructor; the other constructors leave it false.
      /// </summary>
      bool                             m_useUserDefinedQuery;
      /// <summary>
      /// Flag to indicate if alarm and event data is enabled
      /// </summary>
      private bool m_isAlarmEventEnabled;

      /// <summary>
      /// Win32 call that reads an integer from a section of the Windows profile and returns
      /// nDefault when the key is missing.
      /// </summary>
      [DllImport("kernel32.dll", EntryPoint = "GetProfileInt")]
      private static extern int GetProfileInt(string lpAppName, string lpKeyName, int nDefault);

      private string m_userDefinedQuery = string.Empty;

      #endregion
      #region Constructor
      /// <summary>
      /// Full constructor used by the settings-based Add; it stores each argument and starts with
      /// no items, so the first private Add sets the item list.
      /// </summary>
      aaTrendDataRequest(IServerBase server,
                         DateTime startTime,
                         DateTime endTime,
                         DateTime serverTime,
                         bool liveMode,
                         aaRetrievalMode retrievalMode,
                         int rowLimit,
                         int cycleCount,
                         int resolution,
                         aaInterpolationType interpolationType,
                         int timeDeadband,
                         double valueDeadband,
                         aaRetrievalVersion historyVersion,
                         aaTimeStampRules timeStampRule,
                         aaQualityRules qualityRule,
                         aaStateCalculation stateCalculation,
                         string state,
                         string analogFilter,
                         bool phantomFilter,
                         bool getSummaryData,
                         int summaryFrequency,
                         int movingAverageValues,
                         bool isAlarmEventEnabled)
      {
         m_server               = server;
         m_startTime            = startTime;
         m_endTime              = endTime;
         m_bLiveMode            = liveMode;
         m_serverTime           = serverTime;
         m_RetrievalMode        = retrievalMode;
         m_iRowLimit            = rowLimit;
         m_iCycleCount          = cycleCount;
         m_iResolution          = resolution;
         m_InterpolationType    = interpolationType;
         m_iTimeDeadband        = timeDeadband;
         m_dValueDeadband       = valueDeadband;
         m_HistoryVersion       = historyVersion;
         m_TimeStampRule        = timeStampRule;
         m_QualityRule          = qualityRule;
         m_StateCalculation     = stateCalculation;
         m_State                = state;
         m_GetSummaryData       = getSummaryData;
         m_SummaryFrequency     = summaryFrequency;
         m_MovingAverageValues  = movingAverageValues;
         m_AnalogFilter         = analogFilter;
         m_PhantomFilter        = phantomFilter;
         m_trendItems           = new ArrayList();
         m_completed            = false;
         m_useUserDefinedQuery  = false;
         m_isAlarmEventEnabled  = isAlarmEventEnabled;
      }

      /// <summary>
      /// Constructor for the user-query path; the query it receives already has its placeholders
      /// replaced. The analog filter, phantom filter, summary and moving-average fields stay at
      /// their defaults here.
      /// </summary>
      aaTrendDataRequest(IServerBase server,
                         DateTime startTime,
                         DateTime endTime,
                         DateTime serverTime,
                         bool liveMode,
                         aaRetrievalMode retrievalMode,
                         int rowLimit,
                         int cycleCount,
                         int resolution,
                         aaInterpolationType interpolationType,
                         int timeDeadband,
                         double valueDeadband,
                         aaRetrievalVersion historyVersion,
                         aaTimeStampRules timeStampRule,
                         aaQualityRules qualityRule,
                         aaStateCalculation stateCalculation,
                         string state,
                         string userDefinedQuery,
                         bool isAlarmEventEnabled)
      {
         m_server             = server;
         m_startTime          = startTime;
         m_endTime            = endTime;
         m_bLiveMode          = liveMode;
         m_serverTime         = serverTime;
         m_userDefinedQuery   = userDefinedQuery;
         m_useUserDefinedQuery= true;
         m_RetrievalMode      = retrievalMode;
         m_iRowLimit          = rowLimit;
         m_iCycleCount        = cycleCount;
         m_iResolution        = resolution;
         m_InterpolationType  = interpolationType;
         m_iTimeDeadband      = timeDeadband;
         m_dValueDeadband     = valueDeadband;
         m_HistoryVersion     = historyVersion;
         m_TimeStampRule      = timeStampRule;
         m_QualityRule        = qualityRule;
         m_StateCalculation   = stateCalculation;
         m_State              = state;
         m_trendItems         = new ArrayList();
         m_isAlarmEventEnabled = isAlarmEventEnabled;
      }

      /// <summary>
      /// Alarm-event constructor; it sets only the server, window, server time, mode and flag, so
      /// GetRetrievalOptions would pass default retrieval settings.
      /// </summary>
      aaTrendDataRequest(IServerBase server,
                         DateTime   startTime,
                         DateTime   endTime,
                         DateTime   serverTime,
                         bool       liveMode,
                         bool       isAlarmEventEnabled)
      {
         m_server        = server;
         m_startTime     = startTime;
         m_endTime       = endTime;
         m_bLiveMode     = liveMode;
         m_serverTime    = serverTime;
         m_trendItems    = new ArrayList();
         m_completed     = false;
         m_isAlarmEventEnabled = isAlarmEventEnabled;
      }
      #endregion
      #region ToString
      /// <summary>
      /// Builds a one-line trace text: server, start and end to the millisecond, " LI" in live
      /// mode, the row count of the first result table once a data set exists, then each item's
      /// UniqueID. For example, "SRV 2020/01/01 10:00:00.000 2020/01/01 11:00:00.000 LI 120 7 9".
      /// </summary>
      public override string ToString()
      {
         StringBuilder sb = new StringBuilder();
         sb.Append(m_server.ToString())
            .Append(' ')
            .Append(m_startTime.ToString("yyyy/MM/dd HH:mm:ss.fff"))
            .Append(' ')
            .Append(m_endTime.ToString("yyyy/MM/dd HH:mm:ss.fff"));

         if (m_bLiveMode) sb.Append(" LI");

         // The row count is written only after DataSet has been assigned; it reads Tables[0], so
         // the data set is expected to hold at least one table.
         if (m_dataSet != null)
         {
            sb.Append(' ');
            sb.Append(m_dataSet.Tables[0].Rows.Count);
         }

         foreach (aaTrendItem ti in TrendItems)
         {
            sb.Append(' ');
            sb.Append(ti.UniqueID);
         }

         return sb.ToString();
      }
      #endregion
      #region Properties
      public IServerBase Server
      {
         get
         {
            return m_server;
         }
      }

      public DateTime StartTime
      {
         get
         {
            return m_startTime;
         }
      }

      public DateTime EndTime
      {
         get
         {
            return m_endTime;
         }
      }

      /// <summary>
      /// Returns the live internal list rather than a copy, so changes made by callers affect the
      /// request.
      /// </summary>
      public ArrayList TrendItems
      {
         get
         {
            return m_trendItems;
         }
      }

      public DataSet DataSet
      {
         get
         {
            return m_dataSet;
         }

         // Set by the code that runs the retrieval; the request itself never fills it.
         set
         {
            m_dataSet = value;
         }
      }       
      
      public DataSet AlarmDataSet
      {
         get
         {
            return m_alarmDataSet;
         }
         set
         {
            m_alarmDataSet = value;
         }
      }

      /// <summary>
      /// Plain flag that callers set when the retrieval finishes.
      /// </summary>
      public bool RetrieveCompleted
      {
         get {return m_completed;}
         set {m_completed = value;}
      }

      public DateTime ServerTime
      {
         get
         {
            return m_serverTime;
         }
      }

      /// <summary>
      /// Builds a new list on each call with each item's Tag in item order; a tag shared by two
      /// items appears twice.
      /// </summary>
      public ArrayList Tags
      {
         get
         {
            ArrayList tags = new ArrayList();
            foreach (aaTrendItem ti in TrendItems)
            {
               tags.Add (ti.Tag);
            }
            return tags;
         }
      }

      public bool UseUserDefinedQuery
      {
         get {return m_useUserDefinedQuery;}
      }
      public string UserDefinedQuery
      {
         get {return m_userDefinedQuery;}
      }

      public bool IsAlarmEventEnabled
      {
         get
         {
            return m_isAlarmEventEnabled;
         }
      }

      #endregion
      #region GetRetrievalOptions
      /// <summary>
      /// Combines the trend control's HistorySource and MaxSamplesPerTag with the settings stored
      /// in this request. It throws ArgumentNullException on a null trend.
      /// </summary>
      public aaRetrievalOptions GetRetrievalOptions(aaChartControl trend)
      {
         if (trend == null) throw new ArgumentNullException("trend");

         return new aaRetrievalOptions(trend.Options.HistorySource,
                                       m_RetrievalMode,
                                       m_iRowLimit,
                                       m_iCycleCount,
                                       m_iResolution,
                                       m_InterpolationType,
                                       m_iTimeDeadband,
                                       m_dValueDeadband,
                                       m_HistoryVersion,
                                       m_TimeStampRule,
                                       m_QualityRule,
                                       m_StateCalculation,
                                       m_State,
                                       m_AnalogFilter,
                                       m_PhantomFilter,
                                       m_SummaryFrequency,
                                       m_MovingAverageValues,
                                       trend.Options.MaxSamplesPerTag);
      }
      #endregion

      public aaRetrievalMode RetrievalMode
      {
         get { return m_RetrievalMode;}
      }

      public int Resolution
      {
         get { return m_iResolution;}
      }
      
      public int CycleCount
      {
         get { return m_iCycleCount;}
      }

      /// <summary>
      /// Counts down a counter owned by the caller and returns true once per s_fastPollsPerSlow
      /// calls. With the default of 15 and a counter starting at 0, the first call takes it to -1,
      /// resets it to 14 and returns true. The next 14 calls return false as it falls to 0, and the
      /// call after that returns true again.
      /// </summary>
      internal static bool TimeForSlowPoll(ref int fastPollCount)
      {
         if (--fastPollCount < 0)
         {
            fastPollCount = s_fastPollsPerSlow - 1;
            return true;
         }
         return false;
      }

      /// <summary>
      /// A tag is fast when its last data is newer than the larger of SlowTagMS and the slow
      /// fraction of the period. With the defaults and a one-hour period, the limit is max(5000,
      /// 0.05 × 3,600,000) = 180,000 ms, so data younger than three minutes counts as fast.
      /// </summary>
      internal static bool IsFastTag(DateTime lastDataTime, DateTime currentTime, TimeSpan trendPeriod)
      {
         double epsilon = Math.Max(s_slowEpsilon, s_slowFraction * trendPeriod.TotalMilliseconds);
         return (currentTime - lastDataTime).TotalMilliseconds < epsilon;
      }

      #region Add
      /// <summary>
      /// Merges an item into the list under a key made of the server, live mode, time offset in
      /// ticks and every retrieval setting. Only requests whose settings match exactly can share a
      /// retrieval.
      /// </summary>
      internal static void Add(SortedList list,
                               aaTrendItem trendItem,
                               DateTime startTime, 
                               DateTime endTime,
                               aaRetrievalMode retrievalMode,
                               int rowLimit,
                               int cycleCount,
                               int resolution,
                               aaInterpolationType interpolationType,
                               int timeDeadband,
                               double valueDeadband,
                               aaRetrievalVersion historyVersion,
                               aaTimeStampRules timeStampRule,
                               aaQualityRules qualityRule,
                               aaStateCalculation stateCalculation,
                               string state,
                               string analogFilter,
                               bool phantomFilter,
                               bool getSummaryData,
                               int summaryFrequency,
                               int movingAverageValues,
                               bool isAlarmEventEnabled)
      {
         aaChartControl trend = trendItem.Trend;
         // A null server gives an empty name part in the key; creating a new request still reads
         // the server's ServerTime outside simulation.
         string serverName = (trendItem.Tag.Server == null) ? "" : trendItem.Tag.Server.ToString();

         // Make a key for this request
         string key = serverName  + "|" + 
                      trend.LiveMode.ToString() + "|" + 
                      trendItem.TimeOffset.Ticks.ToString() + "|" +
                      retrievalMode.ToString() + "|" +
                      rowLimit.ToString() + "|" +
                      cycleCount.ToString() + "|" +
                      resolution.ToString() + "|" +
                      interpolationType.ToString() + "|" +
                      timeDeadband.ToString() + "|" +
                      valueDeadband.ToString() + "|" +
                      historyVersion.ToString() + "|" +
                      timeStampRule.ToString() + "|" +
                      qualityRule.ToString() + "|" +
                      stateCalculation.ToString() + "|" +
                      state + "|" +
                      analogFilter + "|" +
                      phantomFilter.ToString() + "|" +
                      getSummaryData.ToString() + "|" +
                      summaryFrequency.ToString() + "|" +
                      movingAverageValues.ToString();

         // SortedList returns null for a missing key, which ends the search and leads to a new
         // request.
         aaTrendDataRequest request = (aaTrendDataRequest) list[key];

         // Is this close enough?
         while (request != null  &&  !request.TimeSpanInProximity(startTime, endTime, trend.TimeSpan))
         {
            key += "|1";
            request = (aaTrendDataRequest) list[key];
         }

         if (request == null)
         {
            // In simulation the trend's simulated clock replaces the server clock, so both paths
            // stamp the request with the time that fits the mode.
            DateTime serverTime =   (aaSimulationAccess.IsSimTime) ? trend.SimulatedServerTime : 
                                    trendItem.Tag.Server.ServerTime;

            request = new aaTrendDataRequest(trendItem.Tag.Server,
                                             startTime,
                                             endTime,
                                             serverTime,
                                             trend.LiveMode,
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
                                             stateCalculation,
                                             state,
                                             analogFilter,
                                             phantomFilter,
                                             getSummaryData,
                                             summaryFrequency,
                                             movingAverageValues,
                                             isAlarmEventEnabled);

            // The key here is free, because the loop above only stops at a missing key or at a
            // request that passes the proximity test.
            list.Add(key, request);
         }

         // Runs for both new and reused requests, so the first item also goes through the
         // window-widening logic.
         request.Add(trendItem, startTime, endTime);
      }

      /// <summary>
      /// Add all trend data to the list of AATrendDataRequest so as to populate with the corresponding data afterwards.
      /// This overload is only called when the alarm and event is enabled for the current trend.
      /// </summary>
      /// <param name="list">Empty AATrendDataRequest list.</param>
      /// <param name="trendItem">The current AATrendItem.</param>
      /// <param name="startTime">Start time of the chart</param>
      /// <param name="endTime">End time of the chart</param>
      /// <param name="isAlarmEventEnabled">Alarm and event is enabled.</param>
      internal static void Add(SortedList list,
                               aaTrendItem trendItem,
                               DateTime startTime,
                               DateTime endTime,
                               bool isAlarmEventEnabled)
      {
         // The key here holds only the server, live mode, offset and flag, so alarm-event items
         // merge regardless of any retrieval settings.
         aaChartControl trend = trendItem.Trend;
         string serverName = (trendItem.Tag.Server == null) ? "" : trendItem.Tag.Server.ToString();

         // Make a key for this request
         string key = serverName + "|" +
                      trend.LiveMode.ToString() + "|" +
                      trendItem.TimeOffset.Ticks.ToString() + "|" +
                      isAlarmEventEnabled.ToString();

         aaTrendDataRequest request = (aaTrendDataRequest)list[key];

         // Is this close enough?
         while (request != null && !request.TimeSpanInProximity(startTime, endTime, trend.TimeSpan))
         {
            // Uses the same "|1" chaining as the settings overload to keep requests with distant
            // windows apart.
            key += "|1";
            request = (aaTrendDataRequest)list[key];
         }

         if (request == null)
         {
            // The server time source is chosen the same way as in the settings overload.
            DateTime serverTime = (aaSimulationAccess.IsSimTime) ? trend.SimulatedServerTime :
                                    trendItem.Tag.Server.ServerTime;

            request = new aaTrendDataRequest(trendItem.Tag.Server,
                                             startTime,
                                             endTime,
                                             serverTime,
                                             trend.LiveMode,
                                             isAlarmEventEnabled);

            list.Add(key, request);
         }

         request.Add(trendItem, startTime, endTime);
      }

      /// <summary>
      /// Appends the item and widens the window to the union of both windows. For example, a
      /// request covering 10:00–11:00 that receives 09:59:58–11:00:03 becomes 09:59:58–11:00:03.
      /// </summary>
      private void Add( aaTrendItem trendItem, DateTime s, DateTime e )
      {
         TrendItems.Add (trendItem);

         // Extend time if needed
         if (s < StartTime)
         {
            m_startTime = s;
         }

         if (e > EndTime)
         {
            m_endTime = e;
         }
      }
      #endregion
      #region GetUserDefinedQueryConfiguration
      /// <summary>
      /// Overload for a custom query: the placeholders are replaced before the key is built, so the
      /// same template with, say, resolution 1000 and 5000 yields two separate requests. The query
      /// must not be null, because the first Replace calls a method on it.
      /// </summary>
      internal static void Add(SortedList list,
                               aaTrendItem trendItem,
                               DateTime startTime, 
                               DateTime endTime,
                               aaRetrievalMode retrievalMode,
                               int rowLimit,
                               int cycleCount,
                               int resolution,
                               aaInterpolationType interpolationType,
                               int timeDeadband,
                               double valueDeadband,
                               aaRetrievalVersion historyVersion,
                               aaTimeStampRules timeStampRule,
                               aaQualityRules qualityRule,
                               aaStateCalculation stateCalculation,
                               string state,
                               string userDefinedQuery, // this doesn't exist in the above method group
                               bool isAlarmEventEnabled)
      {
         aaChartControl trend = trendItem.Trend;

         #region Handle special keyword for query
         // Numeric placeholders are written with the invariant culture's number format.
         userDefinedQuery = userDefinedQuery.Replace("@Resolution", resolution.ToString(System.Globalization.CultureInfo.InvariantCulture));
         userDefinedQuery = userDefinedQuery.Replace("@TimeDeadband", timeDeadband.ToString(System.Globalization.CultureInfo.InvariantCulture));
         userDefinedQuery = userDefinedQuery.Replace("@ValueDeadband", valueDeadband.ToString(System.Globalization.CultureInfo.InvariantCulture));

         // String.Replace is ordinal and case-sensitive, so only exact placeholder spellings are
         // replaced. Enum and state values are wrapped in single quotes, for example state On
         // becomes 'On'.
         userDefinedQuery = userDefinedQuery.Replace("@TimeStampRule", SingleQuote(timeStampRule));
         userDefinedQuery = userDefinedQuery.Replace("@QualityRule", SingleQuote(qualityRule));
         userDefinedQuery = userDefinedQuery.Replace("@Version", SingleQuote(historyVersion));
         userDefinedQuery = userDefinedQuery.Replace("@StateCalculation", SingleQuote(stateCalculation));
         // "@StateCalculation" is replaced before "@StateValue"; the two names differ after
         // "@State", so neither replacement touches the other.
         userDefinedQuery = userDefinedQuery.Replace("@StateValue", SingleQuote(state));
         #endregion Handle special keyword for query

         // The key uses the substituted query text in place of the individual settings, so two
         // different templates that expand to the same text share a request.
         string serverName = (trendItem.Tag.Server == null) ? "" : trendItem.Tag.Server.ToString();
         // Make a key for this request
         string key = serverName + "|" +
                      trend.LiveMode.ToString() + "|" +
                      trendItem.TimeOffset.Ticks.ToString() + "|" +
                      userDefinedQuery;

         aaTrendDataRequest request = (aaTrendDataRequest) list[key];

         // Is this close enough?
         while (request != null  &&  !request.TimeSpanInProximity(startTime, endTime, trend.TimeSpan))
         {
            // Uses the same chaining as the other overloads, so coalescing works the same for
            // custom queries.
            key += "|1";
            request = (aaTrendDataRequest) list[key];
         }

         if (request == null)
         {
            DateTime serverTime =   (aaSimulationAccess.IsSimTime) ? trend.SimulatedServerTime : 
                                    trendItem.Tag.Server.ServerTime;

            // The per-item filter and summary settings are not passed on this path; the query text
            // is meant to carry them.
            request = new aaTrendDataRequest(trendItem.Tag.Server,
                                             startTime,
                                             endTime,
                                             serverTime,
                                             trend.LiveMode,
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
                                             stateCalculation,
                                             state,
                                             userDefinedQuery,
                                             isAlarmEventEnabled);

            list.Add(key, request);
         }

         // The window is widened here even when the request was just created with the same times,
         // which leaves it unchanged.
         request.Add(trendItem, startTime, endTime);
      }
      #endregion GetUserDefinedQueryConfiguration

      /// <summary>
      /// True when both the starts and the ends differ by no more than the tolerance, which is the
      /// larger of CoalesceMS and the coalesce fraction times the trend span. With the defaults,
      /// 5000 ms: an existing 10:00:00–11:00:00 request accepts 10:00:03–11:00:04 (3000 and 4000
      /// ms) but not 10:00:06–11:00:00.
      /// </summary>
      private bool TimeSpanInProximity(DateTime s, DateTime e, TimeSpan trendSpan)
      {
         double epsilon = Math.Max(s_coalesceEpsilon, s_coalesceFraction * trendSpan.TotalMilliseconds);
         // The differences are absolute, so a start or end earlier than the stored one is judged
         // the same way as a later one.
         double ds      = Math.Abs(s.Subtract(StartTime).TotalMilliseconds);
         double de      = Math.Abs(e.Subtract(EndTime).TotalMilliseconds);

         return ds <= epsilon  &&  de <= epsilon;
      }

      /// <summary>
      /// Runs once before the first use of the type and loads every static tuning value; the
      /// unmanaged-code assert covers the GetProfileInt calls.
      /// </summary>
      static aaTrendDataRequest()
      {
         new SecurityPermission(SecurityPermissionFlag.UnmanagedCode).Assert();
         try
         {
            // Speed hacks
            s_coalesceFraction = (0.01 * GetProfileInt("HistClient", "CoalescePercent", 0)) +
                                (0.00001 * GetProfileInt("HistClient", "CoalescePercentFraction", 0));
            Logger.LogTrace("s_coalesceFraction: " + s_coalesceFraction.ToString());
            // The tolerance is read after the fraction; each value is written to the trace log
            // right after it is read.
            s_coalesceEpsilon = GetProfileInt("HistClient", "CoalesceMS", 5000);
            Logger.LogTrace("s_coalesceEpsilon: " + s_coalesceEpsilon.ToString());

            // Same percent scheme as the coalesce fraction; the default of 5 percent gives 0.05.
            s_slowFraction = (0.01 * GetProfileInt("HistClient", "SlowTagPercent", 5)) +
                            (0.00001 * GetProfileInt("HistClient", "SlowTagPercentFraction", 0));
            Logger.LogTrace("s_slowFraction: " + s_slowFraction.ToString());

            s_slowEpsilon = GetProfileInt("HistClient", "SlowTagMS", 5000);
            Logger.LogTrace("s_slowEpsilon: " + s_slowEpsilon.ToString());

            s_fastPollsPerSlow = GetProfileInt("HistClient", "SlowTagInterval", 15);
            Logger.LogTrace("s_fastPollsPerSlow: " + s_fastPollsPerSlow.ToString());

            s_PollWindowOffsetMS = GetProfileInt("HistClient", "PollWindowOffsetMS", 2000);	//DE55748
            Logger.LogTrace("s_PollWindowOffsetMS: " + s_PollWindowOffsetMS.ToString());

            // Set to false before the check so that any profile value other than 1 leaves the flag
            // off.
            s_KeepAllTrendPoints = false;

            //DE40985 Added V2AF configurable parameter to turn off V2 Trend re-arrangement 
            if (GetProfileInt("HistClient", "KeepAllTrendPoints", 0) == 1)
            {
               s_KeepAllTrendPoints = true;
            }
         }
         finally
         {
            // In finally so that the assert is undone even when a profile read or the logging
            // throws.
            CodeAccessPermission.RevertAssert();
         }
      }

      /// <summary>
      /// Wraps the value's ToString text in single quotes for use in query text; quote characters
      /// inside the value are left unchanged.
      /// </summary>
      private static string SingleQuote(Object param)
      {
         return "'" + param.ToString() + "'";
      }

   }
}
