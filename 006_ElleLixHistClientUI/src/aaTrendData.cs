/*
 * Builds DataView tables from a chart control's trend items and annotations so they can be shown
 * as grids. TrendDataView gathers every point of each visible item into one long table sorted by
 * time, server and name. NarrowDataView copies that table without the item column, and
 * WideDataView pivots it into one row per timestamp with one column per visible item.
 * AnnotationsView and StatisticsView build their own tables directly, and StatisticsView computes
 * per-item summary figures from each item's points. All tables use column names read once in the
 * static constructor, and the trend's HierarchicalNameSelected flag decides whether a
 * hierarchical-name or a tag-name column appears.
 */
namespace ElleLix.HistClient.UI
{
   using System;
   using System.Collections;
   using System.Data;
   using System.ComponentModel;

   using ArchestrA.Diagnostics;
   using ElleLix.HistClient.Database;
   using ElleLix.HistClient.Util;

   /// <summary>
   /// This class is being used to hold all of working data for a chart control.
   /// The implementation allows the configuration to be used to determine what data should be displayed.
   /// </summary>
   internal class aaTrendData
   {
      /// <summary>
      /// Localized names that serve both as DataTable column names and inside Sort expressions, so
      /// rows must be read back by these same fields, as NarrowDataView and WideDataView do.
      /// </summary>
      private static readonly string s_dateTimeColumn;
      private static readonly string s_valueColumn;
      private static readonly string s_qualityColumn;
      private static readonly string s_serverNameColumn;
      private static readonly string s_tagNameColumn;
      private static readonly string s_hierarchicalNameColumn;
      private static readonly string s_hiddenAnnotationColumn;
      private static readonly string s_typeColumn;
      private static readonly string s_contentColumn;
      private static readonly string s_userColumn;
      private static readonly string s_createdOnColumn;
      private static readonly string s_minimumColumn;
      private static readonly string s_dateTimeAtMinimumColumn;
      private static readonly string s_maximumColumn;
      private static readonly string s_dateTimeAtMaximumColumn;
      private static readonly string s_averageColumn;
      private static readonly string s_standardDeviationColumn;
      private static readonly string s_samplesColumn;
      private static readonly string s_rangeColumn;
      private static readonly string s_timeSpanColumn;
      private static readonly string s_startTimeColumn;
      private static readonly string s_endTimeColumn;
      /// <summary>
      /// Holds the column where TrendDataView stores the aaTrendItem object itself, which
      /// WideDataView uses to find each row's target column.
      /// </summary>
      private static readonly string s_trendItemColumn;

      /// <summary>
      /// Kept after construction because SetRowAnnotation reads the private and public annotation
      /// labels through it on every call.
      /// </summary>
      private static aaLocalizer s_localizer;

      /// <summary>
      /// Initializes the localized column names of the aaTrendData class.
      /// </summary>
      static aaTrendData()
      {
         s_localizer = aaLocalizer.GetLocalizer("ArchestrA.HistClient.UI.TrendObjectLocalization");
         s_localizer = aaLocalizer.GetLocalizer("ArchestrA.HistClient.UI.TrendObjectLocalization");
         s_dateTimeColumn = s_localizer.GetString("aaTrendData_dateTimeColumn");
         s_valueColumn = s_localizer.GetString("aaTrendData_valueColumn");
         s_qualityColumn = s_localizer.GetString("aaTrendData_qualityColumn");
         s_serverNameColumn = s_localizer.GetString("aaTrendData_serverNameColumn");
         s_tagNameColumn = s_localizer.GetString("aaTrendData_tagNameColumn");
         s_hierarchicalNameColumn = s_localizer.GetString("aaTrendData_hierarchicalNameColumn");
         s_hiddenAnnotationColumn = s_localizer.GetString("aaTrendData_hiddenAnnotationColumn");
         s_typeColumn = s_localizer.GetString("aaTrendData_typeColumn");
         s_contentColumn = s_localizer.GetString("aaTrendData_contentColumn");
         s_userColumn = s_localizer.GetString("aaTrendData_userColumn");
         s_createdOnColumn = s_localizer.GetString("aaTrendData_createdOnColumn");
         s_minimumColumn = s_localizer.GetString("aaTrendData_minimumColumn");
         s_dateTimeAtMinimumColumn = s_localizer.GetString("aaTrendData_dateTimeAtMinimumColumn");
         s_maximumColumn = s_localizer.GetString("aaTrendData_maximumColumn");
         s_dateTimeAtMaximumColumn = s_localizer.GetString("aaTrendData_dateTimeAtMaximumColumn");
         s_averageColumn = s_localizer.GetString("aaTrendData_averageColumn");
         s_standardDeviationColumn = s_localizer.GetString("aaTrendData_standardDeviationColumn");
         s_samplesColumn = s_localizer.GetString("aaTrendData_samplesColumn");
         s_rangeColumn = s_localizer.GetString("aaTrendData_rangeColumn");
         s_timeSpanColumn = s_localizer.GetString("aaTrendData_timeSpanColumn");
         s_startTimeColumn = s_localizer.GetString("aaTrendData_startTimeColumn");
         s_endTimeColumn = s_localizer.GetString("aaTrendData_endTimeColumn");
         // Unlike the other names, this one is a fixed string rather than a resource lookup.
         s_trendItemColumn = "TRENDITEM";
      }

