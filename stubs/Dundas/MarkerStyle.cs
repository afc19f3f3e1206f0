// Stand-in for the chart library (renderer): the marker drawn at a data point; every style but None is drawn as a dot.
namespace Dundas.Charting.WinControl
{
    public enum MarkerStyle { None, Circle, Cross, Diamond, Square, Star4, Star5, Triangle }
}
