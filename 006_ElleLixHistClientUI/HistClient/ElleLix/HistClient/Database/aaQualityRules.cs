namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// Which samples count as good when a server computes a retrieved value.
    /// </summary>
    public enum aaQualityRules
    {
        NoOverride = -1,
        DefaultAtCycleBoundaries,
        Extended,
        UseCorrectedValues
    }
}
