// Stand-in for the chart library (renderer): an axis' zoom settings (kept; the stand-in does not zoom).
namespace Dundas.Charting.WinControl
{
    public class AxisScaleView
    {
        internal AxisScaleView()
        {
        }

        public bool Zoomable { get; set; }
    }
}
