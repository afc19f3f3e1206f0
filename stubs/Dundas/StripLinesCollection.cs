// Stand-in for the chart library (renderer): the strip lines of an axis.
using System.Collections;

namespace Dundas.Charting.WinControl
{
    public class StripLinesCollection : CollectionBase
    {
        internal StripLinesCollection()
        {
        }

        public void Add(StripLine stripLine)
        {
            List.Add(stripLine);
        }
    }
}
