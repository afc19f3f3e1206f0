// Stand-in for the chart library (renderer): the mark drawn beside a custom label (kept, not applied).
namespace Dundas.Charting.WinControl
{
    public enum LabelMark { None }
}
