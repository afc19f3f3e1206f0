using System;
using System.Collections;
using Dundas.Charting.WinControl;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Fills the chart's static lookup tables: the reverse pen-style map, both gradient maps (by
    /// member name, the two enums list the same gradients) and the gradient choices the
    /// properties form offers.
    /// </summary>
    public partial class aaChartControl
    {
        static aaChartControl()
        {
            foreach (DictionaryEntry entry in s_PenStyleToChartPenStyle)
            {
                s_ChartPenStyleToPenStyle[entry.Value] = entry.Key;
            }

            s_ChartGradientTypeToGradientType = new Hashtable();
            ArrayList gradients = new ArrayList();
            foreach (aaTrendGradientType gradient in Enum.GetValues(typeof(aaTrendGradientType)))
            {
                GradientType chartGradient = (GradientType)Enum.Parse(typeof(GradientType), gradient.ToString());
                s_GradientTypeToChartGradientType[gradient] = chartGradient;
                s_ChartGradientTypeToGradientType[chartGradient] = gradient;
                gradients.Add(new aaStringObjectPair(s_localizer.GetString("aaTrendGradientType_" + gradient), gradient));
            }
            s_trendGradients = (aaStringObjectPair[])gradients.ToArray(typeof(aaStringObjectPair));
        }
    }
}
