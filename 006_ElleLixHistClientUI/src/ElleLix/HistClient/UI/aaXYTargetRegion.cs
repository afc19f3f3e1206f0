/*
 * Holds the XY scatter plot's target region as rows of (X, low, high) in engineering units, kept
 * in their stored order. Rows are edited as three numeric columns, read from text or CSV, and
 * saved as XML attributes. Draw turns them into one filled polygon in pixel space.
 * AnnunciateExcursions recolours each XY point by comparing its Y sample with the band that BandAt
 * interpolates at its X sample's value. Both drawing and lookup treat neighbouring rows as
 * segments.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using Dundas.Charting.WinControl;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The target region of an XY scatter plot: a band over the X pen's values, given by rows of
    /// (X value, low, high) in engineering units, interpolated linearly between rows.
    /// </summary>
    public class aaXYTargetRegion : aaTargetRegion
    {
        /// <summary>
        /// Static initializers run in textual order, so this field must stay above the two arrays
        /// that call it while they are built.
        /// </summary>
        private static readonly aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");

        /// <summary>
        /// The column order X, low, high is the order GetData returns and SetData and ParseCSV
        /// read; NumberOfColumns is this array's length, 3.
        /// </summary>
        private static readonly string[] s_columnNames = new string[] {
            s_localizer.GetString("aaXYTargetRegion_XColumnName"),
            s_localizer.GetString("aaTrendTargetRegion_LowColumnName"),
            s_localizer.GetString("aaTrendTargetRegion_HighColumnName")
        };

        /// <summary>
        /// The prompts follow the same column order as the names.
        /// </summary>
        private static readonly string[] s_columnPrompts = new string[] {
            s_localizer.GetString("aaXYTargetRegion_XColumnPrompt"),
            s_localizer.GetString("aaTrendTargetRegion_LowColumnPrompt"),
            s_localizer.GetString("aaTrendTargetRegion_HighColumnPrompt")
        };

        protected override string XmlElementName
        {
            get { return "xyTriplet"; }
        }

        public override aaTargetRegion CreateInstance()
        {
            return new aaXYTargetRegion();
        }

        protected override ITargetRegionElement CreateElement()
        {
            return new Triplet();
        }

        /// <summary>All three columns hold numbers, so only the decimal separator is looked for.</summary>
        protected override void DetermineSeparators(string[,] data, ref char decimalSeparator, ref char timeSeparator)
        {
            Hashtable colonFrequencies = new Hashtable();
            Hashtable separatorFrequencies = new Hashtable();
            for (int column = 0; column < NumberOfColumns; column++)
            {
                aaCSVParser.ExamineColumnForSeparators(data, column, colonFrequencies, separatorFrequencies);
            }
            // The caller's decimal separator is passed in as the fallback, and timeSeparator keeps
            // whatever value it came with.
            decimalSeparator = aaCSVParser.DetermineDecimalSeparator(colonFrequencies, separatorFrequencies, decimalSeparator);
        }

        public override int NumberOfColumns
        {
            get { return s_columnNames.Length; }
        }

        public override string[] GetColumnNames()
        {
            return s_columnNames;
        }

        public override string[] GetColumnEditingPrompts()
        {
            return s_columnPrompts;
        }

        /// <summary>Fills the band: along the highs left to right, back along the lows.</summary>
        public override void Draw(ChartGraphics g, ITrendItemImpl item)
        {
            if (g == null)
            {
                throw new ArgumentNullException("g");
            }
            // The item must be an aaTrendItem; any other implementation makes this cast throw.
            aaTrendItem trendItem = (aaTrendItem)item;
            // Without an X pen the rows have no horizontal scale, and with no rows there is no
            // polygon to fill.
            if (trendItem.XAxisTrendItem == null || Count == 0)
            {
                return;
            }
            // Highs fill the array from the front in row order and lows fill it from the back, so
            // two rows A, B give [A.high, B.high, B.low, A.low]. A single row gives a two-point
            // outline.
            PointF[] polygon = new PointF[Count * 2];
            int i = -1;
            int j = polygon.Length;
            foreach (Triplet t in Elements)
            {
                // The row's X goes through the same pixel conversion as the plotted X values, so
                // the band lines up with the points.
                float x = (float)trendItem.ToXPixelValue(t.X);
                polygon[++i] = new PointF(x, (float)trendItem.ToYPixelValue(t.High));
                polygon[--j] = new PointF(x, (float)trendItem.ToYPixelValue(t.Low));
            }
            // The brush is disposed as soon as the fill is done.
            using (Brush brush = new SolidBrush(trendItem.TargetRegionColor))
            {
                g.FillPolygon(brush, polygon);
            }
        }

        /// <summary>
        /// Colours the XY points whose value lies outside the band at their X value; points outside
        /// the band's X range, and all points when restoring, get their normal colour back.
        /// </summary>
        public override void AnnunciateExcursions(ITrendItemImpl item, bool restoreColor)
        {
            aaTrendItem trendItem = (aaTrendItem)item;
            foreach (object p in trendItem.Points)
            {
                aaXYPoint point = p as aaXYPoint;
                // Items may hold points that are not XY points; those are left alone.
                if (point == null) continue;
                double low, high;
                // Only a strict excursion counts: a Y value equal to low or high is inside the
                // band. A point whose X value falls in no segment keeps its normal colour.
                if (!restoreColor && BandAt(point.XPoint.Value, out low, out high) && (point.Value < low || point.Value > high))
                {
                    point.Color = point.Trend.TargetRegionExcursionColor;
                    point.MarkerColor = point.Color;
                }
                else
                {
                    // This branch covers restoring, points beyond the rows' X range, and points
                    // inside the band.
                    point.Pen = null;
                }
            }
        }

        private bool BandAt(double x, out double low, out double high)
        {
            // Both outputs are zero whenever false is returned.
            low = high = 0;
            // With fewer than two rows the loop never runs, so no X value has a band. The first
            // pair whose span contains x wins, which matters when unsorted rows give overlapping
            // spans.
            for (int i = 1; i < Count; i++)
            {
                Triplet left = (Triplet)Elements[i - 1];
                Triplet right = (Triplet)Elements[i];
                // Min and Max let a pair whose X values descend work as well as one whose values
                // ascend.
                if (x < Math.Min(left.X, right.X) || x > Math.Max(left.X, right.X)) continue;
                // Rows with equal X give fraction 0, i.e. the left row's band. Example: left (10,
                // 0, 100), right (20, 20, 80), x = 15 gives fraction 0.5, low 10 and high 90.
                double fraction = right.X == left.X ? 0 : (x - left.X) / (right.X - left.X);
                low = left.Low + fraction * (right.Low - left.Low);
                high = left.High + fraction * (right.High - left.High);
                // Rows entered with low above high still yield an ordered band.
                if (high < low)
                {
                    double swap = high;
                    high = low;
                    low = swap;
                }
                return true;
            }
            return false;
        }

        /// <summary>One row of the band: an X value and the low and high Y values there.</summary>
        private class Triplet : ITargetRegionElement
        {
            internal double X;
            internal double Low;
            internal double High;

            public ITargetRegionElement Copy()
            {
                // The class holds only doubles, so a shallow copy is a full copy.
                return (ITargetRegionElement)MemberwiseClone();
            }

            public ITargetRegionElement FromXml(aaXmlTools xml)
            {
                // The attribute names match the ones ToXml writes.
                xml.DoubleAttribute("X", ref X);
                xml.DoubleAttribute("LOW", ref Low);
                xml.DoubleAttribute("HIGH", ref High);
                return this;
            }

            public ITargetRegionElement ToXml(aaXmlTools xml)
            {
                xml.AddNewAttribute("X", X);
                xml.AddNewAttribute("LOW", Low);
                xml.AddNewAttribute("HIGH", High);
                return this;
            }

            public string[] GetData()
            {
                // The current culture is used here, as in SetData, so the edited text parses back.
                return new string[] { X.ToString(CultureInfo.CurrentCulture), Low.ToString(CultureInfo.CurrentCulture), High.ToString(CultureInfo.CurrentCulture) };
            }

            public bool SetData(string[] data, ref int errorIndex, ref string errorMessage)
            {
                // Values are parsed into temporaries, so a bad column leaves the row unchanged.
                double[] values = new double[3];
                // errorIndex is the loop variable, so on failure it names the bad column, and it
                // is set to -1 on success. data needs at least three entries.
                for (errorIndex = 0; errorIndex < 3; errorIndex++)
                {
                    if (!double.TryParse(data[errorIndex], NumberStyles.Float, CultureInfo.CurrentCulture, out values[errorIndex]))
                    {
                        errorMessage = s_localizer.Format("aaXYTargetRegion_NotANumber", data[errorIndex]);
                        return false;
                    }
                }
                X = values[0];
                Low = values[1];
                High = values[2];
                errorIndex = -1;
                return true;
            }

            public void ParseCSV(string[,] data, int rowIndex, char decimalSeparator, char timeSeparator)
            {
                // CSV text uses the detected decimal separator rather than the current culture.
                // Bad text makes double.Parse throw instead of reporting a column.
                NumberFormatInfo number = new NumberFormatInfo { NumberDecimalSeparator = decimalSeparator.ToString() };
                X = double.Parse(data[rowIndex, 0].Trim(), NumberStyles.Float, number);
                Low = double.Parse(data[rowIndex, 1].Trim(), NumberStyles.Float, number);
                High = double.Parse(data[rowIndex, 2].Trim(), NumberStyles.Float, number);
            }

            public override bool Equals(object obj)
            {
                Triplet other = obj as Triplet;
                // Exact double comparison: rows are equal only if all three values match bit for
                // bit in value.
                return other != null && other.X == X && other.Low == Low && other.High == High;
            }

            public override int GetHashCode()
            {
                // Equal rows hash equally because the XOR combines the same three hashes.
                return X.GetHashCode() ^ Low.GetHashCode() ^ High.GetHashCode();
            }
        }
    }
}
