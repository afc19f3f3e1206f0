// Stand-in for the chart library (renderer): the 3D view settings of a chart area (kept; the stand-in draws in 2D).
namespace Dundas.Charting.WinControl
{
    public class ChartArea3DStyle
    {
        internal ChartArea3DStyle()
        {
        }

        public bool Enable3D { get; set; }

        public LightStyle Light { get; set; }

        public int Perspective { get; set; }

        public bool RightAngleAxes { get; set; }

        public int XAngle { get; set; }

        public int YAngle { get; set; }
    }
}
