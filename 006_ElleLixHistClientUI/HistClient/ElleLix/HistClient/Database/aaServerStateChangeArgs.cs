/*
 * Carries the Connected or Disconnected state, fixed when constructed, that
 * TriggerStateNotification passes to StateChanged handlers.
 */
using System;

namespace ElleLix.HistClient.Database
{
    public class aaServerStateChangeArgs : EventArgs
    {
        private readonly aaServerState m_state;

        public aaServerStateChangeArgs(aaServerState state)
        {
            m_state = state;
        }

        public aaServerState State
        {
            get { return m_state; }
        }
    }
}
