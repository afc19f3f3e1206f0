/*
 * Keeps one shared TrendAction that tracks whether a license is held and sets a watermark's
 * display mode to match. CreateInstance builds the instance on the first call with its own
 * WatermarkControl, then copies that watermark's state onto each trend it is given and counts the
 * calls. The constructor runs InitLicensing and starts a Windows Forms timer. Its ticks do one of
 * three things: a logged-on HTTP server that is not on-prem turns licensing off, a held license
 * sets Normal, and otherwise RequestActiveFactoryLicense moves the watermark from Demo to
 * Disabled. Dispose releases the license and clears Instance only once the call count drops back
 * to zero.
 */
using System;
using System.Windows.Forms;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;

#pragma warning disable 1591

namespace ElleLix.HistClient.UI
{
    public partial class TrendAction : IDisposable
    {
        /// <summary>
        /// The WatermarkControl created in CreateInstance; licensing writes its display mode, and
        /// its DisplayMode setter raises LicenseChanged.
        /// </summary>
        private IWatermarkControl waterMark;
        /// <summary>
        /// The trend from the latest CreateInstance call; CheckPeekServers casts it to
        /// aaChartControl.
        /// </summary>
        private IWatermarkControl myTrend;
        private TrendActionType m_TrendActionType;
        private EventHandler licenseCheckEventHandler;
        private System.Windows.Forms.Timer licenseTimer;

        /// <summary>
        /// Id returned by LogRegisterCustomFlag for "Licensing"; DoLogString passes it to
        /// LogCustom.
        /// </summary>
        private int iLicenseCalls;
        /// <summary>
        /// Mirrors LicenseAcquiredStatus through GetLicenseStatus, and DisableLicensing also sets
        /// it to true; while true, timer ticks skip four of every five checks.
        /// </summary>
        private bool licenseActiveFactoryAcquired = false;
        private const int DEMOMODEMAXTIMEINMINUTES = 15;
        protected DateTime demoExpiration;
        private const int CONSECUTIVEFAILSFORRESET = 24;
        /// <summary>
        /// Raised by each CreateInstance call and lowered by each Dispose call; teardown happens
        /// only at zero.
        /// </summary>
        private static int instanceCounter = 0;
        private static int identifierCounter = 0;
        /// <summary>
        /// Copied from identifierCounter in the constructor, which runs before CreateInstance
        /// increments it, so the first instance logs with prefix [0].
        /// </summary>
        private static int identifier = 0;
        private string m_strLicensingWebServiceUrl = string.Empty;
        private DateTime fiveMinuteTriggerTime = DateTime.Now;
        /// <summary>
        /// Lets the first tick that finds no license return without entering demo mode, giving the
        /// background license request one more interval.
        /// </summary>
        private bool delayDemoMode = true;
        /// <summary>
        /// Makes ShowLicenseDetails run InitLicensing(true) only on its first call.
        /// </summary>
        private bool licenseInitialized;
        /// <summary>
        /// Static tick counter used by licenseTimer_Tick to space out checks while a license is
        /// held.
        /// </summary>
        private static int waitForCheckLicense = 0;

        #region private methods

        /// <summary>
        /// One args object reused for every LicenseChanged event; CreateInstance points its
        /// WatermarkControl at the shared watermark.
        /// </summary>
        private LicenseChangedEventArgs licenseChangedEventArgs = new LicenseChangedEventArgs();
        

        public partial class WatermarkControl : IWatermarkControl
        {
            private DisplayModeEnum displayMode;
            public DisplayModeEnum DisplayMode
            {
                get { return displayMode; }
                // Every assignment raises LicenseChanged, even when the value does not change, and
                // it reaches the event through TrendAction.Instance rather than an owning
                // reference.
                set
                {
                    displayMode = value;
                    TrendAction.Instance.OnLicenseChanged(TrendAction.Instance.licenseChangedEventArgs);
                }
            }
            public Feature1DisplayModeEnum Feature1DisplayMode { get; set; }

            public int DemoMinutesRemaining { get; set; }
            public int GraceModeMinutesRemaining { get; set; }
            public DateTime DemoExpiration { get; set; }
            public DateTime GraceModeExpiration { get; set; }
            public bool RefreshImage { get; set; }
            public bool InvalidateDisplay { get; set; }
        }

