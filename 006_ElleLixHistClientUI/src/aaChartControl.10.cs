/*
 * Turns queried alarm and event rows into extra chart series drawn over each trend item, and
 * checks the result of a user-defined query before it is plotted. DrawTrendAlarmData walks the
 * finished requests, clears each visible item's earlier alarm and event series and hands the
 * dataset to DrawAlarmsAndEvents. That method picks a style from m_TotalEvent: detailed alarm
 * bands and image markers for 1–30, plain circle markers for 31–100, and no annotation series
 * otherwise. FindAlarmsAndEvents pairs Set and Clear rows into time spans and also refills the
 * item's EventsList, so it must run before any code that reads that list. Tooltips, severity
 * colours and readable durations are built by small helpers.
 */
using ElleLix.Diagnostics;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using Dundas.Charting.WinControl;

using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;


namespace ElleLix.HistClient.UI
{
	// ===========================================================================
	//
	/// <summary>
	/// Real-Time/Historical trend control
	/// </summary>
	public partial class aaChartControl : UserControl, ISupportsEdit, IUndoRedo, IChartControl, IWatermarkControl
	{
		#region private Methods

		/// <summary>
		/// Requests whose retrieval has not completed are skipped whole. For each visible item of a
		/// request that has an alarm dataset, the old alarm and event series are removed before
		/// anything is drawn, so a redraw starts from a clean chart for that item.
		/// </summary>
		void DrawTrendAlarmData(List<aaTrendDataRequest> alarmDataRequests)
		{
			//Loop to update the list of Alarms, Events based on the previously queried data 
			foreach (aaTrendDataRequest drequest in alarmDataRequests)
			{
				//Do the code below only if the request is completed
				if (!drequest.RetrieveCompleted)
					continue;

				foreach (aaTrendItem trendItem in drequest.TrendItems)
				{
					if (drequest.AlarmDataSet != null && trendItem.Visible)
					{
						//Now create the new Alarm Series.
						RemoveAlarmsAndEventSeries(trendItem);

						// The removal above still happens when the items list is empty; only the
						// drawing is skipped.
						if (trendItemsList.Items.Length == 0)
							continue;

						// Runs before drawing because UpdateEventSeries looks up marker images in
						// a folder named after the same pen colour.
						PrepareEventColorImages(trendItem.PenColor);

						// In single tag mode only the selected item is redrawn; the others keep
						// their alarm and event series removed.
						if (!SingleTagMode)
							DrawAlarmsAndEvents(trendItem, drequest.AlarmDataSet);
						else if (trendItem.IsSelected)
							DrawAlarmsAndEvents(trendItem, drequest.AlarmDataSet);
					}
				}
			}
		}

		/// <summary>
		/// This method gets the User Specified Query Plotting Parameter.
		/// </summary>
		/// <param name="ds">Resultant dataset from User Specified Query.</param>
		/// <param name="trendItem">Current trend item.</param>
		/// <param name="resolutions">The Resolutions</param>
		/// <param name="cycleCount">The Cycle Count</param>
		/// <param name="retrievalMode">Reterival Mode</param>
		/// <param name="itemsCount">Total count of the trend items.</param>
		/// Added for user defined query.
		private static void GetUserDefinedQueryPlotingParameter(DataSet ds, ref aaTrendItem trendItem, ref int resolutions, ref int cycleCount, ref aaRetrievalMode retrievalMode, int itemsCount)
		{
			// Only the first row of the first table is read, and each column is optional: a
			// missing column leaves the caller's value as it was. An empty result changes nothing.
			if (ds.Tables[0].Rows.Count >= 1)
			{
				if (ds.Tables[0].Columns.Contains("wwResolution"))
				{
					// The cell must already hold a boxed Int32, because this is a cast and not a
					// conversion. The same holds for the cycle count below.
					resolutions = (int)ds.Tables[0].Rows[0][ds.Tables[0].Columns["wwResolution"]];
				}

				if (ds.Tables[0].Columns.Contains("wwCycleCount"))
				{
					cycleCount = (int)ds.Tables[0].Rows[0][ds.Tables[0].Columns["wwCycleCount"]];
				}

				if (ds.Tables[0].Columns.Contains("wwRetrievalMode"))
				{
					// Set to Cyclic first, so an empty or unparseable mode string yields Cyclic
					// rather than the caller's earlier value.
					retrievalMode = aaRetrievalMode.Cyclic;
					string retrievalModeString = (string)ds.Tables[0].Rows[0][ds.Tables[0].Columns["wwRetrievalMode"]];

					// Any text containing "Minimum", in any case, is reduced to the enum name. For
					// example, "minimumvalue" becomes "Minimum". This check runs first, so a
					// string containing both words becomes Minimum.
					if (retrievalModeString.IndexOf("Minimum", StringComparison.OrdinalIgnoreCase) != -1)
					{
						retrievalModeString = aaRetrievalMode.Minimum.ToString();
					}
					else if (retrievalModeString.IndexOf("maximum", StringComparison.OrdinalIgnoreCase) != -1)
					{
						retrievalModeString = aaRetrievalMode.Maximum.ToString();
					}

					try
					{
						if (!string.IsNullOrEmpty(retrievalModeString))
						{
							// The parse ignores case. An unknown name throws ArgumentException,
							// which is logged below and leaves Cyclic. A numeric string parses as
							// well.
							retrievalMode = (aaRetrievalMode)Enum.Parse(typeof(aaRetrievalMode), retrievalModeString, true);
						}
					}
					catch (ArgumentException parseException)
					{
						Logger.LogWarning("Error parsing retrievalmode '" + retrievalModeString + "', Error: " + parseException.ToString());
					}
				}

				if (ds.Tables[0].Columns.Contains("aaN"))
				{
					// A non-empty tag name that differs (ignoring case) from the item's current
					// tag replaces the tag only when exactly one item is trended. The new tag
					// keeps the old server.
					string tagName = (string)ds.Tables[0].Rows[0][ds.Tables[0].Columns["aaN"]];
					if (!string.IsNullOrEmpty(tagName) && !string.Equals(tagName, trendItem.Tag.Name, StringComparison.OrdinalIgnoreCase))
					{
						if(itemsCount == 1)
						{
							aaTag aatag = new aaTag(tagName, trendItem.Tag.Server);
							trendItem.Tag = aatag;
						}
					}
				}
			}
		}

