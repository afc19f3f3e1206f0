// Stand-in for the chart library (renderer): line styles of borders, grids and series; NotSet draws no line.
namespace Dundas.Charting.WinControl
{
    public enum ChartDashStyle { NotSet, Solid, Dash, Dot, DashDot }
}
