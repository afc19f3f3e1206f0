namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// Where a server takes history from (the HistorySource option).
    /// </summary>
    public enum aaRetrievalSource
    {
        Interpolated,
        Analog,
        Forced,
        ManualAnalogHistory,
        ManualStoreForward,
        Extension,
        ExtensionAndMSF
    }
}
