using System;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The licence members the chart reads besides the watermark: the single sign-on state the
    /// servers report and the licence details the licence helper found. None of them grants a
    /// licence; the watermark state still comes only from the licence timer.
    /// </summary>
    public partial class TrendAction
    {
        /// <summary>True when the servers hold an authentication token (single sign-on).</summary>
        public bool EnableSSO { get; set; }

        /// <summary>The entitlement the servers returned for the signed-on user, kept for the log.</summary>
        public object SSOLicenseAcquired { get; set; }

        /// <summary>
        /// After a new sign-on the licence is requested again, as the timer would, so the
        /// watermark follows what the licence helper finds for the new user. The chart puts itself
        /// in normal display mode after this call, so the watermark's state (demo with its start
        /// time, or disabled) is announced again from the message loop once the caller is done, and
        /// the trend is redrawn in it.
        /// </summary>
        public void ResetSSOLicense()
        {
            DoLogString(0, string.Format("Licensing - SSO reset, EnableSSO {0}, entitlement {1}", EnableSSO, SSOLicenseAcquired));
            InitLicensing(true);

            System.Windows.Forms.Timer announce = new System.Windows.Forms.Timer { Interval = 1 };
            announce.Tick += delegate
            {
                announce.Dispose();
                if (Instance == this)
                {
                    waterMark.DisplayMode = waterMark.DisplayMode;
                    myTrend.InvalidateDisplay = true;
                }
            };
            announce.Start();
        }

        /// <summary>The licence name the helper reports (empty when none was acquired).</summary>
        public string LicenseType
        {
            get { return LicenseDetail().licenseName; }
        }

        /// <summary>The expiration date the helper reports.</summary>
        public string LicenseExpiry
        {
            get { return LicenseDetail().expirationDate; }
        }

        /// <summary>The acquire status, or the helper's error text when the status could not be read.</summary>
        public string LicenseAcquireMsg
        {
            get
            {
                dynamic detail = LicenseDetail();
                return string.IsNullOrEmpty(detail.licenseStatus) ? detail.acquireLicErrorMessage : detail.licenseStatus;
            }
        }

        private static dynamic LicenseDetail()
        {
            return ElleLix.HistClient.AddIns.LicenseAPIHelper.GetLicenseStatusInDetail();
        }

        public partial class WatermarkControl
        {
            /// <summary>When demo mode began; the chart shows the minutes left from it.</summary>
            public DateTime DemoModeStartedAt { get; set; }
        }
    }
}
