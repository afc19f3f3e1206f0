namespace ElleLix.HistClient.Database
{
    public static class aaServersFactory
    {
        /// <summary>An empty server list whose servers log on only when asked to.</summary>
        public static IServersInterface Create()
        {
            return Create(false);
        }

        /// <summary>An empty server list; with autoConnect its servers log on by themselves when needed.</summary>
        public static IServersInterface Create(bool autoConnect)
        {
            return new aaHistorianServers(autoConnect);
        }
    }
}
