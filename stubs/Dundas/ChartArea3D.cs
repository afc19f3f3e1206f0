// Stand-in for the chart library (renderer): the 3D part of a chart area.
namespace Dundas.Charting.WinControl
{
    public class ChartArea3D
    {
        internal ChartArea3D()
        {
            Area3DStyle = new ChartArea3DStyle();
        }

        public ChartArea3DStyle Area3DStyle { get; private set; }
    }
}
