namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// Which version of stored history is retrieved: the raw (original) values or a later version.
    /// </summary>
    public enum aaRetrievalVersion
    {
        Default = -1,
        Raw = 0,
        Version1 = 1,
        Version2 = 2,
        Version0 = 3
    }
}
