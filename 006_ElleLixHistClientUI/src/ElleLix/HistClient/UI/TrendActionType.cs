namespace ElleLix.HistClient.UI
{
    /// <summary>What a TrendAction serves: the licence watermark of the trends in this process.</summary>
    public enum TrendActionType
    {
        Watermark = 0
    }
}
