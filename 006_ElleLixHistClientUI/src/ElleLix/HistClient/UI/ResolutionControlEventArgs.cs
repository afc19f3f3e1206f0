using System;

namespace ElleLix.HistClient.UI
{
    /// <summary>Tells whether the resolution picker of the retrieval tab gains (true) or loses the focus.</summary>
    public class ResolutionControlEventArgs : EventArgs
    {
        public ResolutionControlEventArgs(bool entering)
        {
            m_bEntering = entering;
        }

        public bool m_bEntering { get; private set; }
    }
}
