// Stand-in for the chart library (renderer): one point of a series, an X value and its Y values.
namespace Dundas.Charting.WinControl
{
    public class DataPoint : DataPointAttributes
    {
        public DataPoint()
        {
            YValues = new double[1];
        }

        public DataPoint(double xValue, double yValue)
        {
            XValue = xValue;
            YValues = new double[] { yValue };
        }

        public double XValue { get; set; }

        public double[] YValues { get; private set; }
    }
}
