// Stand-in for the chart library (renderer): the look of a series or of one of its points. A point's
// colour, marker and line settings that were never set are those of its series.
using System.Collections.Generic;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    public class DataPointAttributes
    {
        private readonly Dictionary<string, string> m_customAttributes = new Dictionary<string, string>();
        private Color? m_color;
        private Color? m_markerColor;
        private MarkerStyle? m_markerStyle;
        private int? m_markerSize;
        private int? m_borderWidth;
        private ChartDashStyle? m_borderStyle;

        /// <summary>The series a point belongs to; null for a series.</summary>
        internal DataPointAttributes Parent { get; set; }

        public Color Color
        {
            get { return m_color ?? (Parent != null ? Parent.Color : Color.Empty); }
            set { m_color = value; }
        }

        public Color MarkerColor
        {
            get { return m_markerColor ?? (Parent != null ? Parent.MarkerColor : Color.Empty); }
            set { m_markerColor = value; }
        }

        public MarkerStyle MarkerStyle
        {
            get { return m_markerStyle ?? (Parent != null ? Parent.MarkerStyle : MarkerStyle.None); }
            set { m_markerStyle = value; }
        }

        public int MarkerSize
        {
            get { return m_markerSize ?? (Parent != null ? Parent.MarkerSize : 5); }
            set { m_markerSize = value; }
        }

        public int BorderWidth
        {
            get { return m_borderWidth ?? (Parent != null ? Parent.BorderWidth : 1); }
            set { m_borderWidth = value; }
        }

        public ChartDashStyle BorderStyle
        {
            get { return m_borderStyle ?? (Parent != null ? Parent.BorderStyle : ChartDashStyle.Solid); }
            set { m_borderStyle = value; }
        }

        /// <summary>True for a point that has no value: the line breaks there.</summary>
        public bool Empty { get; set; }

        public Color FontColor { get; set; }

        public string Label { get; set; }

        public string MarkerImage { get; set; }

        public string ToolTip { get; set; }

        /// <summary>A named custom attribute, e.g. "PixelPointDepth".</summary>
        public string this[string name]
        {
            set { m_customAttributes[name] = value; }
        }
    }
}
