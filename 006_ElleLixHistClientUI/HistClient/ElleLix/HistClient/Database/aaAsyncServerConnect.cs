using System;
using System.Threading;
using System.Windows.Forms;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// Logs a server on from a worker thread while the calling (UI) thread keeps pumping its
    /// messages, so the window stays responsive during the logon.
    /// </summary>
    public class aaAsyncServerConnect
    {
        /// <summary>How long a quick logon waits before it counts as failed.</summary>
        private const int QuickLogonTimeoutMS = 5000;

        private IServerInterface m_server;
        private bool m_connected;

        public IServerInterface Server
        {
            set { m_server = value; }
        }

        public bool Connected
        {
            get { return m_connected; }
        }

        /// <summary>Logs on, waiting as long as the logon takes.</summary>
        public void Logon()
        {
            m_connected = Connect(Timeout.Infinite);
        }

        /// <summary>Logs on, giving up after a few seconds.</summary>
        public void QuickLogon()
        {
            m_connected = Connect(QuickLogonTimeoutMS);
        }

        private bool Connect(int timeoutMS)
        {
            if (m_server == null)
            {
                throw new InvalidOperationException("No server to connect to.");
            }
            IServerInterface server = m_server;
            bool result = false;
            Exception failure = null;
            Thread worker = new Thread(() =>
            {
                try
                {
                    string errorMessage;
                    result = server.LogOn(out errorMessage);
                }
                catch (Exception ex)
                {
                    failure = ex;
                }
            });
            worker.IsBackground = true;
            worker.Start();
            DateTime giveUp = (timeoutMS == Timeout.Infinite) ? DateTime.MaxValue : DateTime.UtcNow.AddMilliseconds(timeoutMS);
            while (!worker.Join(10))
            {
                if (DateTime.UtcNow >= giveUp)
                {
                    return false;
                }
                Application.DoEvents();
            }
            if (failure != null)
            {
                throw new InvalidOperationException(failure.Message, failure);
            }
            return result;
        }
    }
}
