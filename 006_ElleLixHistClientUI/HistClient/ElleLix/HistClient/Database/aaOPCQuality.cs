namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The OPC quality of a sample (the aaQ column). NoData lies outside the OPC quality byte, so no sample quality is taken for it.
    /// </summary>
    public enum aaOPCQuality
    {
        Bad = 0,
        Uncertain = 64,
        Good = 192,
        NoData = 256
    }
}
