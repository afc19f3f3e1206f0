using System;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Passed with <see cref="aaTimeRangePicker.OnDateRangeChanged"/>; the new range is read from
    /// the picker.
    /// </summary>
    public class aaDateRangeChangedArgs : EventArgs
    {
    }
}