		/// <summary>
		/// This method Check whether all the plotting column is available in the resultant dataset.
		/// </summary>
		/// <param name="ds"> Resultant dataset from User Specified Query.</param>
		/// <param name="userQuery">String value of the Query.</param>
		/// <returns>True :If all plotting column are Available .</returns>
		/// Added for user defined query.
		private bool IsAllPlottingColumnsAvailable(DataSet ds, string userQuery)
		{
			// Collects the names of the required plotting columns that are missing, each followed
			// by ", ". For example, if aaT and aaQ are absent, this becomes "aaT, aaQ, ". A result
			// set with no rows returns false without any message.
			string missingColumns = string.Empty;

			if (ds.Tables[0].Rows.Count >= 1)
			{
				if (!ds.Tables[0].Columns.Contains("aaT"))
				{
					missingColumns += "aaT, ";
				}

				if (!ds.Tables[0].Columns.Contains("aaDV"))
				{
					missingColumns += "aaDV, ";
				}

				if (!ds.Tables[0].Columns.Contains("aaIQ"))
				{
					missingColumns += "aaIQ, ";
				}

				if (!ds.Tables[0].Columns.Contains("aaQ"))
				{
					missingColumns += "aaQ, ";
				}

				if (!ds.Tables[0].Columns.Contains("aaQD"))
				{
					missingColumns += "aaQD, ";
				}

				if (!ds.Tables[0].Columns.Contains("aaS"))
				{
					missingColumns += "aaS, ";
				}

				if (!ds.Tables[0].Columns.Contains("aaSV"))
				{
					missingColumns += "aaSV, ";
				}

				if (!ds.Tables[0].Columns.Contains("aaN"))
				{
					missingColumns += "aaN, ";
				}

				// message will be displayed once for same query.
				if (!string.IsNullOrEmpty(missingColumns))
				{
					// The error box and log entry appear only when the trimmed query differs from
					// the last failing one. oldWrongUserQuery is updated on every failure and must
					// be non-null, since Trim is called on it.
					if (!oldWrongUserQuery.Trim().Equals(userQuery.Trim()))
					{
						string message = " columns required for plotting the data correctly, are missing in the user query. Please provide all required columns.";

						aaSandBox.MessageBox(this, missingColumns + message, "UserDefinedQuery", MessageBoxButtons.OK, MessageBoxIcon.Error);
						Logger.LogError(missingColumns + message + "Current Query : " + userQuery);
					}

					oldWrongUserQuery = userQuery;
					return false;
				}

				return true;
			}

			return false;
		}

