/*
 * Wraps one smart card library object so that card reader, certificate and card monitoring calls
 * report failure as a bool instead of throwing to the caller. Each wrapper method forwards its
 * arguments to the matching library call and returns true when that call completes; if the call
 * throws, it logs the exception message, sets every out parameter to zero, an empty string or
 * null, and returns false. All calls go through the SmartCard property, which hands out the single
 * instance held in m_SmartClass.
 */
using System;
using ArchestrA.SmartCardAL;
using ElleLix.AlarmGrid.UI.Shared.Util;

namespace ElleLix.AlarmGrid.Logic.AlarmManager
{
    internal class SmartCardWrapper
    {
        /// <summary>
        /// The one library object every wrapper method uses; the constructor fills it, so the first
        /// call finds it ready.
        /// </summary>
        private SmartCardClass m_SmartClass = null;

        public SmartCardWrapper()
        {
            m_SmartClass = new SmartCardClass();
        }

        public SmartCardClass SmartCard
        {
            // Recreates the library object whenever the field is null, so callers of this getter
            // always receive a non-null instance.
            get
            {
                if (null != m_SmartClass)
                    return m_SmartClass;
                else
                {
                    m_SmartClass = new SmartCardClass();
                    return m_SmartClass;
                }
            }
        }

        /// <summary>
        /// A true result only means the library call did not throw; the reader count may still be
        /// 0, and strStatusMessage holds whatever the library returned.
        /// </summary>
        public bool CheckConnectedSmartCardReaders(out int nReadersCount, out string strStatusMessage)
        {

            bool bResult = false;
            try
            {
                SmartCard.CheckConnectedSmartCardReaders(out nReadersCount, out strStatusMessage);
                bResult = true;
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("Check for Smart Card Readers Error" + ex.Message);
                // Out parameters must be assigned on every path, so the failure path gives them
                // neutral values that the caller can read without a further check.
                nReadersCount = 0;
                strStatusMessage = string.Empty;
            }
            return bResult;
        }

        /// <summary>
        /// On failure both arrays are null rather than empty, so callers should test the returned
        /// bool before indexing CertificateArray or credentialsArray.
        /// </summary>
        public bool GetCertificateFromAllReaders(out object[] CertificateArray, out object[] credentialsArray, out int nReadersCount, out string strStatusMessage)
        {
            bool bResult = false;
            try
            {
                SmartCard.GetCertificatesFromAllReaders(out CertificateArray, out credentialsArray, out nReadersCount, out strStatusMessage);
                bResult = true;
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("Get Certificates From All Readers Error" + ex.Message);
                nReadersCount = 0;
                strStatusMessage = string.Empty;
                CertificateArray = null;
                credentialsArray = null;
            }
            return bResult;
        }

        public bool InitSmartCardReader(out string strStatusMessage)
        {
            bool bResult = false;
            try
            {
                SmartCard.InitSmartCardReader(out strStatusMessage);
                bResult = true;
            }
            catch (Exception ex)
            {
                // Failures here are written with LogInfoMessage, so they appear at info level; the
                // status message is empty on this path.
                MessageUtil.LogInfoMessage("Initialization of Smart Card Reader Error" + ex.Message);
                strStatusMessage = string.Empty;
            }
            return bResult;
        }
        /// <summary>Monitors for a smart card removal</summary>
        /// <param name="strUserCertificate">String of Certificate Issuer</param>
        /// <param name="nTimeOut">Miliscond</param>
        /// <param name="strStatusMessage">Error Message</param>
        /// <returns>true/false</returns>
        public bool MonitorSmartCardDisconnect(string strUserCertificate, uint nTimeOut, out string strStatusMessage)
        {
            bool bResult = false;
            try
            {
                // The caller learns of a failure only through the false result and the empty
                // status message.
                SmartCard.MonitorSmartCardDisconnect(strUserCertificate, nTimeOut, out strStatusMessage);
                bResult = true;
            }
            catch (Exception ex)
            {
                MessageUtil.LogInfoMessage("Initialization of Smart Card Reader Error" + ex.Message);
                strUserCertificate = string.Empty;
                nTimeOut = 0;
                strStatusMessage = string.Empty;
            }
            return bResult;
        }
        /// <summary>Monitors for a smart card insertion</summary>
        /// <param name="nTimeOut">Miliscond</param>
        /// <param name="strCertificate">"Certificate (in PEM format) returned</param>
        /// <param name="strCredentials">Credentials returned</param>
        /// <param name="strStatusMessage">Error Message</param>
        public bool MonitorSmartCardsForInsertion(uint nTimeOut, out string strCertificate, out string strCredentials,
                                                  out int nCertificatesCount, out string strStatusMessage)
        {
            // Returns directly from each branch instead of using a result flag, with the same
            // contract: true when the library call completes, false with empty strings and a zero
            // count when it throws.
            try
            {
                SmartCard.MonitorSmartCardsForInsertion(nTimeOut, out strCertificate, out strCredentials,
                                                      out nCertificatesCount, out strStatusMessage);
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("Monitor for Smart Cards For Insertion Error" + ex.Message);
                strCertificate = string.Empty;
                nTimeOut = 0;
                strStatusMessage = string.Empty;
                strCredentials = string.Empty;
                nCertificatesCount = 0;
                return false;
            }
            return true;
        }

        public bool StopMonitorSmartCardsForInsertion(int bStop)
        {
            try
            {
                // bStop is forwarded unchanged to the library call; the method returns false only
                // when that call throws.
                SmartCard.StopMonitorSmartCardsForInsertion(bStop);
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("Stop Monitor for Smart Cards For Insertion Error" + ex.Message);
                bStop = 0;
                return false;
            }
            return true;
        }

        public bool ChangeSmartCardEventHandelState(IntPtr hWnd, int state)
        {
            bool Result = false;
            try
            {
                // Passes the window handle and state integer to the library's managed variant of
                // the event handler state change; no value of state is checked here.
                SmartCard.ChangeSmartCardEventHandlerStateForManaged(hWnd, state);
                Result = true;
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("Change Smart Card Event Handel State Error" + ex.Message);
                hWnd = IntPtr.Zero;
                return false;
            }
            return Result;
        }

        public bool GetAllCertificates(out object[] CertificateArray, out string strStatusMessage)
        {
            bool bResult = false;
            try
            {
                // On failure CertificateArray is null and strStatusMessage is empty, as in
                // GetCertificateFromAllReaders but without credentials or a reader count.
                SmartCard.GetAllCertificates(out CertificateArray, out strStatusMessage);
                bResult = true;
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("Get All Certificates Error" + ex.Message);
                strStatusMessage = string.Empty;
                CertificateArray = null;
                bResult = false;
            }
            return bResult;
        }

        public bool GetCredentialOfUserCertificate(string Certificate, out string Credential, out string strStatusMessage)
        {
            bool bResult = false;
            try
            {
                // Certificate is the input the library looks up; Credential is empty when the
                // lookup throws, so only the return value tells a failed call apart from an empty
                // result.
                SmartCard.GetCredentialOfUserCertificate(Certificate, out Credential, out strStatusMessage);
                bResult = true;
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("Get Credential of USer Certificate Error" + ex.Message);
                strStatusMessage = string.Empty;
                Credential = string.Empty;
                Certificate = string.Empty;
                bResult = false;
            }
            return bResult;
        }

    }
}
