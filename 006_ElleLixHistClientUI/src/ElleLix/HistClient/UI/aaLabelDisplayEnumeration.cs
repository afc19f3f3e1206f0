namespace ElleLix.HistClient.UI
{
    /// <summary>Values of the chart's TrendLabelsDisplay setting (an int, as the runtime host passes it).</summary>
    public static class aaLabelDisplayEnumeration
    {
        /// <summary>Neither the time nor the value axis labels are drawn.</summary>
        public const int NoLabels = 0;
    }
}
