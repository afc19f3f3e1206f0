/*
 * Answers the trend chart's data requests from the in-memory samples. In historical mode,
 * GetDataSetForTrend fills each request not yet marked complete. An alarm request gets an alarm
 * and event table; any other request gets its tags' rows merged into one table. Each filled
 * request is marked complete, then OnDataSetForTrendFetched is raised and null is returned, so the
 * results travel on the requests. In real-time mode the call instead returns LiveRows' lists of
 * rows keyed by pen id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI;

namespace TrendHost
{
    /// <summary>
    /// The trend application's data retrieval: serves the chart's requests from the samples.
    /// History: each open request gets the rows (alarm requests: the alarms and events) of its tags for its time range, is marked complete,
    /// and the chart is told the data is there. Real-time mode: the rows of each pen's tag in the
    /// chart's window, by pen id.
    /// </summary>
    public sealed class SampleTrendContainer : ITrendContainer
    {
        private readonly aaChartControl m_chart;
        private readonly SampleData m_samples;

        public SampleTrendContainer(aaChartControl chart, SampleData samples)
        {
            m_chart = chart;
            m_samples = samples;
        }

        /// <summary>
        /// Raised after every historical call, even when no request was open; a real-time call
        /// never raises it.
        /// </summary>
        public event DataSetForTrendFetchedEventHandler OnDataSetForTrendFetched;

        public SortedList GetDataSetForTrend()
        {
            if (m_chart.RTTrendControlMode)
            {
                return LiveRows();
            }
            foreach (aaTrendDataRequest request in m_chart.Requests.Values)
            {
                if (request.RetrieveCompleted)
                {
                    continue;
                }
                if (request.IsAlarmEventEnabled)
                {
                    DataSet events = new DataSet();
                    events.Tables.Add(m_samples.SelectEvents(request.Tags.Cast<aaTag>().Select(t => t.Name), request.StartTime, request.EndTime));
                    request.AlarmDataSet = events;
                }
                else
                {
                    DataSet result = new DataSet();
                    // The first tag's table becomes the result and each later tag's rows are
                    // merged into it.
                    DataTable rows = null;
                    foreach (aaTag tag in request.Tags)
                    {
                        // An empty or null alias falls back to the tag name, so tag T1 with no
                        // alias selects as T1, T1.
                        DataTable tagRows = m_samples.Select(tag.Name, string.IsNullOrEmpty(tag.Alias) ? tag.Name : tag.Alias,
                                                             request.StartTime, request.EndTime);
                        if (rows == null)
                        {
                            rows = tagRows;
                        }
                        else
                        {
                            rows.Merge(tagRows);
                        }
                    }
                    // A request with no tags gets a DataSet with no tables, not null.
                    if (rows != null)
                    {
                        result.Tables.Add(rows);
                    }
                    request.DataSet = result;
                }
                // Set for both kinds of request, so a later call leaves this request as it is.
                request.RetrieveCompleted = true;
            }
            DataSetForTrendFetchedEventHandler handler = OnDataSetForTrendFetched;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            return null;
        }

        private SortedList LiveRows()
        {
            SortedList pens = new SortedList();
            if (m_chart.RTTItemsForRetrieval == null)
            {
                return pens;
            }
            DateTime start = m_chart.StartTime, end = m_chart.EndTime;
            foreach (aaRTTrendItem item in m_chart.RTTItemsForRetrieval)
            {
                List<RTDataRow> rows = new List<RTDataRow>();
                // 1 marks a pen's first row and 0 the rest: three rows get 1, 0, 0.
                int first = 1;
                foreach (DataRow row in m_samples.Select(item.PenData.RTTagName, item.PenData.PenName, start, end).Rows)
                {
                    // A null aaDV becomes 0.0, and Convert.ToString turns a DBNull aaSV into empty
                    // text; the other columns are cast directly and throw InvalidCastException
                    // unless they hold exactly those types.
                    rows.Add(new RTDataRow((DateTime)row["aaT"], item.PenData.RTTagName,
                        row["aaDV"] == DBNull.Value ? 0.0 : (double)row["aaDV"], Convert.ToString(row["aaSV"]),
                        (int)row["aaQ"], (byte)row["aaIQ"], (int)row["aaQD"], (int)row["aaS"], first));
                    first = 0;
                }
                // Indexing, not Add, lets a later item with the same pen id replace the earlier
                // rows instead of throwing.
                pens[item.PenData.PenID] = rows;
            }
            return pens;
        }
    }
}
