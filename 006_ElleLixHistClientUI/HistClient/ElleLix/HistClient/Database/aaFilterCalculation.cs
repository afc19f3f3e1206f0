namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The filter calculations of the application-wide retrieval options.
    /// </summary>
    public enum aaFilterCalculation
    {
        NoFilter
    }
}