		#region Methods to Create, Draw Alarms and Events on Chart
		/// <summary>
		/// Returns the per-item annotation series, named from the item name and
		/// eventAnnotationSeriesNameSuffix. The catch treats any failure of Add as meaning the
		/// series already exists. In that case the existing series is returned with its points
		/// cleared, and its styling is left as it was.
		/// </summary>
		public Series CreateEventAnnoation(aaChartControl trend, aaTrendItem trendItem)
		{
			String eventAnnotationSeriesName = trendItem.Name + eventAnnotationSeriesNameSuffix;

			try
			{
				trend.ChartImplementationInternal.Series.Add(eventAnnotationSeriesName);
			}
			catch (Exception)
			{
				Series existingSeries = trend.ChartImplementationInternal.Series[eventAnnotationSeriesName];
				existingSeries.Points.Clear();
				return existingSeries;
			}

			Series annotationSeries = trend.ChartImplementationInternal.Series[eventAnnotationSeriesName];

			annotationSeries.ChartArea = DEFAULT_CHART_AREA;
			annotationSeries.Type = SeriesChartType.Point;

			// The 3D depth attributes are copied from the control's settings as strings.
			annotationSeries["PixelPointDepth"] = trend.PointDepth3D.ToString();
			annotationSeries["PixelPointGapDepth"] = trend.PointGapDepth3D.ToString();

			annotationSeries.Font = trend.Font;

			// Colour and border are black at alpha 0x80, about half transparent.
			annotationSeries.Color = annotationSeries.BorderColor = Color.FromArgb(0x80, 0x00, 0x00, 0x00);
			annotationSeries.BorderWidth = 1;
			annotationSeries.MarkerSize = 10;

			annotationSeries.Enabled = true;

			return annotationSeries;
		}

		/// <summary>
		/// Start time, end time and end value come from the caller because they depend on how the
		/// event was paired. Everything else is copied from the event. A null duration is stored as
		/// 0.
		/// </summary>
		private Alarm GetAlarmForTagEvent(TagEvent eventItem, DateTime startTime, DateTime endTime, String endValueString)
		{
			Alarm alarm = new Alarm();

			alarm.endTime = endTime;
			alarm.startTime = startTime;
			alarm.Alarm_Type = eventItem.Alarm_Type;
			alarm.eventID = eventItem.eventID;
			alarm.serverity = eventItem.serverity;
			alarm.Priority = eventItem.Priority;
			alarm.ValueString = eventItem.ValueString;
			alarm.EndValueString = endValueString;
			alarm.Limit_String = eventItem.Alarm_LimitString;
			alarm.Alarm_Condition = eventItem.Alarm_Condition;

			if (!eventItem.alarm_durationms.HasValue)
			{
				alarm.alarm_durationms = 0;
			}
			else
			{
				alarm.alarm_durationms = eventItem.alarm_durationms.Value;
			}

			return alarm;
		}