      /// <summary>
      /// Call NarrowView to return a view that shows the datestamp, then servername, tagname, value and quality.
      /// </summary>
      /// <param name="trend">Refer to the aaChartControl trend.</param>
      /// <returns>Returns data view.</returns>
      public static DataView NarrowDataView(aaChartControl trend)
      {
         // Copies each row of TrendDataView into a new table in the view's sorted order and leaves
         // out the trend-item column. The name column follows the same HierarchicalNameSelected
         // choice that TrendDataView made, so the copy reads the column it writes.
         using (DataTable tempTable = new DataTable())
         {
            DataView trendDataView = TrendDataView(trend);

            tempTable.Columns.Add(s_dateTimeColumn, typeof(DateTime));
            if (trend.HierarchicalNameSelected)
            {
               tempTable.Columns.Add(s_hierarchicalNameColumn, typeof(string));
            }
            else
            {
               tempTable.Columns.Add(s_tagNameColumn, typeof(string));
            }

            tempTable.Columns.Add(s_serverNameColumn, typeof(string));
            // Typed as object, so each copied cell keeps whatever TrendDataView stored, including
            // a missing value from an empty point.
            tempTable.Columns.Add(s_valueColumn, System.Type.GetType("System.Object"));
            tempTable.Columns.Add(s_qualityColumn, typeof(string));

            foreach (DataRowView drv in trendDataView)
            {
               DataRow row = tempTable.NewRow();
               row[s_dateTimeColumn] = drv[s_dateTimeColumn];

               if (trend.HierarchicalNameSelected)
               {
                  row[s_hierarchicalNameColumn] = drv[s_hierarchicalNameColumn];
               }
               else
               {
                  row[s_tagNameColumn] = drv[s_tagNameColumn];
               }

               row[s_serverNameColumn] = drv[s_serverNameColumn];
               row[s_valueColumn] = drv[s_valueColumn];
               row[s_qualityColumn] = drv[s_qualityColumn];

               tempTable.Rows.Add(row);
            }

            return tempTable.DefaultView;
         }
      }

