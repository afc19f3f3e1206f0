namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Holds the flag that the licence code raises once a client licence was acquired from the
    /// flexible licence server.
    /// </summary>
    public static class FlexLicense
    {
        public static bool FlexflagStatus { get; set; }
    }
}
