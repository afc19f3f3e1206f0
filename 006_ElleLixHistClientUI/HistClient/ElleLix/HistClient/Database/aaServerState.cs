namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The connection state a server reports through its state notification.
    /// </summary>
    public enum aaServerState
    {
        Disconnected,
        Connected
    }
}