      /// <summary>
      /// Call WideView to create a view with one column per visible trend item.
      /// Based on the selections a transformed view is created of the trend's data. An empty data view if no data is available.
      /// </summary>
      /// <param name="trend">Refer to the aaChartControl trend.</param>
      /// <returns>Returns data view.</returns>
      public static DataView WideDataView(aaChartControl trend)
      {
         using (DataTable tempTable = new DataTable())
         {
            DataView trendDataView = TrendDataView(trend);

            // The first column is the timestamp; one column per visible item follows, and each
            // pivoted row fills them.
            tempTable.Columns.Add(s_dateTimeColumn, typeof(DateTime));

            // Hashtable used to determine whether more than one server exists and adjust
            // the tag name accordingly.
            Hashtable hashServers = new Hashtable();
            foreach (aaTrendItem item in trend.Items)
            {
               // Keyed by server name, so each distinct server counts once, and invisible items
               // count too. When all items share one server, the captions show just the tag or
               // hierarchical name; otherwise they show item.Name. With no items the count is 0
               // and singleServer is false.
               hashServers[item.Tag.Server.Name] = item;
            }

            bool singleServer = (hashServers.Count == 1);

            foreach (aaTrendItem item in trend.Items)
            {
               if (item.Visible)
               {
                  // The column is named by the item's UniqueID, the key later read from each
                  // source row's stored item, so cell lookups never depend on captions. Only
                  // visible items get a column, which matches TrendDataView emitting rows only for
                  // visible items.
                  using (DataColumn dataColumn = new DataColumn(item.UniqueID, typeof(string)))
                  {
                     // The hierarchical caption is used only when the server's
                     // IsVersion10Pt2OrHigher is true; otherwise the plain tag name is used,
                     // mirroring TrendDataView.
                     if ((trend.HierarchicalNameSelected) && item.Tag.Server.IsVersion10Pt2OrHigher)
                     {
                        dataColumn.Caption = singleServer ? item.Tag.HierarchicalName : item.Name;
                     }
                     else
                     {
                        dataColumn.Caption = singleServer ? item.Tag.Name : item.Name;
                     }

                     dataColumn.DefaultValue = string.Empty;
                     tempTable.Columns.Add(dataColumn);
                  }
               }
            }

            // Pivot step: the source is sorted by time first, so rows with equal timestamps are
            // adjacent. A new output row starts whenever the timestamp changes, and the previous
            // row is added at that moment. Example: A=5 at t1, B=7 at t1 and A=6 at t2 give two
            // rows, t1 with A=5 and B=7, and t2 with A=6 and B at its column default.
            DateTime lastWhen = DateTime.MinValue;
            DataRow dataRow = null;

            foreach (DataRowView drv in trendDataView)
            {
               // Each TrendDataView row sets this cell from point.When, so the cast to DateTime
               // has a value to unbox.
               DateTime when = (DateTime)drv.Row[s_dateTimeColumn];
               if (when.CompareTo(lastWhen) != 0)
               {
                  if (dataRow != null)
                  {
                     tempTable.Rows.Add(dataRow);
                  }

                  dataRow = tempTable.NewRow();
                  dataRow[s_dateTimeColumn] = when;

                  lastWhen = when;
               }

               string name = string.Empty;
               if (trend.HierarchicalNameSelected)
               {
                  name = (string)drv.Row[s_hierarchicalNameColumn];
               }
               else
               {
                  name = (string)drv.Row[s_tagNameColumn];
               }

               string servername = (string)drv.Row[s_serverNameColumn];
               // The stored aaTrendItem's UniqueID names the column created above for that item.
               string columnName = ((aaTrendItem)drv.Row[s_trendItemColumn]).UniqueID;

               object objectValue = drv.Row[s_valueColumn];

               dataRow[columnName] = objectValue;

               // DefaultValue only affects rows created later by NewRow, so this carries each
               // column's latest state forward. After a DBNull value, that item's cell in the next
               // timestamps starts as DBNull until a value arrives; otherwise it starts as an
               // empty string.
               if (System.DBNull.Value != objectValue)
               {
                  tempTable.Columns[columnName].DefaultValue = string.Empty;
               }
               else
               {
                  tempTable.Columns[columnName].DefaultValue = DBNull.Value;
               }
            }

            // The last group is never closed by a timestamp change, so it is added here. With no
            // source rows, dataRow stays null and the table has only its columns.
            if (dataRow != null)
            {
               tempTable.Rows.Add(dataRow);
            }

            return tempTable.DefaultView;
         }
      }

