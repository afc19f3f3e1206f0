namespace ElleLix.HistClient.TimeRangePicker
{
    /// <summary>
    /// The trend mode the time-range picker shows: a fixed range, live (the range follows the
    /// current time) or replay (the range follows the current time with an offset).
    /// </summary>
    public enum aaTrendModeEnum
    {
        Normal = 0,
        Live = 1,
        Replay = 2
    }
}