        /// <summary>
        /// Carries the watermark whose display mode was just set.
        /// </summary>
        public class LicenseChangedEventArgs : EventArgs
        {
            public IWatermarkControl WatermarkControl { get; set; }
        }

        public event EventHandler<LicenseChangedEventArgs> LicenseChanged;
        internal ElleLix.HistClient.Database.IServersInterface Servers { get; set; }

        void OnLicenseChanged(LicenseChangedEventArgs e)
        {
            // Copying the delegate first means an unsubscribe on another thread between the null
            // check and the call cannot make the invocation hit null.
            EventHandler<LicenseChangedEventArgs> handler = LicenseChanged;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        public static TrendAction Instance
        {
            get;
            private set;
        }

        /// <summary>
        /// Example: two trends created means instanceCounter is 2 and both get the same Instance;
        /// disposing one leaves the license and timer running.
        /// </summary>
        public static TrendAction CreateInstance(IWatermarkControl trend)
        {
            if((Instance == null))
            {
                WatermarkControl watermark = new WatermarkControl();
                Instance = new TrendAction(watermark);
                Instance.licenseChangedEventArgs.WatermarkControl = watermark;
            }

            // Each call replaces myTrend, so the peek-server check only looks at the latest trend.
            Instance.myTrend = trend ;
            
            trend.Feature1DisplayMode = Instance.waterMark.Feature1DisplayMode;
            trend.DemoExpiration = Instance.waterMark.DemoExpiration;
            trend.DemoModeStartedAt = Instance.waterMark.DemoModeStartedAt;
            trend.GraceModeExpiration = Instance.waterMark.GraceModeExpiration;
            trend.DisplayMode = Instance.waterMark.DisplayMode;


            // RefreshImage is carried over only when the shared watermark is Disabled.
            if (Instance.waterMark.DisplayMode == DisplayModeEnum.Disabled)
            {
                trend.DisplayMode = DisplayModeEnum.Disabled;
                trend.RefreshImage = Instance.waterMark.RefreshImage;
            }
            
            Interlocked.Increment(ref instanceCounter);
            Interlocked.Increment(ref identifierCounter);

            return Instance;
        }

        private TrendAction(IWatermarkControl trend)
        {
            waterMark = trend;

            // Must run before any DoLogString call so iLicenseCalls holds the registered flag id.
            SetLogIdentity();

            if (iLicenseCalls != 0)
                ElleLix.Diagnostics.Logger.LogInfo("Licensing log flag is enabled.");

            // The result is ignored; later timer ticks repeat the check.
            InitLicensing(false);

            licenseTimer = new System.Windows.Forms.Timer();
            licenseCheckEventHandler = new EventHandler(licenseTimer_Tick);
            identifier = identifierCounter;

            licenseTimer.Tick += licenseCheckEventHandler;

            // With identifierCounter below 5 the product is 0 and the interval is set to one
            // minute. Otherwise the Timer's 100 ms default is left and the lower clamp raises it
            // to one minute, so checks run every 60 seconds in both cases.
            if (60000 * (identifierCounter / 5) <= 0)
            {
                licenseTimer.Interval = 60000;
            }

            if (licenseTimer.Interval > 120000)
            {
                licenseTimer.Interval = 120000;
            }
            else if (licenseTimer.Interval < 60000)
            {
                licenseTimer.Interval = 60000;
            }

            // A Windows Forms timer raises Tick on the creating thread's message loop, so ticks do
            // not overlap one another.
            licenseTimer.Enabled = true;
        }

        /// <summary>
        /// Returns true straight away after DisableLicensing when a cloud HTTP server is connected.
        /// Otherwise it starts a license request and reports the current acquired status.
        /// </summary>
        private bool InitLicensing(bool bResetLicensing)
        {
            DoLogString(0, string.Format("Licensing - Initialization {0}", bResetLicensing));

            SetLogIdentity();

            bool bResetLicenseInServer = ConnectedToNCH();
            DoLogString(0, string.Format("Licensing - connection to NCH:: {0}", bResetLicenseInServer));

            if (bResetLicenseInServer)
            { 
                DisableLicensing();
                return true;
            }

            if (bResetLicensing)
            {
                licenseActiveFactoryAcquired = false;
                DoLogString(0, "Licensing - Reset");
            }

            if (GetHistorianServersInterface() != null)
            {
                Tuple<ElleLix.HistClient.Database.IServersInterface> checkedOutServer = GetHistorianServersInterface();
                // Task.Run is not awaited, so the log line and GetLicenseStatus below may read the
                // status before InvokeLicense finishes; a later tick picks up the result.
                Task.Run(() =>
                { 
                    ElleLix.HistClient.AddIns.LicenseAPIHelper.InvokeLicense(checkedOutServer.Item1);
                });

                DoLogString(0, string.Format("Licensing - IsLicenseAcquired {0}", ElleLix.HistClient.AddIns.LicenseAPIHelper.LicenseAcquiredStatus));
            }
            return GetLicenseStatus();
        }

        /// <summary>
        /// The identity name is set only when the logger is not yet loaded, but the "Licensing"
        /// flag is registered again on every call.
        /// </summary>
        private void SetLogIdentity()
        {
            if (!ElleLix.Diagnostics.Logger.IsLoaded)
            {
                ElleLix.Diagnostics.Logger.ResetLoggerCheck();
                ElleLix.Diagnostics.Logger.LogSetIdentityName("aaHistClientTrendObject");
            }

            iLicenseCalls = ElleLix.Diagnostics.Logger.LogRegisterCustomFlag("Licensing");
        }

        #region License Issuing Methods

        private bool GetLicenseStatus()
        {
            if (ElleLix.HistClient.AddIns.LicenseAPIHelper.LicenseAcquiredStatus)
            {
                DoLogString(0, "Licensing - Initialization success");
                licenseActiveFactoryAcquired = true;
                return true;
            }

            DoLogString(0, "Licensing - Initialization Failed");
            licenseActiveFactoryAcquired = false;
            return false;
        }

        /// <summary>
        /// Wraps Servers in a one-item Tuple, or returns null when Servers is unset or an exception
        /// is caught.
        /// </summary>
        private Tuple<ElleLix.HistClient.Database.IServersInterface> GetHistorianServersInterface()
        {
            try
            {
                if (Servers != null)
                    return new Tuple<ElleLix.HistClient.Database.IServersInterface>(Servers);

                DoLogString(0, string.Format("Historian Server not available"));
                return null;
            }
            catch (Exception ex)
            {
                DoLogString(0, string.Format("Exception: {0}", ex.Message));
            }
            return null;
        }

        private void licenseTimer_Tick(object sender, EventArgs e)
        {
            DoLogString(0, "Licensing - Check Tick licenseActiveFactoryAcquired " + licenseActiveFactoryAcquired);           
            // Example: with a license held, ticks 1 to 4 return and tick 5 continues, so at
            // one-minute intervals the full check runs about every five minutes.
            if (licenseActiveFactoryAcquired == true)
            {
                //if we have already obtained the license, wait 5 minutes, then reset.
                if (++waitForCheckLicense % 5 != 0)
                {                        
                    return;
                }
            }
            // Reset here so the five-tick count restarts after each full check, and also on every
            // tick while no license is held.
            waitForCheckLicense = 0;

            bool bLicenseStatus = ConnectedToNCH();
            DoLogString(0, "Licensing - connection to NCH:: " + bLicenseStatus);

            if (bLicenseStatus == true)
            {
                DisableLicensing();
                return;
            }
                           
            // Passing true clears the acquired flag first, so the flag reflects only the fresh
            // status read.
            if (InitLicensing(true) == false)
            {
                DoLogString(0, "Licensing - Try again to get the license request objects");
            }

            if (licenseActiveFactoryAcquired && waterMark != null)
            {
                waterMark.DisplayMode = DisplayModeEnum.Normal;
                return;
            }

            // Only the first failed tick is skipped; every later one moves the demo state forward.
            if (delayDemoMode == true)
            {
                delayDemoMode = false;
                return;
            }

            RequestActiveFactoryLicense();
        }

        /// <summary>
        /// Example: a Normal watermark at 10:00 becomes Demo with expiry 10:15, ticks before 10:15
        /// keep Demo, and the first tick at or after 10:15 sets Disabled with RefreshImage. A
        /// Disabled watermark stays Disabled and only gets RefreshImage set. The expiry is compared
        /// against the demoExpiration field, not the watermark's copy.
        /// </summary>
        private void RequestActiveFactoryLicense()
        {
            DoLogString(0, "Licensing - Do Request ActiveFactory");

            licenseActiveFactoryAcquired = false;

            if (waterMark.DisplayMode == DisplayModeEnum.Disabled)
            {
                waterMark.RefreshImage = true;
            }
            else if (waterMark.DisplayMode != DisplayModeEnum.DemoMode)
            {
                DoLogString(0, "Licensing - Do Request ActiveFactory - Transition to Demo Mode");
                demoExpiration = DateTime.Now.AddMinutes(DEMOMODEMAXTIMEINMINUTES);
                waterMark.DemoExpiration = demoExpiration;
                waterMark.DemoModeStartedAt = DateTime.Now;
                waterMark.DisplayMode = DisplayModeEnum.DemoMode;
            }
            else if (DateTime.Now < demoExpiration)
            {
                DoLogString(0, "Licensing - Do Request ActiveFactory - License Not Found");
                waterMark.DisplayMode = DisplayModeEnum.DemoMode;
            }
            else if (waterMark.DisplayMode != DisplayModeEnum.Disabled)
            {
                DoLogString(0, "Licensing - Do Request ActiveFactory - Transition to Disabled Mode");
                waterMark.DisplayMode = DisplayModeEnum.Disabled;
                waterMark.RefreshImage = true;
            }
        }

        /// <summary>
        /// True only when the latest trend is an aaChartControl whose PeekServersCreated returns
        /// true.
        /// </summary>
        private bool CheckPeekServers()
        {
            if ((myTrend != null))
            {
                aaChartControl trObj = ((myTrend as aaChartControl));
                if ((trObj != null))
                {
                    if ((trObj.PeekServersCreated()))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Stops at the first server that is non-null, uses HTTP, is logged on and whose
        /// aaHttpServer isOnPrem is false; exceptions are logged and the current bReturn is
        /// returned.
        /// </summary>
        private bool ConnectedToNCH()
        {
            bool bReturn = false;
            try
            {
                bool checkPeekServers = CheckPeekServers();
                if (checkPeekServers == true && Servers != null)
                {
                    for (int i = 0; i < Servers.Items.Length; i++)
                    {
                        ElleLix.HistClient.Database.IServerInterface iSServer = Servers.Items[i];
                        if (iSServer != null && iSServer.UseHttp && iSServer.LoggedOn && !(iSServer as ElleLix.HistClient.Database.aaHttpServer).isOnPrem)
                        {
                            bReturn = true;
                            DoLogString(0, string.Format("Connected to NCH serverURL '{0}' Server Name: '{1}'", iSServer.BaseURLAddress, iSServer.Name));
                            break;
                        }
                    }
                }
                return bReturn;

            }
            catch (Exception ex)
            {
                DoLogString(0, string.Format("ConnectTo NCH: Exception: {0}", ex.Message));
                return bReturn;
            }
        }

        /// <summary>
        /// Setting the acquired flag to true makes later ticks skip four of five checks even though
        /// no license is held; errors are only logged.
        /// </summary>
        private void DisableLicensing()
        {
            try
            {
                if (ElleLix.HistClient.AddIns.LicenseAPIHelper.LicenseAcquiredStatus == true)
                {
                    ElleLix.HistClient.AddIns.LicenseAPIHelper.ReleaseLicense();
                }

                licenseActiveFactoryAcquired = true;
                if (waterMark != null)
                {
                    waterMark.DisplayMode = DisplayModeEnum.Normal;
                    waterMark.Feature1DisplayMode = Feature1DisplayModeEnum.Normal;
                }
            }
            catch (Exception ex)
            {
                ElleLix.Diagnostics.Logger.LogError(
                "DisableLicensing:: Error: " +
                ex.Message + ex.StackTrace);
            }
        }
        #endregion

        /// <summary>
        /// Write-only; the value is stored and logged.
        /// </summary>
        public string LicensingWebServiceUrl
        {
            set 
            {
                m_strLicensingWebServiceUrl = value;
                DoLogString(0, string.Format("License Web Service URL is set to {0}", m_strLicensingWebServiceUrl));
            }
        }
       
        /// <summary>
        /// returns Boolean designating whether the license status could be shown
        /// </summary>
        /// <returns>True: License details were displayed successfully, False: License status could not be retrieved</returns>
        public virtual bool ShowLicenseDetails()
        {
            // licStatus is never changed, so the method returns true unless the try block throws.
            bool licStatus = true;
            try
            {
                dynamic licInfoStatus = null;
                string UnknownStatus = "Unknown";
                LicenseStatusBox.LicenseStatusForm licDialog = new LicenseStatusBox.LicenseStatusForm();

                if (!licenseInitialized)
                {
                    InitLicensing(true);
                    licenseInitialized = true;
                }

                // When connected to a cloud server the dialog shows fixed texts and no license
                // query runs.
                if (ConnectedToNCH() == true)
                {
                    licDialog.UpdateLicenseTypeControl = "Not Required";
                    licDialog.UpdateExpiryDateControl = "Not Applicable";
                    licDialog.UpdateAcquriedStatusText = "Not Applicable";
                }
                else
                {
                    // The query runs on the thread pool and the continuation is scheduled on the
                    // dialog's CurrentSynchronization, so controls are updated on the dialog's
                    // thread. A null result or an empty field shows "Unknown".
                    Task.Run(() =>
                    { 
                        licInfoStatus = ElleLix.HistClient.AddIns.LicenseAPIHelper.GetLicenseStatusInDetail();
                    }).ContinueWith(t =>
                    { 
                        licDialog.UpdateLicenseTypeControl = (licInfoStatus != null && !string.IsNullOrEmpty(licInfoStatus.FeatureName)) ? licInfoStatus.FeatureName : UnknownStatus;
                        licDialog.UpdateExpiryDateControl = (licInfoStatus != null && !string.IsNullOrEmpty(licInfoStatus.ExpirationDate)) ? licInfoStatus.ExpirationDate : UnknownStatus;
                        licDialog.UpdateAcquriedStatusText = (licInfoStatus != null && !string.IsNullOrEmpty(licInfoStatus.UserMessage)) ? licInfoStatus.UserMessage : UnknownStatus;
                    }, licDialog.CurrentSynchronization);
                }
                // Opens at once and blocks until closed; the detail fields may fill in while it is
                // already showing.
                licDialog.ShowDialog();
            }
            catch (Exception ex)
            {
                ElleLix.HistClient.Util.aaSandBox.MessageBox(null, string.Format("Error While Retrieving License Details : {0} License Details", ex.Message),
                                       "License Status", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            return licStatus;
        }

        #region IDisposable methods
        public void Dispose()
        {
            // Each Dispose call lowers the shared count, whichever trend calls it; only the call
            // that reaches zero stops the timer, detaches its handler, clears Instance and
            // releases the license.
            Interlocked.Decrement(ref instanceCounter);

            if (instanceCounter == 0)
            {
                licenseActiveFactoryAcquired = false;
                if (licenseTimer != null)
                {
                    licenseTimer.Enabled = false;
                    licenseTimer.Tick -= licenseCheckEventHandler;
                }
                Instance = null;
                ElleLix.HistClient.AddIns.LicenseAPIHelper.ReleaseLicense();
            }
        }
        #endregion

        /// <summary>
        /// Severity 1 logs a warning, 2 an error, and any other value goes to the Licensing custom
        /// flag. Every caller in this class passes 0. Messages are prefixed with the identifier,
        /// for example "[0] Licensing - Reset".
        /// </summary>
        public void DoLogString(int iSeverity, string sMessage)
        {
            string msg = string.Format("[{0}] {1}", identifier.ToString(), sMessage);

            if (iSeverity == 1)
            {
                ElleLix.Diagnostics.Logger.LogWarning(msg);
            }
            else if (iSeverity == 2)
            {
                ElleLix.Diagnostics.Logger.LogError(msg);
            }
            else
            {
                ElleLix.Diagnostics.Logger.LogCustom(iLicenseCalls, msg);
            }
        }

        #endregion
    }
}
