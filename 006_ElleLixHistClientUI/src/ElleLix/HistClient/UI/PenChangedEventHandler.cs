using System;

namespace ElleLix.HistClient.UI
{
    /// <summary>Raised by a pen editor when any of colour, width or style changes.</summary>
    public delegate void PenChangedEventHandler(object sender, EventArgs e);
}