      /// <summary>
      /// Call TrendDataView to creates a data view based on the trend's data. An empty data view if no data is available.
      /// </summary>
      /// <param name="trend">Refer to the aaChartControl trend.</param>
      /// <returns>Returns dataview.</returns>
      private static DataView TrendDataView(aaChartControl trend)
      {
         // Builds the long table with one row per point of each visible item, added in item order.
         // Ordering comes only from the view's Sort below, so callers must iterate the returned
         // view, not its table, to see rows by time.
         using (DataTable tempTable = new DataTable())
         {
            tempTable.Columns.Add(s_dateTimeColumn, typeof(DateTime));

            if (trend.HierarchicalNameSelected)
            {
               tempTable.Columns.Add(s_hierarchicalNameColumn, typeof(string));
            }
            else
            {
               tempTable.Columns.Add(s_tagNameColumn, typeof(string));
            }

            tempTable.Columns.Add(s_serverNameColumn, typeof(string));
            tempTable.Columns.Add(s_valueColumn, typeof(string));
            tempTable.Columns.Add(s_qualityColumn, typeof(string));
            tempTable.Columns.Add(s_trendItemColumn, typeof(aaTrendItem));

            foreach (aaTrendItem item in trend.Items)
            {
               if (item.Visible)
               {
                  DateTime startTime;
                  DateTime endTime;
                  // Every point in the returned list becomes a row, including empty points, whose
                  // value comes back null from GetValueCheckedForDiscrete.
                  ArrayList points = item.GetPoints(true, out startTime, out endTime);
                  foreach (aaTrendPoint point in points)
                  {
                     DataRow row = tempTable.NewRow();
                     row[s_dateTimeColumn] = point.When;
                     row[s_serverNameColumn] = item.Tag.Server.Name;
                     if (trend.HierarchicalNameSelected)
                     {
                        // For servers whose IsVersion10Pt2OrHigher is false, the hierarchical
                        // column gets the plain tag name, so it is still filled for them.
                        if (item.Tag.Server.IsVersion10Pt2OrHigher)
                        {
                           row[s_hierarchicalNameColumn] = item.Tag.HierarchicalName;
                        }
                        else
                        {
                           row[s_hierarchicalNameColumn] = item.Tag.Name;
                        }
                     }
                     else
                     {
                        row[s_tagNameColumn] = item.Tag.Name;
                     }

                     row[s_valueColumn] = GetValueCheckedForDiscrete(item, point);
                     row[s_qualityColumn] = point.GetFormattedQuality();
                     // Storing the item object lets WideDataView map each row to its item's column
                     // without matching on names.
                     row[s_trendItemColumn] = item;

                     tempTable.Rows.Add(row);
                  }
               }
            }

            DataView trendDataView = tempTable.DefaultView;
            if (trend.HierarchicalNameSelected)
            {
               // Time sorts first so equal timestamps are adjacent, which WideDataView's grouping
               // needs. Server and then name break ties, giving a fixed order within one
               // timestamp.
               trendDataView.Sort = s_dateTimeColumn + " ASC," + s_serverNameColumn + " ASC," + s_hierarchicalNameColumn + " ASC";
            }
            else
            {
               trendDataView.Sort = s_dateTimeColumn + " ASC," + s_serverNameColumn + " ASC," + s_tagNameColumn + " ASC";
            }

            return trendDataView;
         }
      }

      /// <summary>
      /// Create a view based upon the trend's annotations.
      /// </summary>
      /// <param name="trend">Refer to the aaChartControl trend.</param>
      /// <returns>Returns annotation data view.</returns>
      internal static DataView AnnotationsView(aaChartControl trend)
      {
         // Adds one row per annotation in trend.AnnotationsList.Points, in list order.
         // SetRowAnnotation receives the same hierarchical flag that shaped the columns, so the
         // columns it writes exist.
         using (DataTable tempTable = new DataTable())
         {
            tempTable.Columns.Add(s_typeColumn, typeof(string));

            if (trend.HierarchicalNameSelected)
            {
               tempTable.Columns.Add(s_hierarchicalNameColumn, typeof(string));
               // In hierarchical mode the visible name column holds a string and the annotation
               // object sits in a separate column. In tag mode the tag-name column itself holds
               // the aaTrendAnnotation object, so code that reads the annotation back must pick
               // the column by mode.
               tempTable.Columns.Add(s_hiddenAnnotationColumn, typeof(aaTrendAnnotation));
            }
            else
            {
               tempTable.Columns.Add(s_tagNameColumn, typeof(aaTrendAnnotation));
            }

            tempTable.Columns.Add(s_serverNameColumn, typeof(string));
            tempTable.Columns.Add(s_contentColumn, typeof(string));
            tempTable.Columns.Add(s_userColumn, typeof(string));
            tempTable.Columns.Add(s_dateTimeColumn, typeof(DateTime));
            tempTable.Columns.Add(s_createdOnColumn, typeof(DateTime));

            foreach (aaTrendAnnotation trendAnnotation in trend.AnnotationsList.Points)
            {
               DataRow row = tempTable.NewRow();
               SetRowAnnotation(row, trendAnnotation, trend.HierarchicalNameSelected);
               tempTable.Rows.Add(row);
            }

            return tempTable.DefaultView;
         }
      }

