// Stand-in for the chart library (renderer): the legends of a chart; the trend keeps none, it only clears them.
using System.Collections;

namespace Dundas.Charting.WinControl
{
    public class LegendCollection : CollectionBase
    {
        internal LegendCollection()
        {
        }
    }
}
