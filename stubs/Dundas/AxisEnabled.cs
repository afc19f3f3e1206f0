// Stand-in for the chart library (renderer): whether an axis is shown.
namespace Dundas.Charting.WinControl
{
    public enum AxisEnabled { True, False }
}
