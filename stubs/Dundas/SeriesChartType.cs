// Stand-in for the chart library (renderer): how a series is drawn: Point as markers only, the others as a
// line through the points. The trend maps its pen types to its own aaChartType values and casts them to this
// type, so FastBar and FastLine carry the same numbers as there.
namespace Dundas.Charting.WinControl
{
    public enum SeriesChartType { Point = 1, FastBar = 2, FastLine = 3 }
}