      /// <summary>
      /// Sets the row annotation.
      /// </summary>
      /// <param name="row">Refer to the parameter row.</param>
      /// <param name="trendAnnotation">Refer to the parameter trendAnnotation.</param>
      /// <param name="hierarchicalNameSelected">Refer to the parameter hierarchicalNameSelected.</param>
      internal static void SetRowAnnotation(DataRow row, aaTrendAnnotation trendAnnotation, bool hierarchicalNameSelected)
      {
         // Expects a row from a table shaped like AnnotationsView's for the same flag. Any
         // exception, such as a missing column or a null Tag, is logged and swallowed, which
         // leaves the row partly filled; AnnotationsView still adds that row.
         try
         {
            // The type label is fetched from the localizer on each call, choosing the private or
            // the public string.
            row[s_typeColumn] = trendAnnotation.IsPrivate ? s_localizer.GetString("aaTrendData_privateAnnotation") : s_localizer.GetString("aaTrendData_publicAnnotation");

            if (hierarchicalNameSelected)
            {
               if (trendAnnotation.Tag.Server.IsVersion10Pt2OrHigher)
               {
                  row[s_hierarchicalNameColumn] = trendAnnotation.Tag.HierarchicalName;
               }
               else
               {
                  row[s_hierarchicalNameColumn] = trendAnnotation.Tag.Name;
               }

               row[s_hiddenAnnotationColumn] = trendAnnotation;
            }
            else
            {
               row[s_tagNameColumn] = trendAnnotation;
            }

            row[s_serverNameColumn] = trendAnnotation.Tag.Server.Name;
            row[s_contentColumn] = trendAnnotation.Text;
            row[s_userColumn] = trendAnnotation.User;
            row[s_dateTimeColumn] = trendAnnotation.When;
            row[s_createdOnColumn] = trendAnnotation.WhenCreated;
         }
         catch (Exception exception)
         {
            Logger.LogError("Exception in SetRowAnnotation : " + exception.Message);
         }
      }

