// Stand-in for the chart library (renderer): the row a custom label sits in (kept, not applied).
namespace Dundas.Charting.WinControl
{
    public enum LabelRow { First, Second }
}
