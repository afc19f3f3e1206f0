using System;

namespace ElleLix.HistClient.UI
{
    /// <summary>Raised by a limit editor when the user changes its limit.</summary>
    public delegate void LimitChangedEventHandler(object sender, EventArgs e);
}
