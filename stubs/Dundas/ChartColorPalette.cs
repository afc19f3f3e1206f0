// Stand-in for the chart library (renderer): the colour palette a chart picks series colours from (kept, not applied).
namespace Dundas.Charting.WinControl
{
    public enum ChartColorPalette { SemiTransparent }
}