		/// <summary>
		/// Returns an empty list when the dataset is null or has no tables. Rows are kept only when
		/// Source_ProcessVariable matches the item's source tag, or its name when no source tag is
		/// set.
		/// </summary>
		private List<Alarm> FindAlarmsAndEvents(aaTrendItem trendItem, DataSet eventDataset)
		{
			List<Alarm> alarmList = new List<Alarm>();

			if (eventDataset != null && eventDataset.Tables.Count > 0)
			{
				DataTable dtAlarms = eventDataset.Tables[0];
				List<TagEvent> eventsList = new List<TagEvent>();

				String tagNameString = !string.IsNullOrEmpty(trendItem.Tag.SourceTag) ? trendItem.Tag.SourceTag : trendItem.Tag.Name;
				foreach (var row in dtAlarms.AsEnumerable().Where(r => AreNamesMatched(r.Field<string>("Source_ProcessVariable"), tagNameString)))
				{
					TagEvent eventInfo = new TagEvent();

					// Field<T> with a non-nullable type throws on a DBNull cell, so EventTimeUtc,
					// Severity and Priority must always be filled. The nullable columns may be
					// empty.
					eventInfo.eventtime = (DateTime)row.Field<DateTime>("EventTimeUtc");
					eventInfo.eventID = row.Field<String>("Alarm_ID");
					eventInfo.Type = row.Field<String>("Type");
					eventInfo.serverity = row.Field<Int32>("Severity");
					eventInfo.alarm_durationms = row.Field<Nullable<Int32>>("alarm_durationms");
					eventInfo.Alarm_Type = row.Field<String>("Alarm_Type");
					eventInfo.Priority = row.Field<Int32>("Priority");
					eventInfo.ValueString = row.Field<String>("ValueString");
					eventInfo.PreviousValueString = row.Field<String>("PreviousValueString");
					eventInfo.Source_ProcessVariable = row.Field<String>("Source_ProcessVariable");
					eventInfo.Provider_NodeName = row.Field<String>("Provider_NodeName");
					eventInfo.User_Name = row.Field<String>("User_Name");
					eventInfo.User_Account = row.Field<String>("User_Account");
					eventInfo.Verifier_Name = row.Field<String>("Verifier_Name");
					eventInfo.Verifier_Account = row.Field<String>("Verifier_Account");
					eventInfo.Alarm_DurationMs = row.Field<Nullable<Int32>>("Alarm_DurationMs");
					eventInfo.Alarm_UnAckDurationMs = row.Field<Nullable<Int32>>("Alarm_UnAckDurationMs");
					eventInfo.Alarm_OriginationTime = row.Field <Nullable<DateTime>>("Alarm_OriginationTime");
					eventInfo.Alarm_InAlarm = row.Field<Nullable<bool>>("Alarm_InAlarm");
					eventInfo.Alarm_Condition = row.Field<String>("Alarm_Condition");
					eventInfo.Alarm_LimitString = row.Field<String>("Alarm_LimitString");
					eventInfo.Comment = row.Field<String>("Comment");
					// A null Namespace becomes empty so the later Equals calls on it do not fail.
					eventInfo.Namespace = row.Field<String>("Namespace") == null ? string.Empty : row.Field<String>("Namespace");

					// Set, Acknowledged and the four write types are appended to the item's
					// EventsList, which this method never clears. Clear rows go only into the
					// local list used for pairing.
					if (eventInfo.Type == "Alarm.Set" ||
						eventInfo.Type == "Alarm.Acknowledged" ||
						eventInfo.Type == "User.Write" ||
						eventInfo.Type == "Application.Write" ||
						eventInfo.Type == "User.Write.Secured" ||
						eventInfo.Type == "User.Write.Verified")
					{
						trendItem.EventsList.Add(eventInfo);
					}

					eventsList.Add(eventInfo);
				}

				// Pairing depends on row order. For rows [Set A 10:00, Clear A 10:05], the Set is
				// met first and claims the Clear, giving one alarm from 10:00 to 10:05. If the
				// Clear row comes first, it is unclaimed and becomes an alarm from TrendStartTime
				// to 10:05. The later Set then finds no free Clear and runs to TrendEndTime. Types
				// other than Set and Clear are ignored here.
				foreach (TagEvent eventList1 in eventsList)
				{
					if (!eventList1.isProcessed && eventList1.Type == "Alarm.Clear")
					{
						//Find the Appropriate SET
						Alarm alarm = GetAlarmForTagEvent(eventList1,
							trendItem.TrendStartTime, eventList1.eventtime, eventList1.ValueString);

						eventList1.isProcessed = true;
						alarmList.Add(alarm);
					}
					else if (!eventList1.isProcessed && eventList1.Type == "Alarm.Set")
					{
						eventList1.isProcessed = true;
						//Find the Appropriate Clear
						bool bMatchingClearFound = false;

						foreach (TagEvent eventList2 in eventsList)
						{
							if (!eventList2.isProcessed)
							{
								// Takes the first unclaimed Clear with the same Alarm_ID anywhere
								// in the list, whatever its time.
								if (eventList2.eventID == eventList1.eventID && eventList2.Type == "Alarm.Clear")
								{
									bMatchingClearFound = true;
									eventList2.isProcessed = true;

									Alarm alarm = GetAlarmForTagEvent(eventList1, eventList1.eventtime, eventList2.eventtime, eventList2.ValueString);
									alarmList.Add(alarm);
									break;
								}
							}
						}

						//No matching Clear found . So use current End time for trend time for clearing
						if (!bMatchingClearFound)
						{
							// An unmatched Set stays open to the item's trend end time, with an
							// empty end value.
							Alarm alarm = GetAlarmForTagEvent(eventList1, eventList1.eventtime, trendItem.TrendEndTime, string.Empty);
							alarmList.Add(alarm);
						}
					}
				}
			}

			return alarmList;
		}

		private void DrawAlarmsAndEvents(aaTrendItem trendItem, DataSet eventDataset)
		{
			try
			{
				// Only the item's own lists are emptied here; removing the chart series is done by
				// the caller's earlier RemoveAlarmsAndEventSeries call.
				trendItem.EventAndAlarmSeries.Clear();
				trendItem.EventsList.Clear();
				aaTrendItem trend = trendItem;

				// With 1–30 events, three layers are added in order: thick severity-coloured
				// bands, pen-coloured copies of the same spans, then image markers for the other
				// events. Each of the first two calls runs FindAlarmsAndEvents again on the same
				// dataset.
				if (m_TotalEvent > 0 && m_TotalEvent <= 30 && trend != null)
				{
					aaTrendItem triggeredTrendItem = UpdateAlarmsSeries(trend, eventDataset);
					DrawTrendSeriesOnAlarmSeries(trend, eventDataset);
					UpdateEventSeries(triggeredTrendItem);
				}
				else if (m_TotalEvent > 30 && m_TotalEvent <= 100 && trend != null)
				{
					// With 31–100 events, every event is shown as a plain circle marker.
					CreateDotEventAndAlarmsSeries(trend, eventDataset);
				}
				else
				{
					try
					{
						// With 0 or more than 100 events, the annotation series is removed. The
						// exception thrown when it does not exist is swallowed.
						Series serie = chartImplementation.Series[trendItem.Name + eventAnnotationSeriesNameSuffix];
						chartImplementation.Series.Remove(serie);
					}
					catch (Exception)
					{
					}
				}
			}
			catch (Exception e)
			{
				// Any failure while drawing is only traced, so series added before the failure
				// stay on the chart.
				Logger.LogTrace(string.Format("{0}{1}", e.StackTrace, e.Message));
			}
		}

