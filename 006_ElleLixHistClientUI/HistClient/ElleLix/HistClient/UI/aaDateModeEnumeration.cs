namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// How times are shown: as dates (Normal, Absolute) or as offsets from a reference time
    /// (Relative).
    /// </summary>
    public enum aaDateModeEnumeration
    {
        Normal = 0,
        Absolute = 1,
        Relative = 2
    }
}
