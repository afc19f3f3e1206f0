// Stand-in for the chart library (renderer): how a background image is placed (kept, not applied).
namespace Dundas.Charting.WinControl
{
    public enum ChartImageWrapMode { Unscaled }
}
