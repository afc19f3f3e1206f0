namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// The servers' shared settings that a client reads without connecting: the time zones in
    /// which server times can be shown.
    /// </summary>
    public class aaServers
    {
        private readonly aaTimeZoneList m_timeZones = new aaTimeZoneList();

        public aaTimeZoneList TimeZones
        {
            get { return m_timeZones; }
        }
    }
}
