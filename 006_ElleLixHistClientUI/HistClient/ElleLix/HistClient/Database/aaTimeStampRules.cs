namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// Which time a server gives a value computed for a cycle. Local = 3, as stored in option files.
    /// </summary>
    public enum aaTimeStampRules
    {
        NoOverride = -1,
        StartTime = 0,
        DefaultAtCycleBoundaries = 1,
        UseStartRetrieval = 2,
        Local = 3,
        TimeStampBehavior = 4
    }
}