		/// <summary>
		/// Adds one series per alarm, named item name + "AlarmSeries" + n with n counting from 1.
		/// The names repeat on every redraw. Returns the same item it was given.
		/// </summary>
		private aaTrendItem UpdateAlarmsSeries(aaTrendItem trendItem, DataSet eventDataset)
		{
			List<Alarm> alarmList = FindAlarmsAndEvents(trendItem, eventDataset);
			String seriesName = "AlarmSeries";
			int iCount = 0;

			foreach (Alarm Alarmlist in alarmList)
			{
				iCount += 1;

				String uniqueAlarmSeriesName = trendItem.Name + seriesName + iCount.ToString();
				chartImplementation.Series.Add(uniqueAlarmSeriesName);

				Series series = chartImplementation.Series[uniqueAlarmSeriesName];
				series.ChartArea = DEFAULT_CHART_AREA;
				series.Color = GetSeverityColor(Alarmlist.serverity, trendItem.PenColor);
				series.MarkerSize = 5;
				series.Points.Clear();

				// Formatting and parsing back drops fractions of a second. An alarm starting at
				// 10:00:00.750 becomes 10:00:00, so a trend point at 10:00:00.200 counts as inside
				// it.
				DateTime sTime = DateTime.ParseExact(Alarmlist.startTime.ToString("yyyy-MM-dd HH:mm:ss"), "yyyy-MM-dd HH:mm:ss", null);
				DateTime eTime = DateTime.ParseExact(Alarmlist.endTime.ToString("yyyy-MM-dd HH:mm:ss"), "yyyy-MM-dd HH:mm:ss", null);

				foreach (aaTrendPoint point in trendItem.Points)
				{
					DateTime tTime = DateTime.ParseExact(point.When.ToString("yyyy-MM-dd HH:mm:ss"), "yyyy-MM-dd HH:mm:ss", null);
					if (sTime <= tTime && tTime <= eTime)
					{
						// Only existing trend points inside the span are copied; no points are
						// added at the exact alarm start or end.
						series.Points.AddXY(point.XValue, point.YValues[0]);
					}
				}

				series.ToolTip = CreateToolTipForAlarm(Alarmlist);

				// Six pixels wider than the item's pen, so the severity colour shows as a band
				// around the trend line.
				series.BorderWidth = trendItem.PenWidth + 6;
				series.Type = trendItem.Series.Type;
				series.MarkerColor = GetSeverityColor(Alarmlist.serverity, trendItem.PenColor);
				series.MarkerStyle = MarkerStyle.Circle;
				series.Enabled = true;
				trendItem.EventAndAlarmSeries.Add(series);
			}

			return trendItem;
		}

		/// <summary>
		/// Unparseable text counts as 0. A point is returned only when both the normalized time and
		/// the scaled value lie strictly between 0 and 1000. A result of exactly 0 or 1000 on
		/// either axis gives null.
		/// </summary>
		private DataPoint CreateVirtualPoint(aaTrendItem trendItem, DateTime itemTime, string itemValue)
		{
			double resultValue = 0d;
			double.TryParse(itemValue, out resultValue);

			double tagValue = trendItem.ScaleValue(resultValue);
			double normalizedTime = trendItem.ToNormalizedTime(itemTime);

			if ((normalizedTime > 0 && normalizedTime < 1000) && (tagValue > 0 && tagValue < 1000))
			{
				DataPoint point = new DataPoint(normalizedTime, tagValue);
				return point;
			}

			return null;
		}

		/// <summary>
		/// Uses the largest unit whose rounded count is above 0. Math.Round rounds halves to even.
		/// For example, 5,400,000 ms gives 0 days, then round(1.5) = 2, so "2 hours". 43,200,000 ms
		/// gives round(0.5) = 0 days, so "12 hours". Under 500 ms, the raw millisecond value is
		/// printed. A negative input returns an empty string.
		/// </summary>
		private String GetHumanizedTimeDuration(double timeInMillisecond)
		{
			string duration = string.Empty;

			if (timeInMillisecond >= 0)
			{
				double result = 0;

				if ((result = Math.Round(timeInMillisecond / 86400000)) > 0)
				{
					duration = result == 1 ? (result + " day") : (result + " days");
				}
				else if ((result = Math.Round(timeInMillisecond / 3600000)) > 0)
				{
					duration = result == 1 ? (result + " hour") : (result + " hours");
				}
				else if ((result = Math.Round(timeInMillisecond / 60000)) > 0)
				{
					duration = result == 1 ? (result + " minute") : (result + " minutes");
				}
				else if ((result = Math.Round(timeInMillisecond / 1000)) > 0)
				{
					duration = result == 1 ? (result + " second") : (result + " seconds");
				}
				else
				{
					// Both 0 and 1 take the singular "millisecond".
					duration = timeInMillisecond <= 1 ? (timeInMillisecond + " millisecond") : (timeInMillisecond + " milliseconds");
				}
			}

			return duration;
		}

