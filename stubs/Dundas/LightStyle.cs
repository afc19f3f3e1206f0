// Stand-in for the chart library (renderer): the lighting of a 3D chart area (kept, not applied).
namespace Dundas.Charting.WinControl
{
    public enum LightStyle { Realistic }
}
