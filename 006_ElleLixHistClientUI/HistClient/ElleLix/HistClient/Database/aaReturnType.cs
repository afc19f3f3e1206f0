namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The raw value type of a tag (aaTag.RawType).
    /// </summary>
    public enum aaReturnType
    {
        Integer = 1,
        Real = 2
    }
}