		/// <summary>
		/// Reuses or creates the annotation series and fills it with one image marker per matching
		/// non-Set event. It reads EventsList, so FindAlarmsAndEvents must already have run for
		/// this item.
		/// </summary>
		private void UpdateEventSeries(aaTrendItem trendItem)
		{
			Series series = CreateEventAnnoation(this, trendItem);

			trendItem.EventAndAlarmSeries.Add(series);

			String tagNameString = !string.IsNullOrEmpty(trendItem.Tag.SourceTag) ? trendItem.Tag.SourceTag : trendItem.Tag.Name;

			String toolTip = null;

			foreach (TagEvent eventList in trendItem.EventsList)
			{
				if (eventList.Type == "Alarm.Set")
				{
					// Set events are skipped because their spans are already drawn by the alarm
					// series.
					continue;
				}

				String localData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
				// The image path is the common application data folder, then
				// ElleLix\ActiveFactory\EventImages, then the pen colour's Name, then the event
				// type with ".png". Color.Name is the known colour name, or a hex ARGB string for
				// custom colours.
				string imageFilename = localData + "\\ElleLix\\ActiveFactory\\EventImages\\" + trendItem.PenColor.Name + "\\" + eventList.Type + ".png";

				// A marker needs four things: the event's source variable matches the tag, its
				// namespace matches the tag's source server, the image file validates, and the
				// item accepts the event time.
				if (eventList.Source_ProcessVariable.Equals(tagNameString, StringComparison.InvariantCultureIgnoreCase) &&
					eventList.Namespace.Equals(trendItem.Tag.SourceServer, StringComparison.InvariantCultureIgnoreCase) &&
					aaUtilities.ValidateImage(imageFilename) &&
					trendItem.NormalizedValueAtTimeForTrendItem(eventList.eventtime))
				{
					double data = 0.0d;
					double markerPosition = 0.0d;

					data = ParseStringValue(eventList.ValueString, data);
					double tPos = trendItem.ToNormalizedTime(eventList.eventtime);

					if (eventList.Type == "Application.Write" ||
						eventList.Type == "User.Write" ||
						eventList.Type == "User.Write.Secured" ||
						eventList.Type == "User.Write.Verified")
					{
						// Write events are placed at their written value, scaled to the item's
						// axis. Other events are placed on the trend line at the event time.
						markerPosition = trendItem.ScaleValue(data);
					}
					else
					{
						markerPosition = trendItem.NormalizedValueAtTime(eventList.eventtime);
					}

					DataPoint point = new DataPoint(tPos, markerPosition);

					if (eventList.Type == "Application.Write" ||
						eventList.Type == "User.Write" ||
						eventList.Type == "User.Write.Secured" ||
						eventList.Type == "User.Write.Verified")
					{
						toolTip = CreateEventToolTip(eventList);
						point.ToolTip = toolTip;
						point.MarkerImage = imageFilename;
						series.Points.Add(point);
					}
					else
					{
						point.MarkerImage = imageFilename;

						if (eventList.Type == "Alarm.Acknowledged")
						{
							// The acknowledge tooltip converts the UTC origination and event times
							// to local time. A missing duration, origination time or in-alarm flag
							// prints as empty.
							point.ToolTip = "Event Type : Acknowledged\r\n" + "Alarm: " +
											(eventList.Alarm_Condition != null ? eventList.Alarm_Condition : string.Empty) + "\r\n" + eventList.Comment +
											"\r\nUnacknowlege Duration : " +
											(eventList.Alarm_UnAckDurationMs.HasValue ? this.GetHumanizedTimeDuration(eventList.Alarm_UnAckDurationMs.Value) : string.Empty) + "\r\nAlarm Time: " +
											(!eventList.Alarm_OriginationTime.HasValue ? string.Empty : eventList.Alarm_OriginationTime.Value.ToLocalTime().ToString()) +
											"\r\nBy User: " + eventList.User_Name + "\r\nBy Account: " + eventList.User_Account + "\r\nFrom Node: " +
											eventList.Provider_NodeName + "\r\nIn Alarm: " +
											(eventList.Alarm_InAlarm.HasValue ? eventList.Alarm_InAlarm.Value.ToString() : string.Empty) +
											"\r\nTime: " + eventList.eventtime.ToLocalTime().ToString();
						}
						else
						{
							// In this tooltip, the event time is labelled as the clear time, and
							// the alarm duration is shown under "In Alarm".
							point.ToolTip = "Type : " + (eventList.Alarm_Condition != null ? eventList.Alarm_Condition : string.Empty) + "\r\nIn Alarm: " +
											(eventList.Alarm_DurationMs.HasValue ? GetHumanizedTimeDuration(eventList.Alarm_DurationMs.Value) : string.Empty) +
											"\r\nAlarm Time : " +
											(!eventList.Alarm_OriginationTime.HasValue ? string.Empty : eventList.Alarm_OriginationTime.Value.ToLocalTime().ToString()) +
											"\r\nClear Time: " +
											eventList.eventtime.ToLocalTime().ToString() + "\r\nLimit: " +
											(eventList.Alarm_LimitString != null ? eventList.Alarm_LimitString : string.Empty);
						}
						series.Points.Add(point);
					}
				}
			}
		}

