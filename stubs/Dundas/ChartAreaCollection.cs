// Stand-in for the chart library (renderer): the chart areas of a chart, each name once.
using System;
using System.Collections;

namespace Dundas.Charting.WinControl
{
    public class ChartAreaCollection : CollectionBase
    {
        private readonly Chart m_chart;

        internal ChartAreaCollection(Chart chart)
        {
            m_chart = chart;
        }

        /// <summary>The area of that name; throws ArgumentException if there is none.</summary>
        public ChartArea this[string name]
        {
            get
            {
                ChartArea area = Find(name);
                if (area == null)
                {
                    throw new ArgumentException("No chart area named '" + name + "'.", "name");
                }
                return area;
            }
        }

        /// <summary>Adds a new area; throws ArgumentException if the name is taken.</summary>
        public ChartArea Add(string name)
        {
            if (Find(name) != null)
            {
                throw new ArgumentException("A chart area named '" + name + "' already exists.", "name");
            }
            ChartArea added = new ChartArea(m_chart, name);
            List.Add(added);
            return added;
        }

        private ChartArea Find(string name)
        {
            foreach (ChartArea area in List)
            {
                if (area.Name == name)
                {
                    return area;
                }
            }
            return null;
        }

        internal int IndexOf(ChartArea area)
        {
            return List.IndexOf(area);
        }
    }
}
