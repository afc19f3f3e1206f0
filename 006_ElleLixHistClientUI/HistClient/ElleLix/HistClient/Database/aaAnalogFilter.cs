namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The filter a server applies to analog values while retrieving them. The option text is the name followed by "()".
    /// </summary>
    public enum aaAnalogFilter
    {
        NoOverride,
        Default,
        None,
        PhantomSpikePrevention
    }
}
