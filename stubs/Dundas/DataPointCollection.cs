// Stand-in for the chart library (renderer): the points of a series, in the order they were added.
using System.Collections;

namespace Dundas.Charting.WinControl
{
    public class DataPointCollection : CollectionBase
    {
        private readonly Series m_series;

        internal DataPointCollection(Series series)
        {
            m_series = series;
        }

        public DataPoint this[int index]
        {
            get { return (DataPoint)List[index]; }
        }

        public void Add(DataPoint point)
        {
            List.Add(point);
        }

        /// <summary>Adds a point and returns its index.</summary>
        public int AddXY(double xValue, double yValue)
        {
            return List.Add(new DataPoint(xValue, yValue));
        }

        public void Remove(DataPoint point)
        {
            List.Remove(point);
        }

        protected override void OnInsertComplete(int index, object value)
        {
            ((DataPoint)value).Parent = m_series;
        }
    }
}