		private double ParseStringValue(string stringValue, double alarmStValue)
		{
			// Text containing ':' is read as an invariant "g" TimeSpan and returned in total
			// seconds, so "1:30:00" gives 5400. If that parse fails, the value passed in is
			// returned unchanged.
			if (stringValue.Contains(':'))
			{
				try
				{
					alarmStValue = TimeSpan.ParseExact(stringValue, "g", System.Globalization.CultureInfo.InvariantCulture).TotalSeconds;
				}
				catch (FormatException e)
				{
					Logger.LogTrace(string.Format("{0}{1}", e.StackTrace, e.Message));
				}
			}
			else
			{
				// TryParse writes 0 on failure, so for plain text the passed-in value is replaced
				// by 0 rather than kept.
				double.TryParse(stringValue, out alarmStValue);
			}

			return alarmStValue;
		}

		private string CreateEventToolTip(TagEvent eventList)
		{
			string toolTip = string.Empty;

			// Only the four write types get a tooltip; any other type returns an empty string.
			switch (eventList.Type)
			{
			case "Application.Write":
				// "Application.Write" shows as "Application Write" once the dots are replaced.
				toolTip = "Event Type : " + eventList.Type.Replace('.', ' ') + "\r\n" + eventList.Comment + "\r\nNew Value : " +
						  eventList.ValueString + "\r\nOld Value : " + eventList.PreviousValueString + "\r\nTime : " +
						  eventList.eventtime.ToLocalTime().ToString();
				break;
			case "User.Write":
				toolTip = "Event Type : " + eventList.Type.Replace('.', ' ') + "\r\n" + eventList.Comment + "\r\nUser: " + eventList.User_Name +
						  "\r\n Account: " + eventList.User_Account + "\r\nNew Value : " + eventList.ValueString + "\r\nOld Value : " +
						  eventList.PreviousValueString + "\r\nFrom Node: " + eventList.Provider_NodeName + "\r\nTime : " +
						  eventList.eventtime.ToLocalTime().ToString();
				break;
			case "User.Write.Secured":
				toolTip = "Event Type : Secured Write" + "\r\n" + eventList.Comment + "\r\nUser: " + eventList.User_Name + "\r\nAccount: " +
						  eventList.User_Account + "\r\nNew Value : " + eventList.ValueString + "\r\nOld Value : " + eventList.PreviousValueString +
						  "\r\nFrom Node: " + eventList.Provider_NodeName + "\r\nTime : " + eventList.eventtime.ToLocalTime().ToString();
				break;
			case "User.Write.Verified":
				toolTip = "Event Type : Verified Write " + "\r\n" + eventList.Comment + "\r\nUser: " + eventList.User_Name + "\r\n Account: " +
						  eventList.User_Account + "\r\nVerifying User : " + eventList.Verifier_Name + "\r\nVerifying Account : " +
						  eventList.Verifier_Account + "\r\nNew Value : " + eventList.ValueString + "\r\nOld Value : " +
						  eventList.PreviousValueString + "\r\nFrom Node: " + eventList.Provider_NodeName + "\r\nTime : " +
						  eventList.eventtime.ToLocalTime().ToString();
				break;
			}

			return toolTip;
		}

		private Color GetSeverityColor(int severityCode, System.Drawing.Color PenColor)
		{
			// Codes that match none of the four severities keep the pen colour at alpha 153. The
			// named severities use fixed colours at alpha 0x5A or 0x99.
			Color Sevcolor = Color.FromArgb(153, PenColor);
			switch ((Severity)severityCode)
			{
			case Severity.Low:
				Sevcolor = Color.FromArgb(0x5A, 0xFF, 0x00, 0xFF); //Purple
				break;
			case Severity.Medium:
				Sevcolor = Color.FromArgb(0x99, Color.Blue);
				break;
			case Severity.High:
				Sevcolor = Color.FromArgb(0x99, Color.Yellow);
				break;
			case Severity.Critical:
				Sevcolor = Color.FromArgb(0x5A, Color.Red);
				break;
			}

			return Sevcolor;
		}

