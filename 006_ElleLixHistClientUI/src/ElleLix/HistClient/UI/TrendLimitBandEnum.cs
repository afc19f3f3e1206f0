namespace ElleLix.HistClient.UI
{
    /// <summary>The limit band a limit editor shows (set per editor from the form's resources).</summary>
    public enum TrendLimitBandEnum
    {
        HiHi = 0,
        Hi = 1,
        Lo = 2,
        LoLo = 3
    }
}
