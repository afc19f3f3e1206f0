// Stand-in for the platform's smart-card library (ArchestrA.SmartCardAL.SmartCardClass): this machine has no smart
// card reader, so every call reports no reader and no card.
using System;

namespace ArchestrA.SmartCardAL
{
    /// <summary>
    /// Every out value is empty or zero and every status is the same no-reader text; the stop and
    /// event-handler calls do nothing and ignore their arguments.
    /// </summary>
    public class SmartCardClass
    {
        private const string NoReader = "No smart card reader is connected.";

        public void InitSmartCardReader(out string status)
        {
            status = NoReader;
        }

        public void CheckConnectedSmartCardReaders(out int readers, out string status)
        {
            readers = 0;
            status = NoReader;
        }

        public void GetAllCertificates(out object[] certificates, out string status)
        {
            certificates = new object[0];
            status = NoReader;
        }

        public void GetCertificatesFromAllReaders(out object[] certificates, out object[] credentials, out int readers, out string status)
        {
            certificates = new object[0];
            credentials = new object[0];
            readers = 0;
            status = NoReader;
        }

        public void GetCredentialOfUserCertificate(string certificate, out string credential, out string status)
        {
            credential = string.Empty;
            status = NoReader;
        }

        public void MonitorSmartCardDisconnect(string certificate, uint timeout, out string status)
        {
            status = NoReader;
        }

        public void MonitorSmartCardsForInsertion(uint timeout, out string certificate, out string credential, out int certificates, out string status)
        {
            certificate = string.Empty;
            credential = string.Empty;
            certificates = 0;
            status = NoReader;
        }

        public void StopMonitorSmartCardsForInsertion(int stop)
        {
        }

        public void ChangeSmartCardEventHandlerStateForManaged(IntPtr window, int state)
        {
        }
    }
}
