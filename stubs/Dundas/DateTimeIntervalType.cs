// Stand-in for the chart library (renderer): the unit of an axis interval (kept, not applied).
namespace Dundas.Charting.WinControl
{
    public enum DateTimeIntervalType { Number }
}
