using System;
using System.Collections;
using System.Drawing;
using System.Text;

using Dundas.Charting.WinControl;

using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
   /// <summary>
   /// Represents a historical target region whose time, high, and low data points are stored in
   /// instances of aaTrendTargetRegionTriplet.
   /// </summary>
   public class aaTrendTargetRegion : aaTargetRegion
   {
      /// <summary>
      /// Returns the element name for the class.
      /// </summary>
      protected override string XmlElementName
      {
         get
         {
            return "triplet";
         }
      }

      /// <summary>
      /// Returns a fully initialized instance identical to the caller.
      /// </summary>
      /// <returns>An instance identical to this instance.</returns>
      public override aaTargetRegion CreateInstance()
      {
         return new aaTrendTargetRegion();
      }

      /// <summary>
      /// Returns a new instance of a derived aaTargetRegionElement.
      /// </summary>
      /// <returns>Element.</returns>
      protected override ITargetRegionElement CreateElement()
      {
         return new aaTrendTargetRegionTriplet();
      }

      /// <summary>
      /// Performs the process of looking at a matrix of strings and detemining the time
      /// and decimal separator from those values.
      /// </summary>
      /// <param name="data">2-dimensional array of strings.</param>
      /// <param name="decimalSeparator">on input, contains a guess for the decimal separator; on
      /// output, the refined decimal separator, or the input separator if a better result
      /// is not determined.</param>
      /// <param name="timeSeparator">on input, contains a guess for the time separator; on
      /// output, the refined time separator, or the input separator if a better result
      /// is not determined.</param>
      protected override void DetermineSeparators(string[,] data, ref char decimalSeparator,
         ref char timeSeparator)
      {
         Hashtable maximumColonFrequencies = new Hashtable();
         Hashtable maximumSeparatorFrequencies = new Hashtable();

         // Columns 1, 2 (value columns) are where the decimal separator appears
         // in a csv input when using periods, such as:
         // 2004-01-01 00:00:00,10.5,20
         aaCSVParser.ExamineColumnForSeparators(data, 1, maximumColonFrequencies,
            maximumSeparatorFrequencies);

         aaCSVParser.ExamineColumnForSeparators(data, 2, maximumColonFrequencies,
            maximumSeparatorFrequencies);

         // Parse the string times to determine the separator from the statistics
         decimalSeparator = aaCSVParser.DetermineDecimalSeparator(maximumColonFrequencies,
            maximumSeparatorFrequencies, decimalSeparator);

         // Frequencies are cleared so the time column statistics are not mixed with the counts
         // from the value columns.
         maximumColonFrequencies.Clear();
         maximumSeparatorFrequencies.Clear();

         // Column 0 is where the time separator appears when using periods, such as:
         // 2004.01.01:00.00.00,10.5,20
         aaCSVParser.ExamineColumnForSeparators(data, 0, maximumColonFrequencies,
            maximumSeparatorFrequencies);

         // Parse the string times to determine the separator from the statistics
         timeSeparator = aaCSVParser.DetermineTimeSeparator(maximumColonFrequencies,
            maximumSeparatorFrequencies, decimalSeparator, timeSeparator);
      }

      /// <summary>
      /// Gets the number of columns of data in the target region.
      /// </summary>
      public override int NumberOfColumns
      {
         get
         {
            return s_columnNames.Length;
         }
      }

      /// <summary>
      /// Gets the column names of the target region data.
      /// </summary>
      /// <returns>A string array of the column names of the target region data</returns>
      public override String[] GetColumnNames()
      {
         return s_columnNames;
      }

      /// <summary>
      /// Gets the prompts for editing the columns of the target region data.
      /// </summary>
      /// <returns>Prompts for editing the columns of the target region data.</returns>
      public override String[] GetColumnEditingPrompts()
      {
         return s_columnPrompts;
      }

      /// <summary>
      /// Draws the historical target region's data points.  Note that the XML
      /// data must be normalized between [0,1].  If your XML file is not normalized,
      /// then you must normalize it yourself programmatically since no normalization
      /// is performed in the UI.
      /// </summary>
      /// <param name="g">Graphics object.</param>
      /// <param name="item">Trend object.</param>
      public override void Draw(ChartGraphics g, ITrendItemImpl item)
      {
         if (g == null)
         {
            throw new ArgumentNullException("g");
         }

         // A non-aaTrendItem item makes itemTemp null, and the brush creation then throws.
         aaTrendItem itemTemp = item as aaTrendItem;
         using (Brush brush = new SolidBrush(itemTemp.TargetRegionColor))
         {
            g.FillPolygon(brush, GetPoints(itemTemp));
         }
      }

      /// <summary>
      /// Returns an array of polygon points to draw the historical target region.
      /// </summary>
      private PointF[] GetPoints(aaTrendItem item)
      {
         // The polygon goes along the highs left to right, then back along the lows right to left.
         // Two triplets A and B give A.high, B.high, B.low, A.low.
         PointF[] polygon = new PointF[this.Count * 2];

         int i = -1;
         int j = polygon.Length;
         foreach (aaTrendTargetRegionTriplet triplet in this.Elements)
         {
            float time = (float)item.ToXPixelValue(triplet.Time);
            polygon[++i] = new PointF(time, (float)item.ToYPixelValue(triplet.High));
            polygon[--j] = new PointF(time, (float)item.ToYPixelValue(triplet.Low));
         }

         return polygon;
      }

      /// <summary>
      /// Annunciates excursions of historical data points beyond the historical data.
      /// This method works differently for pen data points, which do not have ToolTips
      /// that are aaTrendPoints.  As such, it is implemented completely separately.
      /// </summary>
      /// <param name="item">Trend item.</param>
      /// <param name="bRestoreColor">true means that the colors of the points
      /// should be restored, false otherwise.</param>
      public override void AnnunciateExcursions(ITrendItemImpl item, bool bRestoreColor)
      {
         aaTrendItem trendItem = item as aaTrendItem;
         // Triplet times are offsets from the reference time, so each point time is converted to
         // the same kind of offset.
         DateTime startTime = trendItem.Trend.TimeRangePicker.ReferenceTimeUTC;

         int index = 0;
         aaPenProperties priorTrendItemPen = null;
         bool bReplaceExistingPen = trendItem.InternalTrendType != aaTrendType.PenData;
         // Points are assumed to be in time order. The index only moves forward and is never reset
         // between points.
         foreach (aaTrendPoint point in trendItem.Points)
         {
            TimeSpan pointTime = point.When - startTime;
            for (; ; )
            {
               // Points after the last triplet are outside the region. They take the prior pen
               // once and are then restored.
               if (index >= this.Count)
               {
                  if (priorTrendItemPen != null && bReplaceExistingPen)
                  {
                     // Use the original color since trend item has no target region pen to specify
                     SetColorFromPen(point, priorTrendItemPen);
                     priorTrendItemPen = null;
                  }
                  else if (bRestoreColor)
                  {
                     point.Pen = null;
                  }
                  break;
               }
               else if (index == 0)
               {
                  // Points before the first triplet are never annunciated.
                  if (pointTime < Triplet(0).Time)
                  {
                     if (bRestoreColor)
                     {
                        point.Pen = null;
                     }
                     break;
                  }
                  index++;
               }
               else
               {
                  // The point lies between triplets index-1 and index, and the band is
                  // interpolated across that segment.
                  if (pointTime < Triplet(index).Time)
                  {
                     aaPenProperties pen = SetExcursionColor(index, point, pointTime);
                     // For pen-data items the pen is always applied, even when it is null. Null
                     // restores the normal colour.
                     if (pen == null && bReplaceExistingPen)
                     {
                        if (priorTrendItemPen != null)
                        {
                           SetColorFromPen(point, priorTrendItemPen);
                           priorTrendItemPen = null;
                        }
                        else if (bRestoreColor)
                        {
                           point.Pen = null;
                        }
                     }
                     else
                     {
                        SetColorFromPen(point, pen);
                        priorTrendItemPen = pen;
                     }
                     break;
                  }
                  index++;
               }
            }
         }
      }

      /// <summary>
      /// Returns the triplet at the given element index.
      /// </summary>
      private aaTrendTargetRegionTriplet Triplet(int elementIndex)
      {
         return (aaTrendTargetRegionTriplet)this.Elements[elementIndex];
      }

      /// <summary>
      /// Sets the Color of an excursion point.
      /// </summary>
      /// <returns>The pen that was used to paint the point, or null if none was set.</returns>
      private aaPenProperties SetExcursionColor(int elementIndex, aaTrendPoint point, TimeSpan pointTime)
      {
         aaTrendTargetRegionTriplet left = Triplet(elementIndex - 1);
         aaTrendTargetRegionTriplet right = Triplet(elementIndex);

         // Linear position between the two triplets. For example, times 0 and 100 with the point
         // at 25 give 0.25. Equal triplet ticks divide by zero, which yields infinity or NaN.
         double fraction = (double)(pointTime.Ticks - left.Ticks) / (right.Ticks - left.Ticks);
         double low = left.Low + fraction * (right.Low - left.Low);
         double high = left.High + fraction * (right.High - left.High);

         // Low and High may be entered in either order, so they are swapped here before the
         // comparison.
         Order(ref low, ref high);
         if (point.Value > high)
         {
            return new aaPenProperties(point.Trend.TargetRegionExcursionColor, 1, System.Drawing.Drawing2D.DashStyle.Solid);
         }
         else if (point.Value < low)
         {
            return new aaPenProperties(point.Trend.TargetRegionExcursionColor, 1, System.Drawing.Drawing2D.DashStyle.Solid);
         }
         return null;
      }

      /// <summary>
      /// Swaps low and high if they are in reverse order.
      /// </summary>
      private static void Order(ref double low, ref double high)
      {
         if (high < low)
         {
            double swap = high;
            high = low;
            low = swap;
         }
      }

      /// <summary>
      /// Sets the Color of a point if there is a pen for excursion.
      /// </summary>
      private static void SetColorFromPen(aaTrendPoint p, aaPenProperties pen)
      {
         // A null pen restores the item's normal colour through the Pen setter.
         if (pen != null)
         {
            p.Color = pen.Color;
            p.MarkerColor = p.Color;
         }
         else
         {
            // Restore the normal color
            p.Pen = null;
         }
      }

      private static aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");

      /// <summary>
      /// The column order is time, low, high, and NumberOfColumns depends on this array length.
      /// </summary>
      private static string[] s_columnNames = new string[] {
            // Column names for the table
            s_localizer.GetString("aaTrendTargetRegion_TimeColumnName"),
            s_localizer.GetString("aaTrendTargetRegion_LowColumnName"),
            s_localizer.GetString("aaTrendTargetRegion_HighColumnName")
      };

      private static string[] s_columnPrompts = new string[] {
            // Column prompts for the table
            s_localizer.GetString("aaTrendTargetRegion_TimeColumnPrompt"),
            s_localizer.GetString("aaTrendTargetRegion_LowColumnPrompt"),
            s_localizer.GetString("aaTrendTargetRegion_HighColumnPrompt")
      };
   }
}
