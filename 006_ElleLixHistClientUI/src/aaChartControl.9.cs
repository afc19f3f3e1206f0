using System;
using System.Collections.Generic;
using System.Collections;

using System.Drawing.Imaging;
using System.Linq;
using System.Data;
using System.Data.SqlTypes;
using System.Management;                // For SystemType
using Microsoft.Win32;
using System.Runtime.InteropServices;   // For Marshal
using Dundas.Charting.WinControl;
using Database = ElleLix.HistClient.Database;
using Simulation = ElleLix.HistClient.UI.Simulation;
using Util = ElleLix.HistClient.Util;


namespace ElleLix.HistClient.UI
{
	public partial class aaChartControl :
		System.Windows.Forms.UserControl,
		ElleLix.HistClient.Util.ISupportsEdit,
		ElleLix.HistClient.Util.IUndoRedo, IChartControl, IWatermarkControl
	{

		private SortedList MakeDataRequests(ITrendItemImpl[] trendItems, DateTime startTime, DateTime endTime)
		{

			ElleLix.HistClient.Database.IServerBase currServer;

			SortedList requests = new SortedList();

			bool getNowValue = false;
			if (LiveMode)
			{
				// In live mode the "now" value is only wanted on the first live interval (count
				// 0).
				getNowValue = (m_liveModeIntervalCount == 0);
			}


			foreach (aaTrendItem trendItem in trendItems)
			{
				// Items with no tag, with a server that is missing or not logged on, or with tag
				// type aaPlotNone get no request at all.
				if (trendItem.Tag == null)
				{
					continue;
				}

				currServer = trendItem.Tag.Server;
				if (currServer == null || !currServer.LoggedOn)
				{
					continue;
				}
				if (trendItem.Tag.TypeAsTagType == Database.aaTagType.aaPlotNone)
				{
					continue;
				}

				DateTime serverEndTime;
				DateTime itemStartTime = trendItem.ComputeStartTime(startTime + trendItem.TimeOffset);
				DateTime itemEndTime = endTime + trendItem.TimeOffset;

                DateTime histServerTime = trendItem.Tag.Server.ServerTime;

				if (LiveMode && !trendItem.ItemMustRefreshLiveStartAndCycle)
				{
					if (getNowValue)
					{
						// compute the newest full cycle boundary timestamp that is older (or equal) to current start time
						DateTime currStartTime = StartTime;
						DateTime fullRefreshBoundary = trendItem.ItemNextFullRefreshStartTimeForLiveMode;
						bool stop = false;
						// Walk forward from the saved full-refresh boundary in whole cycles until
						// the next step would pass StartTime. The result is the newest boundary at
						// or before StartTime. For example, with a boundary of 10:00, a 5 minute
						// cycle and StartTime 10:12, it stops at 10:10 because 10:15 is past
						// 10:12. ItemLiveCycleTimeSpan must be positive or this loop never ends.
						while (!stop)
						{
							DateTime testNextFullCycle = fullRefreshBoundary + trendItem.ItemLiveCycleTimeSpan;
							if (testNextFullCycle > currStartTime)
							{
								stop = true;
							}
							else
							{
								fullRefreshBoundary = testNextFullCycle;
							}
						}
						itemStartTime = fullRefreshBoundary + trendItem.TimeOffset;
						trendItem.ItemNextFullRefreshStartTimeForLiveMode = fullRefreshBoundary;
					}
					if (trendItem.ItemMoveToNewStartTime)
					{
						// user has clicked REFRESH to the bookmarked next start time
						// and the end time is now greater than the "next cycle boundary" that was
						// previously bookmarked.
						// The new Start Time is validated by the server to always be older or equal
						// to the current server time. The result is that the new start time is equal to
						// a "next cycle boundary" and is more than start time of last fetch minus 1 cycle.
						// But, it may not be the very next contiguous "next cycle boundary".
						// We need to reestablish a new "next cycle boundary" that is older then the current end time.
						// At that point the data will be complete
						trendItem.ItemNextStartTimeForLiveMode = trendItem.ItemNextCycleBoundary;
						// but maybe there are more cycles that need to be added before the end time
						// so advance to contiguous cycles
						// and leave the active case in a valid state for the next refresh
						DateTime currEndTime = trendItem.ItemNextStartTimeForLiveMode;
						bool stop = false;
						// Advance from the new start in whole cycles to the last boundary at or
						// before itemEndTime. With a start of 10:10, a 5 minute cycle and an end
						// of 10:22, the boundary becomes 10:20. A positive cycle span is required
						// here too.
						while (!stop)
						{
							DateTime testNextCycle = currEndTime + trendItem.ItemLiveCycleTimeSpan;
							if (testNextCycle > itemEndTime)
							{
								stop = true;
							}
							else
							{
								currEndTime = testNextCycle;
							}
						}
						trendItem.ItemNextCycleBoundary = currEndTime;
						trendItem.ItemMoveToNewStartTime = false;
					}
					DateTime currCycleStartTime = m_nextStartTimeForLiveMode;
					// Only the cycle-based modes listed here start from the item's own bookmarked
					// cycle start. Every other mode uses the control-wide
					// m_nextStartTimeForLiveMode.
					switch (trendItem.ItemLastLiveRetrievalMode)
					{
						case Database.aaRetrievalMode.aaCyclic:
						case Database.aaRetrievalMode.aaInterpolated:
						case Database.aaRetrievalMode.aaBestFit:
						case Database.aaRetrievalMode.aaAverage:
						case Database.aaRetrievalMode.aaMinimum:
						case Database.aaRetrievalMode.aaMaximum:
						case Database.aaRetrievalMode.aaIntegral:
						case Database.aaRetrievalMode.aaCounter:
						case Database.aaRetrievalMode.aaValueState:
						case Database.aaRetrievalMode.aaRoundTrip:
							currCycleStartTime = trendItem.ItemNextStartTimeForLiveMode;
							break;
					}
					DateTime newItemStartTime = currCycleStartTime + trendItem.TimeOffset;
					// Keep the earlier of the two starts so an item whose cycle start lags still
					// fetches from its own cycle boundary and leaves no gap.
					if (newItemStartTime < itemStartTime)
					{
						// found a lagging tag whose cycle start time is older
						itemStartTime = newItemStartTime;
					}
				}

                // get new server time and adjust if SimTime not equal to Environment.Now
                if (Simulation.aaSimulationAccess.IsSimTime)
                {
                    // Under simulated time the simulator's server time bounds the request. If the
                    // item's start is past it, start and end both collapse to that time.
                    RefreshServerTimes();

                    // use simulator's server time
                    serverEndTime = m_simServerTime;

                    if (itemStartTime > serverEndTime)
                    {
                        itemStartTime = itemEndTime = serverEndTime;
                    }
                }

                int rowLimit = 0;
				int cycleCount = 0;
				int resolution = 0;
				ElleLix.HistClient.Database.aaRetrievalMode retrievalMode = Options.RetrievalMode;
				bool useUserDefinedQuery = false;

				string styleSelection = trendItem.ItemStyleSelection;
				string analogFilter = String.Empty;
				bool phantomFilter = false;
				if (currServer.IsVersion10Pt2OrHigher)
				{
					analogFilter = SetAnalogFilter(currServer,Options.AnalogFilter);
					phantomFilter = Options.PhantomFilter;
				}
				//
				// Does this item use an application style?
				//
				aaRetrievalStyle styleType = aaRetrievalStyle.Custom;
				aaRetrievalStyles.GetStyle(
					trendItem.ItemStyleLanguage, trendItem.ItemStyleLanguage,
					ref styleSelection, ref styleType);
				aaRetrievalStyle appSettingStyle = styleType;
				if (styleType == aaRetrievalStyle.AppSetting)
				{
					string appSettingStyleSelection = Options.StyleSelection;
					aaRetrievalStyles.GetStyle(
						trendItem.ItemStyleLanguage, trendItem.ItemStyleLanguage,
						ref appSettingStyleSelection, ref appSettingStyle);
					trendItem.ItemAnalogFilter = SetAnalogFilter(currServer,Options.AnalogFilter);
					if (appSettingStyle == aaRetrievalStyle.UserDefined)
					{
						useUserDefinedQuery = true;
						retrievalMode = GetRetrievalModeInUserQuery(Options.UserDefinedQuery);
						// This overwrites the shared option, so items processed later in this loop
						// start from the mode parsed out of the query.
						Options.RetrievalMode = retrievalMode;
						// Reset mode in the Option//
					}
				}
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

				// Precedence: with UseResolution set, resolution wins and cycleCount is cleared.
				// In live mode a cycle count is turned into a resolution. Otherwise a cycle count
				// is used and resolution is only filled in when no cycle count is set.
				if (Options.UseResolution)
				{
					cycleCount = 0;
					// auto resolution, if needed
					if (resolution == 0)
					{
						// resolution not been set set it now
						resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
					}
				}
				else if (LiveMode)
				{
					//
					// In real time, always use cycle-based retrieval (to avoid calculating an updated total resolution in live mode)
					//
					if (cycleCount > 0)
					{
						// user setting, use it
						resolution = CycleCountToResolution(cycleCount);
					}
					else
					{
						// auto resolution, use same technique as initial set up
						resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
					}
					cycleCount = 0;
				}
				else
				{
					resolution = 0;
					// use the cycle-count specified, or do an adequate auto setting if not currently set
					if (cycleCount == 0)
					{
						resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
					}
				}

				// Auto cycles override the choice above. The modes in the second group pass
				// m_nDemoModeMaxTimeInMinutes as the pixels-per-point argument, and the rest use 1
				// pixel.
				if (Options.UseAutoCycles)
				{
					// perform the appropriate auto setting cycle count processing
					cycleCount = 0;
					switch (retrievalMode)
					{
						case Database.aaRetrievalMode.aaCyclic:
						case Database.aaRetrievalMode.aaInterpolated:
						case Database.aaRetrievalMode.aaAverage:
						case Database.aaRetrievalMode.aaIntegral:
							resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
							break;
						case Database.aaRetrievalMode.aaBestFit:
						case Database.aaRetrievalMode.aaMinimum:
						case Database.aaRetrievalMode.aaMaximum:
						case Database.aaRetrievalMode.aaCounter:
						case Database.aaRetrievalMode.aaValueState:
						case Database.aaRetrievalMode.aaRoundTrip:
							resolution = AutoResolution(startTime, endTime, m_nDemoModeMaxTimeInMinutes);
							break;
						default:
							resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
							break;
					}
				}

				Database.aaInterpolationType interpolation = Options.InterpolationType;
				int timeDeadband = Options.TimeDeadband;
				double valueDeadband = Options.ValueDeadband;
				ElleLix.HistClient.Database.aaRetrievalVersion histVersion = Options.HistoryVersion;
				ElleLix.HistClient.Database.aaTimeStampRules timeStampRule = Options.TimeStampRule;
				ElleLix.HistClient.Database.aaQualityRules qualityRule = Options.QualityRule;
				ElleLix.HistClient.Database.aaStateCalculation stateCalculation = Options.StateCalculation;
				string state = Options.State;
				//
				// Does the item use a different style?
				//	
				bool getSummaryData = false;
				int summaryFrequency = 0;
				int movingAverageValues = 0;
				string userDefinedQuery = string.Empty;

				bool appSettingStyleSet = false;
				// Custom takes item values except where the item says to use the options.
				// XMLDefined takes all item values and then lets ResolveStyle override them.
				// UserDefined needs a query. AppSetting defers to the option-level style below.
				switch (styleType)
				{
					case aaRetrievalStyle.Custom:
						//
						// only the content when plotted is affected
						//
						if (trendItem.ItemRetrievalMode != Database.aaRetrievalMode.aaDefault)
						{
							retrievalMode = trendItem.ItemRetrievalMode;
						}
						else if (
							(!currServer.IsVersion9OrHigher) &&
							(retrievalMode != Database.aaRetrievalMode.aaCyclic &&
							retrievalMode != Database.aaRetrievalMode.aaDelta))
						{
							// Convert to cyclic for backward compatibility
							retrievalMode = Database.aaRetrievalMode.aaCyclic;
						}
						rowLimit = trendItem.ItemRowLimit;
						if (trendItem.ItemUseAutoCycles)
						{
							// perform the appropriate auto setting cycle count processing
							cycleCount = 0;
							switch (retrievalMode)
							{
								case Database.aaRetrievalMode.aaCyclic:
								case Database.aaRetrievalMode.aaInterpolated:
								case Database.aaRetrievalMode.aaAverage:
								case Database.aaRetrievalMode.aaIntegral:
									resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
									break;
								case Database.aaRetrievalMode.aaBestFit:
								case Database.aaRetrievalMode.aaMinimum:
								case Database.aaRetrievalMode.aaMaximum:
								case Database.aaRetrievalMode.aaCounter:
								case Database.aaRetrievalMode.aaValueState:
								case Database.aaRetrievalMode.aaRoundTrip:
									resolution = AutoResolution(startTime, endTime, m_nDemoModeMaxTimeInMinutes);
									break;
								default:
									resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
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
								// auto resolution, if needed
								if (resolution == 0)
								{
									// resolution not been set set it now
									resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
								}
							}
							else if (LiveMode)
							{
								//
								// In real time, always use cycle-based retrieval (to avoid calculating an updated total resolution in live mode)
								//
								if (cycleCount > 0)
								{
									// user setting, use it
									resolution = CycleCountToResolution(cycleCount);
								}
								else
								{
									// auto resolution, use same technique as initial set up
									resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
								}
								cycleCount = 0;
							}
							else
							{
								resolution = 0;
								// use the cycle-count specified, or do an adequate auto setting if not currently set
								if (cycleCount == 0)
								{
									resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
								}
							}
						}
						if (trendItem.ItemInterpolationType != Database.aaInterpolationType.aaUseRulesFromOptions)
						{
							interpolation = trendItem.ItemInterpolationType;
						}
						timeDeadband = trendItem.ItemTimeDeadband;
						valueDeadband = trendItem.ItemValueDeadband;
						histVersion = trendItem.ItemHistoryVersion;
						if (trendItem.ItemTimeStampRule != Database.aaTimeStampRules.aaUseRulesFromOptions)
						{
							timeStampRule = trendItem.ItemTimeStampRule;
						}
						if (trendItem.ItemQualityRule != Database.aaQualityRules.aaUseRulesFromOptions)
						{
							qualityRule = trendItem.ItemQualityRule;
						}
						if (trendItem.ItemStateCalculation != Database.aaStateCalculation.aaUseRulesFromOptions)
						{
							stateCalculation = trendItem.ItemStateCalculation;
						}
						state = trendItem.ItemState;

						if (currServer.IsVersion10Pt2OrHigher)
						{
							if (trendItem.ItemAnalogFilter != Database.aaAnalogFilter.aaAnalogFilterDefault.ToString())
							{
								analogFilter = SetAnalogFilter(currServer,trendItem.ItemAnalogFilter);
							}
							phantomFilter = trendItem.ItemPhantomFilter;
						}
						break;
					case aaRetrievalStyle.XMLDefined:
						retrievalMode = trendItem.ItemRetrievalMode;
						rowLimit = trendItem.ItemRowLimit;
						cycleCount = trendItem.ItemCycleCount;
						resolution = trendItem.ItemResolution;
						interpolation = trendItem.ItemInterpolationType;
						timeDeadband = trendItem.ItemTimeDeadband;
						valueDeadband = trendItem.ItemValueDeadband;
						histVersion = trendItem.ItemHistoryVersion;
						timeStampRule = trendItem.ItemTimeStampRule;
						qualityRule = trendItem.ItemQualityRule;
						stateCalculation = trendItem.ItemStateCalculation;
						state = trendItem.ItemState;
						analogFilter = SetAnalogFilter(currServer,trendItem.ItemAnalogFilter);
						ResolveStyle(
							trendItem,
							startTime, endTime,
							trendItem.ItemStyleSelection, trendItem.ItemStyleLanguage,
							ref retrievalMode, ref stateCalculation,
							ref cycleCount, ref resolution,
							ref getSummaryData, ref summaryFrequency, ref movingAverageValues);
						break;
					case aaRetrievalStyle.UserDefined:
						if (String.IsNullOrEmpty(trendItem.ItemUserDefinedQuery))
						{
							// A continue inside this switch moves on to the next trend item, so an
							// empty user query means no request for this item.
							continue;
						}
						useUserDefinedQuery = true;
						retrievalMode = GetRetrievalModeInUserQuery(trendItem.ItemUserDefinedQuery);
						trendItem.ItemRetrievalMode = retrievalMode;
						if (trendItem.ItemUseAutoCycles)
						{
							// perform the appropriate auto setting cycle count processing
							cycleCount = 0;
							switch (retrievalMode)
							{
								case Database.aaRetrievalMode.aaCyclic:
								case Database.aaRetrievalMode.aaInterpolated:
								case Database.aaRetrievalMode.aaAverage:
								case Database.aaRetrievalMode.aaIntegral:
									resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
									break;
								case Database.aaRetrievalMode.aaBestFit:
								case Database.aaRetrievalMode.aaMinimum:
								case Database.aaRetrievalMode.aaMaximum:
								case Database.aaRetrievalMode.aaCounter:
								case Database.aaRetrievalMode.aaValueState:
								case Database.aaRetrievalMode.aaRoundTrip:
									resolution = AutoResolution(startTime, endTime, m_nDemoModeMaxTimeInMinutes);
									break;
								default:
									resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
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
								// auto resolution, if needed
								if (resolution == 0)
								{
									// resolution not been set set it now
									resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
								}
							}
							else if (LiveMode)
							{
								//
								// In real time, always use cycle-based retrieval (to avoid calculating an updated total resolution in live mode)
								//
								if (cycleCount > 0)
								{
									// user setting, use it
									resolution = CycleCountToResolution(cycleCount);
								}
								else
								{
									// auto resolution, use same technique as initial set up
									resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
								}
								cycleCount = 0;
							}
							else
							{
								resolution = 0;
								// use the cycle-count specified, or do an adequate auto setting if not currently set
								if (cycleCount == 0)
								{
									resolution = AutoResolution(startTime, endTime, 1); // just 1 pixel
								}
							}
						}
						if (trendItem.ItemInterpolationType != Database.aaInterpolationType.aaUseRulesFromOptions)
						{
							interpolation = trendItem.ItemInterpolationType;
						}
						rowLimit = trendItem.ItemRowLimit;
						timeDeadband = trendItem.ItemTimeDeadband;
						valueDeadband = trendItem.ItemValueDeadband;
						histVersion = trendItem.ItemHistoryVersion;
						if (trendItem.ItemTimeStampRule != Database.aaTimeStampRules.aaUseRulesFromOptions)
						{
							timeStampRule = trendItem.ItemTimeStampRule;
						}
						if (trendItem.ItemQualityRule != Database.aaQualityRules.aaUseRulesFromOptions)
						{
							qualityRule = trendItem.ItemQualityRule;
						}
						if (trendItem.ItemStateCalculation != Database.aaStateCalculation.aaUseRulesFromOptions)
						{
							stateCalculation = trendItem.ItemStateCalculation;
						}
						state = trendItem.ItemState;
						userDefinedQuery = trendItem.ItemUserDefinedQuery;
						break;
					case aaRetrievalStyle.AppSetting:
						// uses same mode as server option, do nothing
						appSettingStyleSet = true;
						break;
				}

				// Resolve the option-level style a second time, because the item only said to
				// follow the application setting.
				if (appSettingStyleSet)
				{
					// If we've fallen through to this case, then it means that an AppSetting style was set. So, the trend should
					// check the style that is set at the Option level.
					styleSelection = Options.StyleSelection;
					styleType = aaRetrievalStyle.Custom;
					aaRetrievalStyles.GetStyle(
						trendItem.ItemStyleLanguage, trendItem.ItemStyleLanguage,
						ref styleSelection, ref styleType);

					switch (styleType)
					{
						case aaRetrievalStyle.Custom:
							// Only servers at version 9 or higher but below 10.2 get these
							// adjustments. There, "Contained" state calculations fall back to the
							// default and round trip becomes cyclic.
							if ((trendItem.Tag.Server.IsVersion10Pt2OrHigher || !trendItem.Tag.Server.IsVersion9OrHigher))
							{
								break;
							}
							switch (retrievalMode)
							{
								case Database.aaRetrievalMode.aaValueState:
									if (stateCalculation.ToString().Contains("Contained"))
									{
										stateCalculation = Database.aaStateCalculation.aaDefault;
									}
									break;
								case Database.aaRetrievalMode.aaRoundTrip:
									retrievalMode = Database.aaRetrievalMode.aaCyclic;
									break;
							}
							break;
						case aaRetrievalStyle.XMLDefined:
							ResolveStyle(
								trendItem,
								startTime, endTime,
								styleSelection, trendItem.ItemStyleLanguage,
								ref retrievalMode, ref stateCalculation,
								ref cycleCount, ref resolution,
								ref getSummaryData, ref summaryFrequency, ref movingAverageValues);
							break;
						case aaRetrievalStyle.UserDefined:
							if (String.IsNullOrEmpty(Options.UserDefinedQuery))
							{
								// Without an option-level query the item is skipped, as in the
								// item-level case.
								continue;
							}
							userDefinedQuery = Options.UserDefinedQuery;
							break;
						case aaRetrievalStyle.AppSetting:
							//
							// should never happen, but just in case, do nothing
							//
							ElleLix.Diagnostics.Logger.LogWarning("Retrieval style of the item is AppSetting, at option level.");
							break;
					}
				}
				//
				// Need to validate and adjust mode and parameters for DAS SDK server
				//
				if (!trendItem.Tag.Server.IsVersion9OrHigher && !getSummaryData)
				{
					// modify AfHistTrend protocol legacy use to be compatible with server
					//
					if (appSettingStyleSet)
					{
						switch (trendItem.Tag.TypeAsTagType)
						{
							case Database.aaTagType.aaAnalog:
								retrievalMode = Database.aaRetrievalMode.aaCyclic;
								if (Options.EnableDeltaRetrieval)
								{
									// well, covert legacy appsetting calc
									// check if we can use delta
									if (TimeSpan.TotalMinutes < Options.MaxMinutesForDeltaAnalog)
									{
										retrievalMode = Database.aaRetrievalMode.aaDelta;
									}
								}
								break;
							case Database.aaTagType.aaDiscrete:
								retrievalMode = Database.aaRetrievalMode.aaCyclic;
								if (Options.EnableDeltaRetrieval)
								{
									// well, covert legacy appsetting calc
									// check if we can use delta
									if (TimeSpan.TotalMinutes < Options.MaxMinutesForDeltaDiscrete)
									{
										retrievalMode =
											Database.aaRetrievalMode.aaDelta;
									}
								}
								break;
							default:
								retrievalMode = Database.aaRetrievalMode.aaDelta;
								break;
						}
						// This covers cyclic retrieval with neither a cycle count nor a
						// resolution.
						if (retrievalMode == Database.aaRetrievalMode.aaCyclic &&
							cycleCount == 0 && resolution == 0)
						{
							// Specify a reasonable resolution so that hist server
							// doesn't default to cyclic with unbelievable CycleCount
							resolution = AutoResolution(startTime, endTime, 5);
						}
						timeStampRule = Database.aaTimeStampRules.aaDefault;
					}
				}
				// Scatter plots forced to raw data drop any summary settings on both the locals
				// and the item.
				if (IsXYScatterPlotChartType && AlwaysUseFullForXYScatterPlots)
				{
					// If AlwaysUseFullForXYScatterPlots is TRUE, the trend wants the native/"raw" 
					// data from historian. Therefore we need to:
					// Set retrieval mode to Delta (for pre 9 server), and Full for 9+
					// Always retrieve the values, and ignore the summary
					retrievalMode = Database.aaRetrievalMode.aaDelta;
					if (trendItem.Tag.Server.IsVersion9OrHigher)
					{
						retrievalMode = Database.aaRetrievalMode.aaFull;
					}
					getSummaryData = false;
					cycleCount = 0;
					summaryFrequency = 0;
					trendItem.ItemGetSummaryData = false;
					trendItem.ItemSummaryFrequency = 0;
				}

				// Within delta, full and slope, switching modes keeps the live start and cycle.
				// Switching from one of those to any other mode forces the live start and cycle to
				// be rebuilt.
				if (LiveMode)
				{
					bool blockSummaryChange = false;
					if (!trendItem.ItemMustRefreshLiveStartAndCycle)
					{
						switch (trendItem.ItemLastLiveRetrievalMode)
						{
							case Database.aaRetrievalMode.aaDelta:
							case Database.aaRetrievalMode.aaFull:
							case Database.aaRetrievalMode.aaSlope:
								if (retrievalMode != trendItem.ItemLastLiveRetrievalMode)
								{
									// the mode would have us issue a new complete set of live mode parameters
									switch (retrievalMode)
									{
										case Database.aaRetrievalMode.aaDelta:
										case Database.aaRetrievalMode.aaFull:
										case Database.aaRetrievalMode.aaSlope:
											blockSummaryChange = true;
											// ok to re-use all the current live parameters
											break;
										default:
											trendItem.ItemMustRefreshLiveStartAndCycle = true;
											// user has changed mode from a non cycle based retrieval to something else
											// We need to reestablish things to start over from a new start time
											// for fetching the rest of the complete contents of the span
											break;
									}
									trendItem.ItemLastLiveRetrievalMode = retrievalMode;
									// bookmark the mode for the next mode change
								}
								else
								{
									// same mode, the current live parameters remain valid
									blockSummaryChange = true;
								}
								break;
							default:
								if (retrievalMode != trendItem.ItemLastLiveRetrievalMode)
								{
									// the mode will not require use of new start time, just remember it
									// for use when change is from full/raw to other modes or
									// a mix of other modes
									trendItem.ItemLastLiveRetrievalMode = retrievalMode;
								}
								break;
						}
					}
					// blockSummaryChange means the current live parameters stay valid, so the
					// cycle bookkeeping is left alone.
					if (!blockSummaryChange)
					{
						if (trendItem.ItemMustRefreshLiveStartAndCycle)
						{
							trendItem.ItemLastLiveRetrievalMode = retrievalMode;
							// A resolution of 0 means the request is cycle-count based, so the
							// cycle span comes from the count.
							int resCalc = resolution;
							if (resCalc == 0)
							{
								resCalc = CycleCountToResolution(cycleCount);
							}
							double milliSec = resCalc;
							// aaData uses the server's clock to compute the values that are returned.
							// The elapsed time specified here is assumed to be consistent with that clock
							trendItem.ItemLiveCycleTimeSpan = TimeSpan.FromMilliseconds(milliSec);
							trendItem.ItemNextStartTimeForLiveMode = StartTime;
							trendItem.ItemNextFullRefreshStartTimeForLiveMode = StartTime;
							DateTime testNextCycle = StartTime;
							bool stop = false;
							// Seed the live bookkeeping from the visible window. The boundary is
							// the last whole cycle end at or before EndTime. With StartTime 09:00,
							// EndTime 09:17 and a 5 minute cycle, it is 09:15.
							while (!stop)
							{
								DateTime cycleEnd = testNextCycle + trendItem.ItemLiveCycleTimeSpan;
								if (cycleEnd > EndTime)
								{
									stop = true;
								}
								else
								{
									testNextCycle = cycleEnd;
								}
							}
							trendItem.ItemNextCycleBoundary = testNextCycle;
							trendItem.ItemMustRefreshLiveStartAndCycle = false;
						}
						// Once the window end reaches the bookmarked boundary, flag the item so
						// the next pass moves its start to that boundary (see the
						// ItemMoveToNewStartTime block above).
						if (itemEndTime >= trendItem.ItemNextCycleBoundary)
						{
							// a complete cycle must always be retrieved during auto refreshes
							trendItem.ItemMoveToNewStartTime = true;
						}
					}

					// always use cached timestamps for live streaming trend.
					timeStampRule = Database.aaTimeStampRules.aaCached;
				}

				//
				// Set up Event Table (AE) parameters
				//	
				bool getAccessAlarmEvents = Options.AlarmsEventsEnabled && (
					retrievalMode == Database.aaRetrievalMode.aaBestFit ||
					retrievalMode == Database.aaRetrievalMode.aaFull ||
					retrievalMode == Database.aaRetrievalMode.aaDelta);
                var historianServer = currServer as Database.aaServer;
                bool eventDataAvailable = (historianServer != null) && (historianServer.EventBlockStorageStatus);

				if (getAccessAlarmEvents && trendItem.Visible && eventDataAvailable)
				{
					// The alarm request uses the plain window shifted by the item offset, not the
					// live-adjusted itemStartTime.
					aaTrendDataRequest.Add(
						requests, trendItem,
						startTime + trendItem.TimeOffset, endTime + trendItem.TimeOffset,
						true /* Only required when alarms/events enabled*/);
				}
				//
				// fill in the results to be plotted for this item
				//
				if (useUserDefinedQuery)
				{
					// A cycle count in a user-defined query is sent as a resolution.
					if (cycleCount > 0 && resolution == 0)
					{
						resolution = CycleCountToResolution(cycleCount);
					}

					aaTrendDataRequest.Add(
						requests, trendItem,
						itemStartTime,
						itemEndTime,
						retrievalMode,
						rowLimit, cycleCount, resolution,
						interpolation, // mix bag of rule defaults
						timeDeadband, valueDeadband, histVersion, timeStampRule,
						qualityRule, stateCalculation, state,
						userDefinedQuery,
						false);
				}
				else
				{
					aaTrendDataRequest.Add(
						requests, trendItem,
						itemStartTime,
						itemEndTime,
						retrievalMode,
						rowLimit, cycleCount, resolution,
						interpolation, // mix bag of rule defaults
						timeDeadband, valueDeadband, histVersion, timeStampRule,
						qualityRule, stateCalculation, state,
						analogFilter, phantomFilter,
						getSummaryData, summaryFrequency, movingAverageValues,
						false);
				}
			} // for each tag in the specified list...
			return requests;
		}

		private string SetAnalogFilter(Database.IServerBase itemServer, string analogFilter)
		{
			// fix to include DOTNOW() in which we wanted raw if hist server is old. 
			if(String.Equals(analogFilter, Database.aaAnalogFilter.aaAnalogFilterDotnow + "()", StringComparison.CurrentCultureIgnoreCase) &&
				itemServer.ServerVersion <= new Version(11, 6, 8000, 0))			
			{
				analogFilter = Database.aaAnalogFilter.aaAnalogFilterNone.ToString();
			}
			return analogFilter;
		}

		/// <summary>
		/// Add data to trend item once the data has been retrieved for the trend
		/// </summary>
		private void DrawFetchedData()
		{
			Action drawData = () =>
				{
					if (m_RTTrendControlMode)
					{
						if (m_TrendContainer != null)
						{
							SortedList dataSetList = m_TrendContainer.GetDataSetForTrend();

							if (dataSetList != null)
							{
								DrawLiveData(ref dataSetList);
							}
						}
					}
					else
					{
						try
						{
							chartImplementation.BeginInit();
                            if (!RTTrendControlMode && UpdatingTrendFromRefresh)
                            {
                                // On a refresh outside RT mode the existing points are cleared so
                                // the new data replaces them.
                                ResetPoints();
                            }
							DrawRequestedData(m_requests);
							SetTimeAxisLabels();
							InvalidateDisplay = true;
							chartImplementation.EndInit();
							// Annotations are fetched after EndInit, for the current StartTime to
							// EndTime.
							AnnotationsList.RetrieveAnnotations(StartTime, EndTime);
						}
						catch (Exception ex)
						{
							ElleLix.Diagnostics.Logger.LogWarning("Unable to perform DrawFetchedData, Error :-" + ex.ToString());
						}
						finally
						{
							// The finally block restores the cursor and clears InUpdateCycle even
							// when drawing throws.
							if (UpdatingTrendFromRefresh)
							{
								UpdatingTrendFromRefresh = false;
								// restore the normal mouse cursor
								SetMouseCursorBackToNormal();
							}
							InUpdateCycle = false;
						}
					}
				};
			if (chartImplementation != null)
			{
				// Off the UI thread the draw is queued with BeginInvoke and runs later. Exceptions
				// from the queued draw do not reach the callers' try blocks. With no
				// chartImplementation nothing is drawn.
				if (chartImplementation.InvokeRequired)
				{
					chartImplementation.BeginInvoke(drawData);
				}
				else
				{
					drawData();
				}
			}
		}

		private void TrendContainer_OnDataSetForTrendFetched(object sender, EventArgs e)
		{
			try
			{
				// Exceptions raised synchronously are logged here and never reach the event
				// source.
				DrawFetchedData();
			}
			catch (Exception ex)
			{
				ElleLix.Diagnostics.Logger.LogError(" Error in TrendContainer_OnDataSetForTrendFetched = " + ex.ToString());
			}
		}

		/// <summary>
		/// This function figures out the appropriate resolution setting
		/// to use so that there is an appropriate data density. This
		/// is expressed as the number of pixels in each step measurement
		/// along the X-axis.
		/// </summary>
		/// <remarks>
		///   Dependencies: A valid time range needs to be set on the X-axis.
		///</remarks>
		/// <param name="startTime">
		/// Session start time.
		/// <para></para>
		/// </param>
		/// <param name="endTime">
		/// Session end time.
		/// <para></para>
		/// </param>
		/// <param name="pixels">
		/// The number of pixels allotted for each data point loaded.
		/// <para></para>
		/// </param>
		/// <returns>
		/// The number of milliseconds spanning across spacingInPixels on the 
		/// control, scaling to be between 2 and Integer.MAX_VALUE.
		/// <para></para>
		/// </returns>
		private int AutoResolution(DateTime startTime, DateTime endTime, int pixels)
		{
			double plotingAreaWidth = 0;
			// A collapsed control (under 2 px in either direction) falls back to the saved plot
			// width so the resolution is not based on a near-zero width.
			if (chartImplementation.Width < 2 || chartImplementation.Height < 2)
			{
				plotingAreaWidth = SavedPlotAreaWidth;
			}
			else
			{
				plotingAreaWidth = PlotAreaWidth;
			}
			// Milliseconds per point are span / plot width * pixels, and the + 0.5 rounds to the
			// nearest value. One hour (3,600,000 ms) over 720 px at 1 pixel gives 5000. A negative
			// result, as from a reversed range, becomes int.MaxValue. Every result is at least 2.
			int tempVar = (int)(((((endTime.Subtract(startTime)).TotalMilliseconds) / plotingAreaWidth * pixels) + 0.5));
			if (tempVar < 0)
			{
				tempVar = int.MaxValue;
			}
			tempVar = Math.Max(2, tempVar);
			return tempVar;
		}

		/// <summary>
		/// Return the RetrievalMode, ComputationMode, CycleCount and Resolution 
		/// for the given retrieval style.
		/// </summary>
		private void ResolveStyle(
			aaTrendItem trendItem,
			DateTime startTime, DateTime endTime,
			string styleName, string styleLanguage,
			ref Database.aaRetrievalMode retrievalMode,
			ref Database.aaStateCalculation stateCalc,
			ref int cycleCount, ref int resolution,
			ref bool getSummaryData,
			ref int summaryFrequency, ref int movingAverageValues)
		{
			ElleLix.HistClient.Database.IServerBase itemServer = trendItem.Tag.Server;
			TimeSpan ts = endTime - startTime;
			int serverLevel = 9; // default server level
			if (!itemServer.IsVersion9OrHigher)
			{
				serverLevel = 8;
			}
			else if (itemServer.IsVersion10Pt2OrHigher)
			{
				// ver 10.2+ server
				serverLevel = 10;
			}
			Database.aaTagType tagType = trendItem.Tag.TypeAsTagType;
			ArrayList parameterList = new ArrayList();
			// Clear the summary outputs on both the locals and the item before searching, so a
			// style that no longer yields summary data leaves no stale flag on the item.
			getSummaryData = false;
			summaryFrequency = 0;
			movingAverageValues = 0;
			trendItem.ItemGetSummaryData = false;
			trendItem.ItemSummaryFrequency = 0;
			if (aaRetrievalStyles.GetParameterList(
					styleName, styleLanguage,
					serverLevel, ts, tagType,
					ref parameterList))
			{
				bool operationApplied = false;
				int listCount = parameterList.Count;
				// The first parameter set that applies wins. A summary entry applies only when the
				// server reports summary data at that resolution, otherwise the search moves on.
				// If none applies, retrievalMode, stateCalc, cycleCount and resolution keep the
				// caller's values.
				for (int i = 0; (i < listCount) && !operationApplied; i++)
				{
					aaRetrievalParameters parameters = ((aaRetrievalParameters)parameterList[i]);
					if (parameters != null)
					{
						int referenceResolution = parameters.Resolution;
						if (referenceResolution == 0)
						{
							// A style entry with neither Resolution nor Pixels gets 5 pixels per
							// point.
							if (parameters.Pixels == 0)
							{
								referenceResolution = AutoResolution(startTime, endTime, 5);
							}
							else
							{
								referenceResolution = AutoResolution(startTime, endTime, parameters.Pixels);
							}
						}
						if (!parameters.GetSummaryData)
						{
							retrievalMode = parameters.RetrievalMode;
							// Servers below level 9 take only cyclic or delta, so every other mode
							// is mapped to cyclic.
							if (serverLevel == 8 && // pre 9 server
								retrievalMode != Database.aaRetrievalMode.aaCyclic &&
								retrievalMode != Database.aaRetrievalMode.aaDelta)
							{
								retrievalMode = Database.aaRetrievalMode.aaCyclic;
							}
							stateCalc = parameters.StateCalc;
							cycleCount = 0;
							resolution = referenceResolution;
							movingAverageValues = parameters.MovingAverageValues;
							// A moving average is requested as cycle-based retrieval, so the
							// resolution is turned into a cycle count and cleared.
							if (movingAverageValues > 0)
							{
								cycleCount = CycleCountFromResolution(resolution);
								resolution = 0;
							}
							operationApplied = true;
						}
						else if (itemServer.SummaryDataAvailable(
									startTime, endTime, trendItem.Tag.Name, referenceResolution))
						{
							retrievalMode = parameters.RetrievalMode;
							stateCalc = parameters.StateCalc;
							cycleCount = 0;
							resolution = 0;
							getSummaryData = true;
							summaryFrequency = referenceResolution;
							trendItem.ItemGetSummaryData = true;
							trendItem.ItemSummaryFrequency = summaryFrequency;
							operationApplied = true;
						}
					}
				}
			}
		}

		public void DrawRequestedData(SortedList requests)
		{
			if (requests == null)
			{
				throw new ArgumentNullException("requests");
			}
			// Draw only data retrieved therefore
			// multiple retrievals can exist in requests.
			m_TotalEvent = 0;

			List<aaTrendDataRequest> AlarmEventDataRequestList;

			//
			// A lag in processing due to thread safety issues was causing
			// last marker (event type) data to be returned after the new value
			// so first draw all non-Alarm & Event data and then 
			// the marker data.
			//
			
			foreach (aaTrendDataRequest request in requests.Values)
			{
				// Only completed value requests are drawn here. A user-defined query is drawn only
				// when the data set holds every column it needs to plot.
				if (!request.IsAlarmEventEnabled && request.RetrieveCompleted &&
					(!request.UseUserDefinedQuery ||
					IsAllPlottingColumnsAvailable(request.DataSet, request.UserDefinedQuery)))
				{
					foreach (aaTrendItem trendItem in request.TrendItems)
					{
						int resolution = request.Resolution;
						int cycleCount = request.CycleCount;
						Database.aaRetrievalMode mode = request.RetrievalMode;
						aaTrendItem item = trendItem;

						// Old alarm and event series are removed before new values are added.
						RemoveAlarmsAndEventSeries(trendItem);

						if (request.UseUserDefinedQuery)
						{
							GetUserDefinedQueryPlotingParameter(
								request.DataSet, ref item, ref resolution, ref cycleCount, ref mode,
								request.TrendItems.Count);
							// due to proper handling #26163 no need to verify wether plotting column 
							// exists in response or not
						}
						// AddData always gets a time step, so a cycle-count request is converted
						// first.
						if (resolution == 0)
						{
							resolution = CycleCountToResolution(cycleCount);
						}

						// coordinate between server time in the retrieve property and the startTime/endTime used to 
						// organize the time axis
						trendItem.AddData(
							request.DataSet, StartTime.Add(item.TimeOffset), request.EndTime, request.ServerTime,
							mode, resolution);
					}
				}
			}

			AlarmEventDataRequestList = new List<aaTrendDataRequest>();

			foreach (aaTrendDataRequest request in requests.Values)
			{
				if (request.RetrieveCompleted)
				{
					if (request.IsAlarmEventEnabled)
					{
						// counts all alarm set/application write/user write/user secured write/user verified write 
						// events as a valid event count
                        TotalEvent = TotalEvent + request.AlarmDataSet.Tables[0].AsEnumerable().Where(
                            row => (row.Field<string>("Type") == "Alarm.Set" ||
                                    row.Field<string>("Type") == "Application.Write" ||
                                    row.Field<string>("Type") == "User.Write" ||
                                    row.Field<string>("Type") == "User.Write.Secured" ||
                                    row.Field<string>("Type") == "User.Write.Verified")
                            ).Count();
						AlarmEventDataRequestList.Add(request);
					}
					else
					{
						DrawTrendData(request);
					}
				}
			}

			// Alarm markers are drawn last and only outside RT mode, so they land after all value
			// series.
			if (!RTTrendControlMode)
			{
               DrawTrendAlarmData(AlarmEventDataRequestList); 
			}

			// Colors are set once all data is in. The selected item also re-announces whether it
			// is out of range.
			SetTrendItemColors(requests);
		}

		private void SetTrendItemColors(SortedList requests)
		{
			foreach (aaTrendDataRequest request in requests.Values)
			{
				if (!request.IsAlarmEventEnabled && request.RetrieveCompleted)
				{
					foreach (aaTrendItem trendItem in request.TrendItems)
					{
						trendItem.SetPointColors();

						if (SelectedItem == trendItem)
						{
							AnnunciateOutOfRange();
						}
					}
				}
			}
		}

		private void DrawTrendData(aaTrendDataRequest request)
		{
			foreach (aaTrendItem trendItem in request.TrendItems)
			{
				int resolution = request.Resolution;
				int cycleCount = request.CycleCount;
				Database.aaRetrievalMode mode = request.RetrievalMode;
				aaTrendItem item = trendItem;
				if (request.UseUserDefinedQuery)
				{
					GetUserDefinedQueryPlotingParameter(
						request.DataSet, ref item, ref resolution, ref cycleCount, ref mode,
						request.TrendItems.Count);
					// due to proper handling #26163 no need to verify wether plotting column 
					// exists in response or not
				}
				// A user-defined query can change the item, mode, resolution and cycle count
				// before drawing.
				DrawTrendData(item, request.ServerTime, request.EndTime, mode, cycleCount, resolution);
			}
		}

	}

}
