using System;
using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The annotations list of the XY scatter plot. A click there gives an X and a Y value, not a
    /// time, so a new annotation goes to the time of the plotted XY point nearest to the click.
    /// </summary>
    internal class aaXYAnnotationsList : aaTrendAnnotationsList
    {
        public aaXYAnnotationsList(aaChartControl trend, Series series) : base(trend, series)
        {
        }

        internal override void AddAnnotation(double x, double y)
        {
            aaXYPoint nearest = null;
            aaTrendItem nearestItem = null;
            double distance = double.MaxValue;
            foreach (aaTrendItem item in Trend.Items)
            {
                foreach (object p in item.Points)
                {
                    aaXYPoint point = p as aaXYPoint;
                    if (point == null || point.EmptyOrFabricated) continue;
                    double dx = point.XValue - x;
                    double dy = point.YValues[0] - y;
                    double d = dx * dx + dy * dy;
                    if (d < distance)
                    {
                        distance = d;
                        nearest = point;
                        nearestItem = item;
                    }
                }
            }
            if (nearest != null)
            {
                Trend.AddAnnotation(nearest.When, nearestItem.Name);
            }
        }
    }
}
