// Stand-in for the chart library (renderer): an axis' tick marks, set up like its grid lines (kept, not drawn).
namespace Dundas.Charting.WinControl
{
    public class TickMark : Grid
    {
        internal TickMark()
        {
        }
    }
}
