// Stand-in for the chart library (renderer): the labels of an axis (kept, not drawn).
namespace Dundas.Charting.WinControl
{
    public class AxisLabels : AxisScale
    {
        internal AxisLabels(ChartArea area, bool horizontal)
            : base(area, horizontal)
        {
            LabelStyle = new LabelStyle();
            CustomLabels = new CustomLabelsCollection();
        }

        public LabelStyle LabelStyle { get; private set; }

        public CustomLabelsCollection CustomLabels { get; private set; }
    }
}
