// Stand-in for the chart library (renderer): the background gradient of a chart or chart area (kept, not
// applied). The names are those of the trend's own aaTrendGradientType, which maps one to one onto these.
namespace Dundas.Charting.WinControl
{
    public enum GradientType { None, LeftRight, TopBottom, Center, DiagonalLeft, DiagonalRight, HorizontalCenter, VerticalCenter }
}
