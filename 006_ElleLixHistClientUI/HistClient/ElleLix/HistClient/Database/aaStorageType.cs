namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// How a server stores the values of a tag.
    /// </summary>
    public enum aaStorageType
    {
        Delta,
        Discrete
    }
}
