namespace ElleLix.HistClient.Database
{
    public static class aaServerFactory
    {
        /// <summary>A new server object of that name, reached over HTTP or directly.</summary>
        public static IServerBase Create(string serverName, bool useHttp)
        {
            return useHttp ? new aaHttpServer(serverName) : new aaServer(serverName);
        }
    }
}
