// Stand-in for the licensing client library (licence server client): the flag the licence code raises once
// a client licence was acquired from the licence server. Nothing here acquires or grants a licence: the flag
// stays false unless the product's own licence code, having acquired one, sets it.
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
