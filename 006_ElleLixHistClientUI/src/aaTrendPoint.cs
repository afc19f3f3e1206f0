using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using Dundas.Charting.WinControl;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
   /// <summary>
   /// aaTrendPoint is a Dundas DataPoint. When used, its value is converted to a unit time between 0 and 1.
   /// </summary>
   public class aaTrendPoint : DataPoint, ITrendPoint
   {
      /// <summary>
      /// Constructor used for historical data.
      /// </summary>
      /// <param name="item">The trend item this point is associated with.</param>
      /// <param name="startTime">When this sample started in time (zero if it is the aggregate of a contiguous pixel zone)
      /// or simply when the value occured.</param>
      /// <param name="value">The value.</param>
      /// <param name="textValue">Enumeration text for discrete tags.</param>
      /// <param name="quality">The quality of this sample.</param>
      /// <param name="qualityDetail">Additional quality aspects.</param>
      /// <param name="parameters">Parameters aspect from the quality.</param>
      /// <param name="source">Identifies the source of this sample.</param>
      /// <param name="inSqlQuality">For delta points, indicates whether the quality was sufficiently optimal in
      /// the raw data from SQL to handle this point as a true delta point.</param>
      public aaTrendPoint(aaTrendItem item, DateTime startTime, object value, object textValue,
                          int quality, int inSqlQuality, int qualityDetail, int parameters, aaSource source)
      {
         if (item == null)
         {
            throw new ArgumentNullException("item");
         }
         if (textValue == null)
         {
            throw new ArgumentNullException("textValue");
         }

         // Null item and textValue are rejected before anything is stored, so every later member
         // can dereference m_trendItem without a check.
         m_trendItem = item;
         m_when = startTime;

         if (DBNull.Value != value)
         {
            m_value = Convert.ToDouble(value);
         }
         
         // A DBNull textValue is the signal for an empty sample. In that case the numeric value
         // from line 52 is kept but no type-specific handling runs.
         if (DBNull.Value != textValue)
         {
            // Once in a while the tag is not configured in Pensieve.  For example, if pensieve.exe is not
            // running.  Or possibly if the user has just entered a runtime tagname into a trend and the item
            // has not yet been resolved.
            if (item.Tag != null)
            {
               // Handle quality for historical data
               switch (item.Tag.TypeAsTagType)
               {
                  case aaTagType.Analog:
                     if (DBNull.Value != value)
                     {
                        m_value = Convert.ToDouble(value);
                     }
                     break;

                  case aaTagType.Discrete:
                     if (DBNull.Value != value)
                     {
                        m_value = Convert.ToDouble(value);
                     }
                     break;

                  case aaTagType.String:
                     // For string tags, the fixed y axis value is used, but not for position during playback.
                     m_value = item.FixedPosition;
                     // During playback a string tag is plotted at its real numeric value rather
                     // than at the fixed row position. A DBNull value keeps the fixed row
                     // position.
                     if ((m_trendItem.LastRetrievalMode == aaRetrievalMode.PlaybackContinuous ||
                          m_trendItem.LastRetrievalMode == aaRetrievalMode.PlaybackDiscrete) &&
                         DBNull.Value != value)
                     {
                        m_value = Convert.ToDouble(value);
                     }

                     m_textValue = textValue.ToString();
                     break;

                  // Digital events are always drawn at the item's fixed position, whatever value
                  // arrived.
                  case aaTagType.DigitalEvent:
                     m_value = item.FixedPosition;
                     m_textValue = textValue.ToString();
                     break;

                  case aaTagType.MessageEvent:
                     // May be DBNull (Uninitialized).
                     if (DBNull.Value != value)
                     {
                        m_value = Convert.ToDouble(value);
                     }
                     m_textValue = textValue.ToString();
                     break;
                  default:
                     if (DBNull.Value != value)
                     {
                        m_value = Convert.ToDouble(value);
                     }
                     m_textValue = textValue.ToString();
                     break;
               }
               // Quality fields are only copied when the tag is known or in live mode. Otherwise
               // they keep their defaults of zero.
               m_quality = quality;
               m_inSqlQuality = inSqlQuality;
               m_qualityDetail = qualityDetail;
               m_parameters = parameters;
               m_source = source;
            }
            else if(Trend.RTTrendControlMode)
            {
               // local charting engine receives REALDATA..if tag configuration is not available it assumes TT_Analog and proceeds with data plotting.
               m_value = Convert.ToDouble(value);
               m_quality = quality;
               m_inSqlQuality = inSqlQuality;
               m_qualityDetail = qualityDetail;
               m_parameters = parameters;
               m_source = source;
            }
         }
         else
         {
            // In historical mode the point is marked Empty and shows the null text, but it keeps
            // the supplied quality so markers and tooltips still reflect it.
            if (!Trend.RTTrendControlMode)
            {
               // The tag may not even exist during playback.
               m_textValue = aaUtilities.NullText;
               Empty = true;
               m_quality = quality;
               m_inSqlQuality = inSqlQuality;
               m_qualityDetail = qualityDetail;
               m_parameters = parameters;
               m_source = source;

            }
            else
            {
               // THIS IS AN EMPTY STRING..Assume BAD quality; Live data expects value with bad quality.
               m_quality = 192;
               m_inSqlQuality = 192;
               m_qualityDetail = 192;
               m_parameters = 0;
               m_source = 0;
            }
         }
         // Initialize must run last because it scales the X and Y values and picks the marker from
         // the fields set above.
         Initialize();
      }


      /// <summary>
      /// Copy constructor
      /// </summary>
      /// <param name="original">The instance to copy.</param>
      public aaTrendPoint(aaTrendPoint original)
      {
         if (original == null)
         {
            throw new ArgumentNullException("original");
         }

         m_trendItem = original.m_trendItem;
         m_when = original.m_when;
         m_value = original.m_value;
         m_textValue = original.m_textValue;
         m_quality = original.m_quality;
         m_inSqlQuality = original.m_inSqlQuality;
         m_qualityDetail = original.m_qualityDetail;
         m_parameters = original.m_parameters;
         m_source = original.m_source;
         m_fabricated = original.m_fabricated;
         // Empty is copied as well, so a copy of an empty point stays empty.
         Empty = original.Empty;

         Initialize();
      }

      /// <summary>
      /// Non-empty constructor - sets point as empty.
      /// </summary>
      /// <param name="original">Same as previous - first argument in the list</param>
      /// <param name="newWhen">Same as previous - second argument in the list</param>
      /// <param name="newEmpty">Empty value</param>
      public aaTrendPoint(aaTrendPoint original, DateTime newWhen, bool newEmpty) : 
         this(original)
      {
         // The time is replaced after the copy constructor has already scaled X from the old time.
         // X and Y are therefore rescaled once the new time and value are set.
         m_when = newWhen;
         if (newEmpty == true)
         {
            m_value = 0.0;
            m_textValue = aaUtilities.NullText;
         }
         else
         {
            // A non-empty re-stamped point drops its text, so formatting falls back to the numeric
            // value.
            m_textValue = null;
         }
         this.Empty = newEmpty;
         ScaleTime();
         ScaleValue();
      }

      public aaTrendPoint(aaTrendPoint earlierNE, aaTrendPoint laterNE, System.DateTime when, bool bNewEmpty)
      {
         if (earlierNE == null)
         {
            throw new ArgumentNullException("earlierNE");
         }
         if (laterNE == null)
         {
            throw new ArgumentNullException("laterNE");
         }

         // INVARIANT:  Trend item is the same for both points.
         Trace.Assert(earlierNE.m_trendItem == laterNE.m_trendItem,
                      "Interpolation requires points from the same trend item");
         m_trendItem = earlierNE.m_trendItem;
      
         m_when = when;

         // The arguments are taken as the earlier and later neighbours. A later point with an
         // earlier time gives a negative span, and the formula then extrapolates instead of
         // interpolating.
         long timespan = laterNE.m_when.Ticks- earlierNE.m_when.Ticks;

         if (timespan == 0)
         {
            // Two points with the same time
            m_value = earlierNE.m_value;
         }
         else
         {
            // Linear interpolation by ticks. For example, values 10 and 20 at ticks 0 and 100,
            // queried at tick 25, give 10 + 10 * 25 / 100 = 12.5.
            m_value = earlierNE.m_value +
                  (laterNE.m_value - earlierNE.m_value)*(when.Ticks - earlierNE.m_when.Ticks)/
                  timespan;
         }
         m_textValue = null;

         // Take the lowest quality of the time based upon precedence
         aaTrendPoint pointWithLowestQuality = QualityPrecedence(earlierNE) >= QualityPrecedence(laterNE) ?
                                               earlierNE : laterNE;
         this.m_quality = pointWithLowestQuality.m_quality;
         this.m_inSqlQuality = pointWithLowestQuality.m_inSqlQuality;
         this.m_qualityDetail = pointWithLowestQuality.m_qualityDetail;
         this.m_parameters = pointWithLowestQuality.m_parameters;
         // Source always comes from the earlier point. The point counts as fabricated if either
         // neighbour was fabricated.
         this.m_source = earlierNE.m_source;
         this.m_fabricated = earlierNE.m_fabricated || laterNE.m_fabricated;
         
         this.Empty = bNewEmpty;

         Initialize();
      }


      /// <summary>
      /// Order matters only in that SetMarker does not depend on the scaled values. Scaling needs
      /// m_trendItem and m_when to be set already.
      /// </summary>
      private void Initialize()
      {
         ScaleTime();
         ScaleValue();
         SetMarker();
      }

      public void SetMarker()
      {
         // The first point in the charting engine trendcollection triggers UNCERTAIN CHAR.
         // By default quality of point is set to UNCERTAIN...we need this behavior 
         // to draw UNCERTAIN CHAR for the first point.
         aaOPCQuality quality = aaFormatUtilities.Quality(m_quality);
         // Every quality except Bad starts with a transparent marker. Bad keeps the base marker
         // colour.
         if (aaOPCQuality.Bad != quality)
         {
            base.MarkerColor = Color.Transparent;
         }
         
         switch (quality)
         {

            case aaOPCQuality.Good:
               if (!Trend.RTTrendControlMode)
               {
                  // Dont show empty characterisitics for Bad, HistorianNoRawValue.
                  // Dont show historian interpolated for discrete trend.
                  // aaChartControl:Show Empty Characteristics is enabled for 
                  // LiveData ALWAYS in Unhosted and Runtime mode.
                  MarkerStyle = MarkerStyle.Cross;
               }
               else
               {
                  // Live Good points draw no marker at all, so only the line is visible.
                  MarkerStyle = MarkerStyle.None;
                  MarkerColor = Color.Empty;
                  MarkerSize = 0;
               }
               break;

            case aaOPCQuality.Uncertain:
               if (!Trend.RTTrendControlMode)
               {
                  MarkerStyle = MarkerStyle.Square;
               }
               break;

            // NoData always gets a circle, in both live and historical mode.
            case aaOPCQuality.NoData:
               MarkerStyle = MarkerStyle.Circle;
               break;

            default:
               break;
         }
      }

      /// <summary>
      /// The opacity percent is scaled to 0..255. For example, 40% gives 40 * 255 / 100 = 102. It
      /// is clamped in case the percent falls outside 0..100.
      /// </summary>
      public void UpdateTrendPointUncertain()
      {
         if (m_quality == (int)aaOPCQuality.Uncertain)
         {
            // update the Color of the Pen and make sure that you also update the marker color.
            // colors are used during tooltips, horizontal lines and, legends.

            int opacity = Trend.PenUQRelativeOpacity * 255 / 100;
            if (m_trendItem.IsSelected && m_trendItem.Trend.HighlightCurrentTag == true)
            {
               base.Color = base.MarkerColor = Color.FromArgb(Math.Max(0, Math.Min(255, opacity)),
                                                                                       m_trendItem.Trend.HighlightColor);
            }
            else
            {
               base.Color = base.MarkerColor = Color.FromArgb(Math.Max(0, Math.Min(255, opacity)),
                                                                                       TrendItem.PenColor);
            }

            // update marker style.
            float opacityMultiplier = (float)((float)Trend.PenUQRelativeThickness / (float)100);
            if (m_trendItem.IsSelected && m_trendItem.Trend.HighlightCurrentTag == true)
            {
               // border width is not applicable for marker in dundas chart.
               base.MarkerSize = m_trendItem.Trend.HighlightPenWidth;
               // This overwrites the previous assignment, so the scaled size is the one that takes
               // effect.
               base.MarkerSize = (int)(m_trendItem.Trend.HighlightPenWidth * opacityMultiplier);
            
            }
            else
            {
               base.MarkerSize = (int)(TrendItem.PenWidth * opacityMultiplier);

            }
         }
      }
      public void ApplyRelativeThicknessandOpacity()
      {
         // In live mode only Uncertain points are resized, because those are drawn as single
         // scatter points. Other live points keep their border width.
         if (Trend.RTTrendControlMode)
         {
            // single point is rendered for UNCERTAIN quality; hence update only for UncertainQuality points.
            if (m_quality == (int)aaOPCQuality.Uncertain)
            {
               float opacityMultiplier = (float)((float)Trend.PenUQRelativeThickness / (float)100);
               if (m_trendItem.IsSelected && m_trendItem.Trend.HighlightCurrentTag == true)
               {
                  // border width is not applicable for marker in dundas chart.
                  // however for UQ points the single point is rendered as a scatter plot; hence render
                  // borders for UQ points.
                  base.BorderWidth = m_trendItem.Trend.HighlightPenWidth;
                  // The scaled width replaces the unscaled highlight width set just above.
                  base.BorderWidth = (int)(m_trendItem.Trend.HighlightPenWidth * opacityMultiplier);

               }
               else
               {
                  // TrendPoint(UNCERTAIN) is a scatter plot; singleline->scatter;
                  // so use marker for rendering.
                  base.BorderWidth = (int)(TrendItem.PenWidth * opacityMultiplier);
               }
            }
         }
         else
         {
            // Historical Trends
            // Dundas Scatter.
            base.MarkerSize = TrendItem.PenWidth;
         }
      }

      /// <summary>
      /// Takes over the quality of the given point if it has the higher precedence.
      /// </summary>
      /// <param name="pointSource">Point whose quality is combined with this one.</param>
      protected void CombineQualities(aaTrendPoint pointSource)
      {
         // A higher precedence means a better quality, so the incoming point replaces this one's
         // quality only when it is strictly better.
         if (pointSource == null)
         {
            throw new ArgumentNullException("pointSource");
         }

         // Use the lowest quality of the time based upon precedence
         if (QualityPrecedence(pointSource) > QualityPrecedence(this))
         {
            m_quality = pointSource.m_quality;
            m_inSqlQuality = pointSource.m_inSqlQuality;
            m_qualityDetail = pointSource.m_qualityDetail;
            m_parameters = pointSource.m_parameters;
            // The marker depends on quality, so it is refreshed whenever quality changes.
            SetMarker();
         }
      }

      /// <summary>
      /// Point's time
      /// </summary>
      public DateTime When
      {
         set
         {
            m_when = value;
            // XValue is rescaled on every time change. Writing m_when directly, as the
            // constructors do, skips this step.
            ScaleTime();
         }
         get
         {
            return m_when;
         }
      }

      /// <summary>
      /// Numerical Value.  Not to be used for string tags.
      /// </summary>
      public double Value
      {
         get
         {
            return m_value;
         }
      }

      /// <summary>
      /// Enumeration text
      /// </summary>
      public string TextValue
      {
         get
         {
            return m_textValue;
         }
      }

      /// <summary>
      /// Quality with high byte having the bits in the same format as OPC, excepting
      /// the parameters and predictive bits, and other historian specific bits in the low byte.
      /// The parameters aspect is blanked since it is usually available only when retrieving
      /// the actual raw value from SQL.
      /// </summary>
      public int Quality
      {
         get
         {
            return m_quality;
         }
      }

      public int InSqlQuality
      {
         get
         {
            return m_inSqlQuality;
         }
      }

      /// <summary>
      /// Additional quality attributes
      /// </summary>
      public int QualityDetail
      {
         get
         {
            return m_qualityDetail;
         }
      }

      /// <summary>
      /// The parameters bits from the raw value's quality.
      /// </summary>
      public int Parameters
      {
         get
         {
            return m_parameters;
         }
         set
         {
            m_parameters = value;
         }
      }

      /// <summary>
      /// The predictive bit.
      /// </summary>
      public int Predictive
      {
         get
         {
            return m_predictive;
         }
      }

      /// <summary>
      /// Identifies the source of the sample
      /// </summary>
      public aaSource Source
      {
         get
         {
            return m_source;
         }
      }

      /// <summary>
      /// Whether the point was fabricated (as for the left and right edge of a scroll position point)
      /// </summary>
      public bool Fabricated
      {
         get
         {
            return m_fabricated;
         }
      }

      /// <summary>
      /// The trend item the point belongs to.
      /// </summary>
      public aaTrendItem TrendItem
      {
         get
         {
            return m_trendItem;
         }
      }

      /// <summary>
      /// The trend control the point belongs to
      /// </summary>
      public aaChartControl Trend
      {
         get
         {
            return TrendItem.Trend;
         }
      }

      /// <summary>
      /// The tag the point belongs to, or null if the item is not configured; or if item is live data.
      /// </summary>
      public aaTag Tag
      {
         get
         {
            return TrendItem.Tag;
         }
      }

      public aaTagType TagType
      {
         get
         {
            if (Tag != null)
            {
               return Tag.TypeAsTagType;
            }
            return aaTagType.Analog;
         }
      }

      /// <summary>
      /// Does the given quality mark an initial delta value?
      /// </summary>
      internal static bool IsInitialDeltaValue(int inSqlQuality)
      {
         // Compares against the exact whole code. Any extra bits set in inSqlQuality make this
         // false.
         return (initialDeltaValue == inSqlQuality);
      }

      /// <summary>
      /// Does this point represent a raw delta value that was retrieved but outside the query window,
      /// used to provide the initial value for time weighted statistics calculation?
      /// </summary>
      public bool InitialDeltaValue
      {
         get
         {
            return IsInitialDeltaValue(m_inSqlQuality);
         }
      }

      /// <summary>
      /// Is the value outside the plot's value axis range?
      /// </summary>
      public virtual bool IsOutOfRange
      {
         get
         {
            return TrendItem.IsOutOfRange(Value);
         }
      }

      internal virtual double XPointValue
      {
         get
         {
            return 0.0;
         }
      }

      /// <summary>
      /// ScatterPlot Historical aaTrendPoint case.
      /// </summary>
      internal aaPenProperties Pen
      {
         // A non-null pen sets the line colour, style and width. Null restores the item's normal
         // or highlight look.
         set
         {
            if (value != null)
            {
               Color = value.Color;
               BorderStyle = aaChartControl.PenStyleToChartPenStyle(value.DashStyle);
               BorderWidth = value.Width;
            }
            else
            {
               // Reset to the normal color of the item if no pen was provided
               if (m_trendItem.IsSelected && m_trendItem.Trend.HighlightCurrentTag == true)
               {
                  Color = m_trendItem.Trend.HighlightColor;
                  BorderStyle = aaChartControl.PenStyleToChartPenStyle(System.Drawing.Drawing2D.DashStyle.Solid);
                  BorderWidth = m_trendItem.Trend.HighlightPenWidth;
                  ApplyRelativeThicknessandOpacity();
               }
               else
               {
                  Color = m_trendItem.PenColor;
                  BorderStyle = aaChartControl.PenStyleToChartPenStyle(m_trendItem.PenDashStyle);
                  BorderWidth = m_trendItem.PenWidth;
                  ApplyRelativeThicknessandOpacity();
               }
            }
            // Live Uncertain points are then faded and resized, overriding the colour set above.
            if (Trend.RTTrendControlMode && m_quality == (int)aaOPCQuality.Uncertain)
            {
               // update the Color of the Pen and make sure that you also update the marker color.
               // colors are used during tooltips, horizontal lines and, legends.

               int opacity = Trend.PenUQRelativeOpacity * 255 / 100;
               if (m_trendItem.IsSelected && m_trendItem.Trend.HighlightCurrentTag == true)
               {
                  base.Color = base.MarkerColor = Color.FromArgb(Math.Max(0, Math.Min(255, opacity)), 
                                                                                          m_trendItem.Trend.HighlightColor);
               }
               else
               {
                  base.Color = base.MarkerColor = Color.FromArgb(Math.Max(0, Math.Min(255, opacity)), 
                                                                                          TrendItem.PenColor);
               }

               // update marker style.
               float opacityMultiplier = (float)((float)Trend.PenUQRelativeThickness / (float)100);
               if (m_trendItem.IsSelected && m_trendItem.Trend.HighlightCurrentTag == true)
               {
                  // adjust the marker dimensions.
                  base.MarkerSize = m_trendItem.Trend.HighlightPenWidth;
                  base.MarkerSize = (int)(m_trendItem.Trend.HighlightPenWidth * opacityMultiplier);

               }
               else
               {
                  // adjust the marker dimensions.
                  base.MarkerSize = (int)(TrendItem.PenWidth * opacityMultiplier);
               }
            }

            // MarkerColor is ideally used for Live Data.
            // Live data sets marker color if opacity is not applicable | uncertain.
            base.MarkerColor = base.Color;

            // opacity for predictive data
            if ((m_parameters & m_predictive) == m_predictive)
            {
               // HR 81228: blend colors instead of using ARGB alpha on the color constant, appropriately 
               // using the background color of the trend as well.
               int opacity = m_trendItem.ItemPredictiveOpacity;
               // Predictive colour is blended toward the background from the pen colour, not from
               // the colour chosen above. A pen passed in is ignored here.
               base.Color = ColorBlendByOpacity(TrendItem.PenColor, opacity, m_trendItem.Trend.BackgroundColor);
            }
         }
      }
      
      /// <summary>
      /// Should we show a tooltip for this point?
      /// </summary>
      internal bool ShowToolTip
      {
         get
         {
            return !EmptyOrFabricated;
         }
      }

      internal bool EmptyOrFabricated
      {
         get
         {
            return Empty || Fabricated;
         }
      }

      /// <summary>
      /// By default scale 1:1
      /// Implemented by aaStringRowTrendPoint
      /// </summary>
      internal virtual void ScaleValue()
      {
         YValues[0] = TrendItem.ScaleValue(Value);
      }

      /// <summary>
      /// By default scale 0-1
      /// Implemented by aaStringRowTrendPoint
      /// </summary>
      internal virtual void ScaleTime()
      {
         // Only time is rescaled here. Value scaling is a separate step.
         XValue = TrendItem.ToNormalizedTime(When);
      }

      /// <summary>
      /// Returns value as string in particular format
      /// </summary>
      /// <param name="messagesForDiscrete">Should we use messages for discrete tags?
      ///  -true  - use appropriate message (for example "True" or "False" if tag has standard messages or 
      ///           configured messages if tag has custom messages)
      ///  -false - use value itself</param>
      /// <returns>formatted string</returns>
      public string GetFormattedValue(bool messagesForDiscrete)
      {
         switch (TagType)
         {
            case aaTagType.Discrete:
               if (messagesForDiscrete == true)
               {
                  // Any positive value shows Message1. Zero or a negative value shows Message0.
                  return m_value > 0 ? Tag.Message1 : Tag.Message0;
               }
               break;
            
            case aaTagType.String:
               // Outside playback, string tags show their text when they have any. During
               // playback, and whenever the text is null, the number is used instead.
               if ((TrendItem.LastRetrievalMode != aaRetrievalMode.PlaybackContinuous &&
                    TrendItem.LastRetrievalMode != aaRetrievalMode.PlaybackDiscrete) &&
                   m_textValue != null)
               {
                  return m_textValue;
               }
               break;

            case aaTagType.MessageEvent: // numberformat may be customized; numeric & NULL can exist for 
                                         // events whose value has been reset. 
               if ((TrendItem.LastRetrievalMode != aaRetrievalMode.PlaybackContinuous &&
                    TrendItem.LastRetrievalMode != aaRetrievalMode.PlaybackDiscrete) &&
                   m_textValue != null)
               {
                  double tempDouble;
                  // Parsing uses the current culture. Text that reads as a number is re-formatted
                  // with the item's format, and any other text is shown as it is.
                  bool bDouble = Double.TryParse(m_textValue, out tempDouble);

                  // if m_textValue is not a double value, eg: Run(NULL).
                  if (!bDouble)
                  {
                     return m_textValue;
                  }

                  // if m_textValue is a numeric value, we want to display the number is the requested
                  // tag formatting.
                  return tempDouble.ToString(TrendItem.ValueFormattingString);
               }
               break;

            case aaTagType.Analog:
               // Message=NULL, value=0......is a typical value for a auto archiving event.
               if (m_textValue != null && 
                   String.Compare(m_textValue, "(null)", true, System.Globalization.CultureInfo.InvariantCulture) == 0 &&
                  this.Value == 0.0)
               {
                  return m_textValue;
               }
               break;
         }

         return Value.ToString(TrendItem.ValueFormattingString);
      }

      /// <summary>
      /// Returns time of the point as formatted string
      /// </summary>
      /// <returns>formatted string</returns>
      public string GetFormattedDateTime()
      {
         return aaFormatUtilities.FormatToMillisecondPrecision(Trend.Options.TimeZone.FromUtc(When));
      }

      /// <summary>
      /// Returns time as formatted string. Format depends on the current time mode: 
      /// - absolute time mode (returned value as a date and time)
      /// - relative time mode (returned value as an offset short form)
      /// </summary>
      /// <returns>formatted string</returns>
      public string GetFormattedDateTimeOrTimeOffset()
      {
         if (Trend.IsAbsoluteDateMode == true)
         {
            return GetFormattedDateTime();
         }
         else
         {
            // Relative mode shows the offset from the reference time shifted by the item's time
            // offset.
            return aaTimeOffsetFormat.ToLongForm(When - (Trend.TimeRangePicker.ReferenceTimeUTC + TrendItem.TimeOffset));
         }
      }

      /// <summary>
      /// Returns value with meas. unit suffix for Analog tags, value with extended/custom messages for Discrete tags and
      /// formatted time.
      /// </summary>
      /// <param name="stringValue">Returned formatted value.</param>
      /// <param name="units">Returned units.</param>
      internal void GetLabeling(ref string stringValue, ref string units)
      {
         // Tag types not listed here leave both ref arguments untouched.
         switch (TagType)
         {
            case aaTagType.Analog:
               // the live data pen is configured to show units.  if this was not done, then
               // it would be necessary to ensure that processing was done to show it here too.
               if (Trend.RTTrendControlMode)
               {
                  units = " " + TrendItem.PenData.Units;
               }
               else if (Tag == null)
               {
                  units = "";
               }
               else
               {
                  units = " " + Tag.Units;
               }
               stringValue = GetFormattedValue(false);
               break;
                   
            case aaTagType.Discrete:
            case aaTagType.String:
               // Empty points show their stored text, which is the null text, instead of a message
               // lookup.
               if (Empty)
               {
                  stringValue = TextValue;
               }
               else
               {
                  stringValue = GetFormattedValue(true);
               }
               break;
            case aaTagType.MessageEvent:
               if (Tag == null)
               {
                  units = "";
               }
               else
               {
                  units = " " + Tag.Units;
               }
               // must look at tag config for properly formatting event messages.
               stringValue = GetFormattedValue(false);
               break;
         }
      }

      /// <summary>
      /// Returns quality of the point as string
      /// </summary>
      /// <returns>formatted string</returns>
      public string GetFormattedQuality()
      {
         return GetFormattedQuality(Quality);
      }

      /// <summary>
      /// Returns specified quality as formatted string.
      /// </summary>
      /// <param name="quality"></param>
      /// <returns></returns>
      public static string GetFormattedQuality(int quality)
      {
         return aaFormatUtilities.QualityString(quality);
      }
    
      /// <summary>
      /// Returns tool tip for datapoint.
      /// </summary>
      public virtual string GetToolTip()
      {
         string strToolTip = String.Empty;

         if (Trend.RTTrendControlMode)
         {
            // Both branches pass true for value messages except during playback, so discrete tags
            // show numbers while playing back.
            aaRetrievalMode myMode = m_trendItem.LastRetrievalMode;
            bool bAnalogDiscrete = (myMode != aaRetrievalMode.PlaybackContinuous &&
                               myMode != aaRetrievalMode.PlaybackDiscrete);

            // For RT trends, we need to show the source tag in the tooltip
            strToolTip = s_localizer.Format("aaTrendPoint_Tooltip", TrendItem.Trend.GetEvaluatedRuntimeTagname(TrendItem),
                                            GetFormattedValue(bAnalogDiscrete), GetFormattedDateTime(), GetFormattedQuality());
         }
         else
         {
            aaRetrievalMode myMode = m_trendItem.LastRetrievalMode;
            bool bAnalogDiscrete = (myMode != aaRetrievalMode.PlaybackContinuous && 
                                                           myMode != aaRetrievalMode.PlaybackDiscrete);

            strToolTip = s_localizer.Format("aaTrendPoint_Tooltip", m_trendItem.Name,
                                            GetFormattedValue(bAnalogDiscrete), GetFormattedDateTime(), GetFormattedQuality());
         }
         return strToolTip;
      }

      /// <summary>
      /// The plotted (scaled) Y value at the index; index 0 is the point's value.
      /// </summary>
      public double GetValueY(int index)
      {
         return YValues[index];
      }

      /// <summary>
      /// Fabricate a new point at a specified time, based on this instance
      /// </summary>
      /// <param name="when">The when</param>
      /// <returns>The fabricated point</returns>
      public aaTrendPoint Fabricate(DateTime when)
      {
         // XValue is rescaled for the new time. Only When, XValue and Fabricated differ from the
         // copy.
         aaTrendPoint result = new aaTrendPoint(this);
         result.m_when = when;
         result.m_fabricated = true;
         result.ScaleTime();
         return result;
      }
      #region ITrendPoint Members

      /// <summary>
      /// Changes the point's visible opacity.  Setting transparency to 100 has no effect, while setting
      /// opacity to 0 hides the point from view.
      /// </summary>
      /// <param name="opacity">The opacity</param>
      public void SetOpacity(double opacity)
      {
         // Empty points are always hidden. For other points, an opacity of 0 or less leaves the
         // colour unchanged rather than hiding the point.
         if (Empty)
         {
            Color = Color.Transparent;
            MarkerColor = Color.Transparent;
         }
         else
         {
            if (opacity > 0.0)
            {
               // Opacity is a fraction from 0 to 1. For example, 0.5 gives an alpha of
               // Math.Round(127.5) = 128.
               Color = Color.FromArgb((int) Math.Round(255.0*opacity), Color);
               MarkerColor = Color;
            }
         }
      }

      /// <summary>
      /// Blends two colors according to the opacity percentage value.
      /// </summary>
      /// <param name="foreground">The foreground color.</param>
      /// <param name="opacity">The opacity percentage.</param>
      /// <param name="background">The background color.</param>
      /// <returns></returns>
      private Color ColorBlendByOpacity(Color foreground, int opacity, Color background)
      {
         Color color;
         // Callers pass either a percent (PredictiveOpacity) or a 0..255 value
         // (SetUncertainOpacity). The formula itself weights on a 255 scale.
         if (opacity == 100)
         {
            color = foreground; // not using opacity then.
         }
         else if (opacity == 0)
         {
            color = background; // 100% transparent.
         }
         else
         {
            // use correct formula instead of ARGB alpha (which is additive only).
            int newRed = (foreground.R * opacity + background.R * (255-opacity))/256;
            int newGreen = (foreground.G * opacity + background.G * (255-opacity))/256;
            int newBlue = (foreground.B * opacity + background.B * (255-opacity))/256;
            return Color.FromArgb(newRed, newGreen, newBlue);
         }
         return color;
      }
      #endregion
      
      /// <summary>
      /// Blends the color of an uncertain quality point according to the relative opacity of the trend.
      /// </summary>
      public void SetUncertainOpacity()
      {
         if (m_quality == (int)aaOPCQuality.Uncertain)
         {
            // The percent is converted to 0..255 before blending. Unlike the other paths, it is
            // not clamped.
            int opacity = Trend.PenUQRelativeOpacity * 255 / 100;
            if (m_trendItem.IsSelected && m_trendItem.Trend.HighlightCurrentTag == true)
            {
               base.Color = ColorBlendByOpacity(m_trendItem.Trend.HighlightColor,
                                                (int)opacity, m_trendItem.Trend.BackgroundColor);

            }
            else
            {
               base.Color = ColorBlendByOpacity(TrendItem.PenColor, 
                                                (int)opacity, m_trendItem.Trend.BackgroundColor);
            }
         }         
      }

      /// <summary>
      /// Returns quality precedence based on the following order:
      ///   3 - aaOPCQuality.Good
      ///   2 - aaOPCQuality.Uncertain
      ///   0 - aaOPCQuality.Bad
      ///   1 - all others
      /// </summary>
      /// <param name="point">Trend point to examine.</param>
      /// <returns>The quality precedence manifest constant above.</returns>
      private static int QualityPrecedence(aaTrendPoint point)
      {
         // The whole quality integer is cast, so only exact enum values match. Any other code
         // falls to precedence 1.
         aaOPCQuality qualityToExamine = (aaOPCQuality)point.Quality;

         switch (qualityToExamine)
         {
            case aaOPCQuality.Good:
               return 3;

            case aaOPCQuality.Uncertain:
               return 2;

            case aaOPCQuality.Bad:
               return 0;

            default:
               return 1;
         }
      }

      internal bool Duplicates(aaTrendPoint point)
      {
         if (alternateImplementation == 1)
         {
            // A distance of 2.0 acts as "not near". If normalization throws, only exactly equal
            // values can match.
            double d = 2.0;
            try
            {
               double v1 = m_trendItem.ToNormalized(this.m_value);
               double v2 = m_trendItem.ToNormalized(point.m_value);
               d = Math.Abs(v1 - v2);
            }
            catch (Exception)
            {
            }
            if (this.m_value == point.m_value || d < 2.0)
            {
               if (this.Empty == point.Empty && this.m_textValue == point.TextValue &&
                   this.m_quality == point.m_quality)
               {
                  return (this.m_inSqlQuality == point.m_inSqlQuality);
               }
            }
            return false;
         }
         // Default path: points are duplicates only when value, emptiness, text and both quality
         // codes are all exactly equal.
         return this.m_value == point.m_value && this.Empty == point.Empty &&
                this.m_textValue == point.TextValue && this.m_quality == point.m_quality &&
                this.m_inSqlQuality == point.m_inSqlQuality;
      }

      internal static aaTrendPoint GetMinimumPoint(ICollection points)
      {
         // An empty collection returns null. NaN values never compare lower, so they are skipped.
         double minimum = double.MaxValue;
         aaTrendPoint minimumPoint = null;
         foreach (aaTrendPoint point in points)
         {
            if (point.Value < minimum)
            {
               minimum = point.Value;
               minimumPoint = point;
            }
         }
         return minimumPoint;
      }

      internal static aaTrendPoint GetMaximumPoint(ICollection points)
      {
         // Starting at double.MinValue means a point is only picked when its value is strictly
         // greater. With ties the first one wins.
         double maximum = double.MinValue;
         aaTrendPoint maximumPoint = null;
         foreach (aaTrendPoint point in points)
         {
            if (point.Value > maximum)
            {
               maximum = point.Value;
               maximumPoint = point;
            }
         }
         return maximumPoint;
      }

      internal static double GetMaximumValue(ICollection points)
      {
         aaTrendPoint maximumValue = GetMaximumPoint(points);
         if (maximumValue != null)
         {
            return maximumValue.Value;
         }
         // With no points the sentinels are returned: MinValue for a maximum and MaxValue for a
         // minimum.
         return double.MinValue;
      }

      internal static double GetMinimumValue(ICollection points)
      {
         aaTrendPoint minimumValue = GetMinimumPoint(points);
         if (minimumValue != null)
         {
            return minimumValue.Value;
         }
         return double.MaxValue;
      }

      // Private members
      #region Private Members

      protected static aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");

      // Private members
      private aaTrendItem m_trendItem;
      private DateTime m_when;
      private double m_value;
      private string m_textValue;
      public int m_quality;      // As modified by the reporting with the time transforms.
      private int m_inSqlQuality;   // From a raw query, only used for delta type points, indicates whether the quality
                                    // was sufficiently optimal that this could be treated as a delta value.
      private int m_qualityDetail;
      private int m_parameters;
      private const Int32 m_predictive = (1 << 15); // predictive bit
      private aaSource m_source;
      private bool m_fabricated;
      public static readonly int initialDeltaValue = 0X85;  // from aaHistClientDataAccess/aaHistoryValueQuery.cpp, initialDeltaValue
      static int alternateImplementation = 0;
      #endregion
   }
}
