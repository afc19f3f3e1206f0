// Stand-in for the chart library (renderer): the file formats Chart.SaveAsImage writes.
namespace Dundas.Charting.WinControl
{
    public enum ChartImageFormat { Jpeg, Png, Bmp, Gif, Svg }
}
