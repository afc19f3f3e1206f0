namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// Where a sample came from (the aaS column).
    /// </summary>
    public enum aaSource
    {
        None = 0,
        Runtime = 1
    }
}
