namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// State of the picker's "update to current time" button: Visible (pressed: the range follows
    /// the current time) or Hidden.
    /// </summary>
    public enum aaUpdateToCurrentTimeState
    {
        Hidden = 0,
        Visible = 1
    }
}
