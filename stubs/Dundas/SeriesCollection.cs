// Stand-in for the chart library (renderer): the series of a chart, in drawing order, each name once.
using System;
using System.Collections;

namespace Dundas.Charting.WinControl
{
    public class SeriesCollection : CollectionBase
    {
        internal SeriesCollection()
        {
        }

        public Series this[int index]
        {
            get { return (Series)List[index]; }
        }

        /// <summary>The series of that name; throws ArgumentException if there is none.</summary>
        public Series this[string name]
        {
            get
            {
                Series series = FindByName(name);
                if (series == null)
                {
                    throw new ArgumentException("No series named '" + name + "'.", "name");
                }
                return series;
            }
        }

        /// <summary>Adds a new series; throws ArgumentException if the name is taken.</summary>
        public Series Add(string name)
        {
            Series series = new Series(name);
            Add(series);
            return series;
        }

        public void Add(Series series)
        {
            List.Add(series);
        }

        public void Remove(Series series)
        {
            List.Remove(series);
        }

        protected override void OnInsert(int index, object value)
        {
            if (FindByName(((Series)value).Name) != null)
            {
                throw new ArgumentException("A series named '" + ((Series)value).Name + "' already exists.", "value");
            }
        }

        private Series FindByName(string name)
        {
            foreach (Series series in List)
            {
                if (series.Name == name)
                {
                    return series;
                }
            }
            return null;
        }
    }
}
