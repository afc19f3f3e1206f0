// Stand-in for the chart library (renderer): the handler of the chart's paint events; sender is the chart or the chart area being painted.
namespace Dundas.Charting.WinControl
{
    public delegate void PaintEventHandler(object sender, ChartPaintEventArgs e);
}
