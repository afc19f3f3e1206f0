using System;
using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// A point of an XY scatter plot: the Y pen's sample (this point) paired with the X pen's
    /// sample at the same time. It sits at the X sample's scaled value on the horizontal axis.
    /// </summary>
    public class aaXYPoint : aaTrendPoint
    {
        /// <summary>Two labels closer than this, in normalized axis units (0 … 1000), overlap.</summary>
        private const double LabelSeparation = 40.0;

        private readonly aaTrendPoint m_xPoint;

        public aaXYPoint(aaTrendPoint xPoint, aaTrendPoint yPoint) : base(yPoint)
        {
            if (xPoint == null)
            {
                throw new ArgumentNullException("xPoint");
            }
            m_xPoint = xPoint;
            ScaleTime();
        }

        public aaTrendPoint XPoint
        {
            get { return m_xPoint; }
        }

        /// <summary>Out of range when either of the two samples is outside its pen's range.</summary>
        public override bool IsOutOfRange
        {
            get { return base.IsOutOfRange || m_xPoint.IsOutOfRange; }
        }

        internal new bool EmptyOrFabricated
        {
            get { return base.EmptyOrFabricated || m_xPoint.EmptyOrFabricated; }
        }

        internal override double XPointValue
        {
            get { return m_xPoint.Value; }
        }

        /// <summary>The horizontal position is the X sample's value scaled by the X pen.</summary>
        internal override void ScaleTime()
        {
            if (m_xPoint != null)
            {
                XValue = m_xPoint.TrendItem.ScaleValue(m_xPoint.Value);
            }
        }

        /// <summary>A plain chart point at the same place and in the same colour, for markers and labels.</summary>
        public DataPoint CreateSimpleCopy()
        {
            DataPoint copy = new DataPoint(XValue, YValues[0]);
            copy.Color = Color;
            copy.MarkerColor = MarkerColor;
            copy.MarkerStyle = MarkerStyle.Circle;
            copy.MarkerSize = 6;
            return copy;
        }

        public bool LabelsOverlap(aaXYPoint other)
        {
            return other != null &&
                   Math.Abs(XValue - other.XValue) < LabelSeparation &&
                   Math.Abs(YValues[0] - other.YValues[0]) < LabelSeparation;
        }
    }
}