      /// <summary>
      /// Creates a view based upon the trend's statistics.
      /// </summary>
      /// <param name="trend">Refer to the aaChartControl trend.</param>
      /// <returns>Returns statistics view data.</returns>
      public static DataView StatisticsView(aaChartControl trend)
      {
         // Produces one row per visible item that summarizes the points GetPoints(false, ...)
         // returns. Unlike TrendDataView it passes false, and the start and end times it gets back
         // feed the time-span columns.
         using (DataTable tempTable = new DataTable())
         {
            tempTable.Columns.Add(s_typeColumn, typeof(string));
            if (trend.HierarchicalNameSelected)
            {
               tempTable.Columns.Add(s_hierarchicalNameColumn, typeof(string));
            }
            else
            {
               tempTable.Columns.Add(s_tagNameColumn, typeof(string));
            }

            tempTable.Columns.Add(s_serverNameColumn, typeof(string));
            tempTable.Columns.Add(s_samplesColumn, typeof(int));
            tempTable.Columns.Add(s_minimumColumn, typeof(string));
            tempTable.Columns.Add(s_dateTimeAtMinimumColumn, typeof(DateTime));
            tempTable.Columns.Add(s_maximumColumn, typeof(string));
            tempTable.Columns.Add(s_dateTimeAtMaximumColumn, typeof(DateTime));
            tempTable.Columns.Add(s_averageColumn, typeof(double));
            tempTable.Columns.Add(s_standardDeviationColumn, typeof(double));
            tempTable.Columns.Add(s_rangeColumn, typeof(double));
            tempTable.Columns.Add(s_timeSpanColumn, typeof(TimeSpan));
            tempTable.Columns.Add(s_startTimeColumn, typeof(DateTime));
            tempTable.Columns.Add(s_endTimeColumn, typeof(DateTime));

            foreach (aaTrendItem item in trend.Items)
            {
               if (item.Visible)
               {
                  DataRow row = tempTable.NewRow();

                  DateTime startTime;
                  DateTime endTime;

                  ArrayList points = item.GetPoints(false, out startTime, out endTime);

                  row[s_typeColumn] = item.Tag.Type;

                  if (trend.HierarchicalNameSelected)
                  {
                     if (item.Tag.Server.IsVersion10Pt2OrHigher)
                     {
                        row[s_hierarchicalNameColumn] = item.Tag.HierarchicalName;
                     }
                     else
                     {
                        row[s_hierarchicalNameColumn] = item.Tag.Name;
                     }
                  }
                  else
                  {
                     row[s_tagNameColumn] = item.Tag.Name;
                  }

                  row[s_serverNameColumn] = item.Tag.Server.Name;

                  // Samples is set even when there are zero points. In that case only the type,
                  // name, server, sample and time cells are filled, and the statistic cells stay
                  // DBNull.
                  row[s_samplesColumn] = points.Count;
                  if (points.Count > 0)
                  {
                     // Minimum, maximum and range are computed only for Analog, Message and
                     // Undefined tag types; other types keep only samples and times.
                     if (item.Tag.TypeAsTagType == aaTagType.Analog || item.Tag.TypeAsTagType == aaTagType.Message || item.Tag.TypeAsTagType == aaTagType.Undefined)
                     {
                        aaTrendPoint minimumPoint = aaTrendPoint.GetMinimumPoint(points);
                        row[s_minimumColumn] = GetValueCheckedForDiscrete(item, minimumPoint);
                        row[s_dateTimeAtMinimumColumn] = minimumPoint.When;

                        aaTrendPoint maximumPoint = aaTrendPoint.GetMaximumPoint(points);
                        row[s_maximumColumn] = GetValueCheckedForDiscrete(item, maximumPoint);
                        row[s_dateTimeAtMaximumColumn] = maximumPoint.When;
                        // Range subtracts the numeric Value of the two points and formats the
                        // result with the item's ValueFormattingString; for example, a maximum of
                        // 80 and a minimum of 20 give 60 as a string.
                        row[s_rangeColumn] = (maximumPoint.Value - minimumPoint.Value).ToString(item.ValueFormattingString);

                        // Average and standard deviation are computed only for Analog and
                        // Undefined, which leaves Message out.
                        if (item.Tag.TypeAsTagType == aaTagType.Analog || item.Tag.TypeAsTagType == aaTagType.Undefined)
                        {
                           double sum = 0;
                           foreach (aaTrendPoint point in points)
                           {
                              sum = sum + point.Value;
                           }

                           // points.Count is above zero in this branch, so the division is
                           // defined; for example, values 2, 4 and 6 sum to 12 and average 4.
                           double average = sum / points.Count;
                           row[s_averageColumn] = average;

                           double deviation = 0;
                           // This is the sample standard deviation, dividing by Count - 1, so it
                           // needs at least two points; with one point the cell stays DBNull.
                           // Continuing the example, the squared deviations 4, 0 and 4 sum to 8, 8
                           // / 2 = 4, and the square root is 2.
                           if (points.Count > 1)
                           {
                              foreach (object elt in points)
                              {
                                 double local = (((aaTrendPoint)elt).Value) - average;
                                 deviation = deviation + (local * local);
                              }

                              row[s_standardDeviationColumn] = Math.Sqrt(deviation / (points.Count - 1));
                           }
                        }
                     }
                  }

                  // Computed as endTime minus startTime as reported by GetPoints, and set for
                  // every visible item regardless of tag type or point count.
                  row[s_timeSpanColumn] = endTime - startTime;
                  row[s_startTimeColumn] = startTime;
                  row[s_endTimeColumn] = endTime;

                  tempTable.Rows.Add(row);
               }
            }

            return tempTable.DefaultView;
         }
      }

      /// <summary>
      /// Gets the value checked for discrete.
      /// </summary>
      /// <param name="trendItem">Refer to the parameter trendItem.</param>
      /// <param name="point">Refer to the parameter point.</param>
      /// <returns>return the string value.</returns>
      private static string GetValueCheckedForDiscrete(aaTrendItem trendItem, aaTrendPoint point)
      {
         // Empty points yield null, so the cell gets no value. Otherwise the point formats itself
         // and is told whether the trend's DiscreteLogDisplay option is AssociatedMessages. Both
         // TrendDataView and the minimum and maximum cells of StatisticsView use this.
         if (point.Empty)
         {
            return null;
         }
         else
         {
            return point.GetFormattedValue(trendItem.Trend.OptionsInternal.DiscreteLogDisplay == aaDiscreteLogEnum.AssociatedMessages);
         }
      }
   }
}
