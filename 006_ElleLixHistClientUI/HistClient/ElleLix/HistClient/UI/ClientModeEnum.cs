namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Client modes, as int constants so that they compare with a control's int mode. Modes from
    /// HistoryConfiguration on read history.
    /// </summary>
    public static class ClientModeEnum
    {
        public const int HistoryConfiguration = 3;
    }
}
