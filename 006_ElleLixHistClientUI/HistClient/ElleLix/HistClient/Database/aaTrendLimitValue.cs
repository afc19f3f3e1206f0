namespace ElleLix.HistClient.Database
{
    /// <summary>One limit value of a tag, as aaTag.GetLimits returns it.</summary>
    public class aaTrendLimitValue
    {
        private readonly double m_value;

        public aaTrendLimitValue(double value)
        {
            m_value = value;
        }

        public double Value
        {
            get { return m_value; }
        }
    }
}
