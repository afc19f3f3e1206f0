using System;
using Dundas.Charting.WinControl;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The tool tip of the plot: the text of the visible point or annotation nearest to the mouse,
    /// within a few pixels; empty when none is that close.
    /// </summary>
    internal static class aaTrendToolTip
    {
        private const double MaxDistancePixels = 5.0;

        internal static string GetToolTip(aaChartControl trend, int x, int y)
        {
            string text = String.Empty;
            double best = MaxDistancePixels;
            try
            {
                foreach (aaTrendItem item in trend.Items)
                {
                    if (!item.Series.Enabled) continue;
                    foreach (DataPoint p in item.Points)
                    {
                        aaTrendPoint point = p as aaTrendPoint;
                        if (point != null && !point.Empty && Closer(trend, point, x, y, ref best))
                        {
                            text = point.GetToolTip();
                        }
                    }
                }
                if (trend.AnnotationsList != null && trend.AnnotationsList.Visible)
                {
                    foreach (DataPoint p in trend.AnnotationsList.Points)
                    {
                        aaTrendAnnotation annotation = p as aaTrendAnnotation;
                        if (annotation != null && Closer(trend, annotation, x, y, ref best))
                        {
                            text = annotation.GetToolTip(trend.Options.TimeZone);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // The chart may be between layouts (axes not yet computed): no tool tip then.
            }
            return text;
        }

        private static bool Closer(aaChartControl trend, DataPoint point, int x, int y, ref double best)
        {
            double dx = trend.GetTimeAxis().ValueToPixelPosition(point.XValue) - x;
            double dy = trend.GetValueAxis().ValueToPixelPosition(point.YValues[0]) - y;
            double distance = Math.Sqrt(dx * dx + dy * dy);
            if (distance > best) return false;
            best = distance;
            return true;
        }
    }
}