		/// <summary>
		/// The compact style for 31–100 events puts one circle image from the brand folder on each
		/// event. It calls FindAlarmsAndEvents before the loop because that call also refills the
		/// EventsList read below.
		/// </summary>
		private void CreateDotEventAndAlarmsSeries(aaTrendItem trendItem, DataSet eventDataset)
		{
			String tagName = string.Empty;
			tagName = !string.IsNullOrEmpty(trendItem.Tag.SourceTag) ? trendItem.Tag.SourceTag : trendItem.Tag.Name;

			List<Alarm> alarmList = FindAlarmsAndEvents(trendItem, eventDataset);

			Series eventSeries = CreateEventAnnoation(this, trendItem);

			String imageFile = "Circle.png";
			trendItem.EventAndAlarmSeries.Add(eventSeries);

			string secImgFile = string.Format("{0}", BrandHelper.Instance.BrandFolderPath + imageFile);

			foreach (TagEvent eventList in trendItem.EventsList)
			{
				// Events for another tag or namespace are skipped, and so are acknowledgements.
				// When the brand circle image fails validation, no marker is drawn at all.
				if (!eventList.Source_ProcessVariable.Equals(tagName, StringComparison.InvariantCultureIgnoreCase) ||
					!eventList.Namespace.Equals(trendItem.Tag.SourceServer, StringComparison.InvariantCultureIgnoreCase) ||
					!aaUtilities.ValidateImage(secImgFile) ||
					eventList.Type == "Alarm.Acknowledged")
				{
					continue;
				}

				if (eventList.Type == "Alarm.Set")
				{
					foreach (Alarm alarm in alarmList)
					{
						// Every alarm with the event's ID is marked at the first trend point
						// inside its span. When no point falls inside the span, nothing is added
						// for that alarm.
						if (alarm.eventID == eventList.eventID)
						{
							DataPoint point = null;

							foreach (aaTrendPoint trendPoint in trendItem.Points)
							{
								if (alarm.startTime <= trendPoint.When && trendPoint.When <= alarm.endTime)
								{
									point = new DataPoint(trendPoint.XValue, trendPoint.YValues[0]);
									break;
								}
							}

							if (point != null)
							{
								point.MarkerImage = string.Format("{0}", BrandHelper.Instance.BrandFolderPath + imageFile);
								eventSeries.Points.Add(point);
							}
						}
					}
				}
				else
				{
					if (!trendItem.NormalizedValueAtTimeForTrendItem(eventList.eventtime))
					{
						continue;
					}

					double data = 0.0d;
					double markerPosition = 0.0d;

					data = ParseStringValue(eventList.ValueString, data);
					double tPos = trendItem.ToNormalizedTime(eventList.eventtime);

					// Only write events get a y position from their value; any other type stays at
					// y = 0.
					if (eventList.Type == "Application.Write" ||
						eventList.Type == "User.Write" ||
						eventList.Type == "User.Write.Secured" ||
						eventList.Type == "User.Write.Verified")
					{
						markerPosition = trendItem.ScaleValue(data);
					}

					DataPoint point = new DataPoint(tPos, markerPosition);
					
					point.MarkerImage = string.Format("{0}", BrandHelper.Instance.BrandFolderPath + imageFile);
					eventSeries.Points.Add(point);
				}
			}
		}

		/// <summary>
		/// Adds pen-coloured copies of the trend inside each alarm span, at the normal pen width,
		/// named item name + "TrendSeries" + n. Together with the wider bands from
		/// UpdateAlarmsSeries, the line stays visible over them.
		/// </summary>
		private void DrawTrendSeriesOnAlarmSeries(aaTrendItem trendItem, DataSet eventDataset)
		{
			List<Alarm> alarmList = FindAlarmsAndEvents(trendItem, eventDataset);

			String seriesName = "TrendSeries";
			int iCount = 0;

			foreach (Alarm Alarmlist in alarmList)
			{
				iCount += 1;

				String uniqueAlarmSeriesName = trendItem.Name + seriesName + iCount.ToString();
				chartImplementation.Series.Add(uniqueAlarmSeriesName);
				Series series = chartImplementation.Series[uniqueAlarmSeriesName];
				series.ChartArea = DEFAULT_CHART_AREA;
				series.Color = trendItem.PenColor;
				series.MarkerSize = 5;
				series.Points.Clear();

				foreach (aaTrendPoint point in trendItem.Points)
				{
					// Times are compared here without dropping fractions of a second, unlike
					// UpdateAlarmsSeries. A point in the same second as an alarm's start or end
					// can therefore fall in one of the two series and not the other.
					if (Alarmlist.startTime <= point.When && point.When <= Alarmlist.endTime)
					{
						series.Points.AddXY(point.XValue, point.YValues[0]);
					}
				}

				series.ToolTip = CreateToolTipForAlarm(Alarmlist);
				series.BorderWidth = trendItem.PenWidth;
				series.Type = trendItem.Series.Type;
				series.MarkerColor = trendItem.PenColor;
				series.MarkerStyle = MarkerStyle.Circle;
				series.Enabled = true;
				trendItem.EventAndAlarmSeries.Add(series);
			}
		}

		#endregion Methods to Create, Draw Alarms and Events on Chart
		#endregion private Methods
	}
}
