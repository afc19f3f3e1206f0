namespace ElleLix.HistClient.Database
{
    /// <summary>A server reported its connection state.</summary>
    public delegate void ServerStateChangeDelegate(object source, aaServerStateChangeArgs args);
}
