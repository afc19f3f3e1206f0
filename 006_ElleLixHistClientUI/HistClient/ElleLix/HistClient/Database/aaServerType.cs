namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The kind of server a tag lives on: a historian, or a runtime that only gives live values.
    /// </summary>
    public enum aaServerType
    {
        Historian,
        RT,
        aaASBRuntime
    }
}
