using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Security.Principal;
using System.Windows.Forms;
using ArchestrA.Diagnostics;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.AddIns
{
    internal static class LicenseAPIHelper
    {
        private const string HistorianClientProduct = "historian";

        private const string HistorianClientVersion = "23.1";

        private const string HistorianIClient = "i-client";

        private const string HistorianIClientDesktop = "i-clientrds";

        private const string HistorianIClientAny = "i-clientany";

        private const string SpeIEnterprise = "i-enterprise";

        private const string EnterpriseProduct = "spe";

        private const string MsgStatus = "ok";

        private const string MsgBox = "---------- Requested License Historian Client {0} ----------\n {1}\n {2}.\n {3}";

        private static bool IsRDSNode = false;

        private static bool IsRDSNodeInitialized = false;

        public static string previousFeatureAcquired = string.Empty;

        //Lock
        static object lockObject = new object();

        /// <summary>
        /// Client License Object.
        /// </summary>
        private static object objectOfClientLicense = null;

        /// <summary>
        /// interface Client License.
        /// </summary>
        private static Assembly licConnectionObject = null;

        /// <summary>
        /// License Loader Object.
        /// </summary>
        private static Assembly licLoaderObject = null;

        /// <summary>
        /// License Management Object.
        /// </summary>
        private static Assembly licManagementObject = null;

        /// <summary>
        /// Storing type Data.
        /// </summary>
        private static Type managementInfoType = null;

        /// <summary>
        /// temp for Current Historian Server.
        /// </summary>
        private static IServerInterface currentHistorianServer = null;

        /// <summary>
        /// Checks the configure license.
        /// Check if it is configured or not.
        /// </summary>
        private static bool licenseConfigured = false;

        /// <summary>
        ///  To Store UserName.
        /// </summary>
        private static string currentUser = string.Empty;

        /// <summary>
        /// To Store Acquired Feature.
        /// </summary>
        private static string acquiredFeatureName = string.Empty;

        private static bool isRDSMsgLoggedOnce = false;

        /// <summary>
        /// Constructor : to Load License Binaries.
        /// </summary>
        static LicenseAPIHelper()
        {
            bool loadLic = false;
            int loading = 0;

            loadLic = LoadLicApiAssemblyObjects();
            if (loadLic)
            {
                // This runs in the static constructor. If loading fails, the client object stays
                // null, and the later calls that go through it will fail.
                loadLic = Convert.ToBoolean(licLoaderObject.GetType("LicAPI.LicAPILoader.LicAPILoader").GetMethod("LoadLibraries").Invoke(null, new object[] { loading }), CultureInfo.CurrentCulture);
                loading = Convert.ToInt32(loading);
            }

            if (!loadLic)
            {
                Logger.LogWarning("Unable to Load the Licensing API DLL");
                LicenseAcquiredStatus = false;
                return;
            }

            lock (lockObject)
            {
                // CreateInstance is a static factory method, so it is invoked with a null target.
                objectOfClientLicense = GetClientLicenseFactory("CreateInstance", null).Item1;
            }
        }

       

        #region Property Defination

        /// <summary>
        /// Gets a value indicating whether License Status is Acquired.
        /// </summary>
        /// <value>
        /// <c>true</c> if [license acquired status]; otherwise, <c>false</c>.
        /// </value>
        public static bool LicenseAcquiredStatus { get; private set; }

        /// <summary>
        /// Gets the current user.
        /// </summary>
        private static string CurrentUser
        {
            get
            {
                // The user name is resolved once and cached. The environment domain and user are
                // only used when no Windows identity is available.
                if (string.IsNullOrEmpty(currentUser))
                {
                    WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
                    if (windowsIdentity == null)
                    {
                        currentUser = Environment.UserDomainName + "\\" + Environment.UserName;
                    }
                    else
                    {
                        currentUser = windowsIdentity.Name;
                    }
                }

                return currentUser;
            }
        }

        #endregion

        /// <summary>
        /// Invokes the license.
        /// to Acquire License provided Servers.
        /// </summary>
        /// <param name="currentServers">The current servers.</param>
        public static void InvokeLicense(IServersInterface currentServers)
        {
            LicenseAcquiredStatus = GetLicense(currentServers);
        }

        /// <summary>
        /// Invokes the license.
        /// to Acquire License provided Server.
        /// </summary>
        /// <param name="activeServer">The active server.</param>
        public static void InvokeLicense(IServerInterface activeServer)
        {
            LicenseAcquiredStatus = GetLicense(activeServer);
        }

        /// <summary>
        /// Gets the last error.
        /// </summary>
        /// <returns> Last Encountered Error.</returns>
        public static string GetLastError()
        {
            return Convert.ToString(GetManagementInfoTypeMethod("GetLastError", null).Item1, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the license server configuration.
        /// to Get LicenseServer Configuration.
        /// </summary>
        /// <param name="primaryHostName">Name of the primary host.</param>
        /// <param name="primaryHostId">The primary host identifier.</param>
        /// <param name="bkpHostName">Name of the BKP host.</param>
        /// <param name="bkpHostId">The BKP host identifier.</param>
        /// <param name="portNumber">The port number.</param>
        /// <returns>
        /// 1 if successful. Otherwise returns Respective Error Code.
        /// </returns>
        public static int GetLicenseServerConfiguration(out string primaryHostName, out string primaryHostId, out string bkpHostName, out string bkpHostId, out string portNumber)
        {
            primaryHostName = string.Empty;
            primaryHostId = string.Empty;
            bkpHostName = string.Empty;
            bkpHostId = string.Empty;
            portNumber = string.Empty;

            object[] parameters = { primaryHostName, primaryHostId, bkpHostName, bkpHostId, portNumber };
            // Reflection copies out-parameter results back into this array. That is why the values
            // are read from Item2 and not from the locals.
            var returnTuple = GetManagementInfoTypeMethod("GetLicenseServerConfiguration", parameters);
            int returnCode = Convert.ToInt32(returnTuple.Item1, CultureInfo.CurrentCulture);

            if (returnTuple.Item2.Length == 3)
            {
                primaryHostName = Convert.ToString(returnTuple.Item2[0], CultureInfo.CurrentCulture);
                primaryHostId = Convert.ToString(returnTuple.Item2[1], CultureInfo.CurrentCulture);
                portNumber = Convert.ToString(returnTuple.Item2[3], CultureInfo.CurrentCulture);
                return returnCode;
            }
            else if (returnTuple.Item2.Length == 5)
            {
                primaryHostName = Convert.ToString(returnTuple.Item2[0], CultureInfo.CurrentCulture);
                primaryHostId = Convert.ToString(returnTuple.Item2[1], CultureInfo.CurrentCulture);
                bkpHostName = Convert.ToString(returnTuple.Item2[2], CultureInfo.CurrentCulture);
                bkpHostId = Convert.ToString(returnTuple.Item2[3], CultureInfo.CurrentCulture);
                portNumber = Convert.ToString(returnTuple.Item2[4], CultureInfo.CurrentCulture);
            }

            return returnCode;
        }

        /// <summary>
        /// Gets the license status.
        /// Provides Feature Name, License Status and Version by Looping thru Licenses Collection in License Status.
        /// </summary>
        /// <returns>Feature Name, License Status and Version in string array</returns>
        public static string[] GetLicenseStatus()
        {
            var returnTuple = GetLicExpiryStatusDetails();
            if (returnTuple.Item1)
            {
                IEnumerable<object> list = returnTuple.Item2;
                foreach (dynamic item in list)
                {
                    if (!string.IsNullOrEmpty(item.FeatureName))
                    {
                        // The first license with a non-empty feature name is reported, paired with
                        // this client's fixed version and not a version from the server.
                        return new string[] { item.FeatureName, item.Status, HistorianClientVersion };
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Releases the license.
        /// to Release License.
        /// </summary>
        /// <returns>bool ReleaseLicense Success/Failure.</returns>
        public static bool ReleaseLicense()
        {
            bool returnCode = false;

            if (objectOfClientLicense != null)
            {
                returnCode = Convert.ToBoolean(GetClientLicInterfacesMembers("ReleaseLicense", null).Item1, CultureInfo.CurrentCulture);
                Logger.LogTrace("Releasing License for  : " + acquiredFeatureName);
                // The status is cleared whenever a client object exists, whether or not the
                // release call reported success.
                LicenseAcquiredStatus = false;
            }

            return returnCode;
        }

        /// <summary>
        /// Get the license status in detail.
        /// This method will be used by Query Control Plug-in to check the Product License.
        /// </summary>
        /// <returns>Returns License status and message if failed.</returns>
        public static object GetLicenseStatusInDetail()
        {
            string licenseStatus = string.Empty;
            string expirationDate = string.Empty;
            string licenseName = string.Empty;
            string acquireLicErrorMessage = string.Empty;
            string errorMessage = string.Empty;

            try
            {
                string[] result = GetLicenseExpirationDetails();

                Logger.LogTrace(string.Format(CultureInfo.CurrentCulture, "GetLicenseExpirationDetails length: {0}", result.Length));
                if (result.Length >= 3)
                {
                    expirationDate = result[0];
                    // A permanent license is labelled "Perpetual". Otherwise index 1 is used as
                    // the name shown.
                    licenseName = Convert.ToBoolean(result[2]) ? "Perpetual" : result[1];
                }
                else
                {
                    Logger.LogTrace("Error: " + result[0]);
                    errorMessage = result[0];
                }

                string[] acquireLicStatus = null;
                // The status is read at most twice. The error text is only kept if both reads
                // return null.
                for (int retryCount = 0; retryCount <= 1; retryCount++)
                {
                    acquireLicStatus = GetLicenseStatus();
                    //if acquireLicStatus contains valid data then break the for loop
                    if (acquireLicStatus != null)
                    {
                        break;
                    }

                    acquireLicErrorMessage = string.Format(CultureInfo.CurrentCulture, "Unable to read the License Status." + Environment.NewLine + "Check if the License Server is configured." + Environment.NewLine + "Check if the License Server is in the Network.");
                }

                Logger.LogTrace(string.Format(CultureInfo.CurrentCulture, "GetLicenseStatus length: {0}", acquireLicStatus == null ? 0 : acquireLicStatus.Length));
                if (acquireLicStatus != null && acquireLicStatus.Length >= 3)
                {
                    Logger.LogTrace("License status: " + acquireLicStatus[1]);
                    // A license counts as acquired only when its status equals "ok", ignoring
                    // case. Any other status clears the license name.
                    if (acquireLicStatus[1].Equals(MsgStatus, StringComparison.OrdinalIgnoreCase))
                    {
                        licenseStatus = "Acquired successfully";
                    }
                    else
                    {
                        licenseStatus = string.Empty;
                        Logger.LogTrace("Cannot find license");
                        licenseName = string.Empty;
                    }

                    errorMessage = string.Format(CultureInfo.CurrentCulture, MsgBox, HistorianClientVersion, expirationDate, licenseStatus, licenseName);
                }
                else
                {
                    Logger.LogTrace(string.Format(CultureInfo.CurrentCulture, "Error: {0}", acquireLicErrorMessage));
                    errorMessage = acquireLicErrorMessage;
                }

                // The caller receives an anonymous type, so the property names here are part of
                // what the consuming plug-in reads.
                return new { expirationDate, licenseStatus, licenseName, acquireLicErrorMessage };
            }
            catch (Exception e)
            {
                errorMessage = string.Format(CultureInfo.CurrentCulture, "Error: {0}", e.Message);
                var result = new { expirationDate = string.Empty, licenseStatus = string.Empty, licenseName = string.Empty, acquireLicErrorMessage = errorMessage };
                Logger.LogError(MethodBase.GetCurrentMethod()?.ToString() + e.Message + e.StackTrace);
                return result;
            }
        }

        /// <summary>
        /// Gets the license.
        /// to request License for Historian Client.
        /// </summary>
        /// <param name="currentServers">Holds current Servers information.</param>
        /// <returns>Returns License Requestee status.</returns>
        public static bool GetLicense(IServersInterface currentServers)
        {
            // Only servers with a major version of 12 or higher are considered, and the first
            // match in list order is used. If none match, a null server is passed and the license
            // is still requested without configuring.
            return GetLicense(GetHistorianServer(currentServers, i => i >= 12));
        }

        /// <summary>
        /// Gets the license.
        /// to request License for Historian Client.
        /// </summary>
        /// <param name="activeServer">Holds current Server information.</param>
        /// <returns>Returns License Requestee status.</returns>
        public static bool GetLicense(IServerInterface activeServer)
        {
            bool returnCode = false;

            if (activeServer != null)
            {
                // The server is remembered so that IsLicensed can request again later without
                // being given it.
                currentHistorianServer = activeServer;
                LicenseConfigured(activeServer);
            }

            try
            {
                if (RequestLicense())
                {
                    returnCode = true;
                    Logger.LogTrace("GetLicense: Acquired License successfully");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Error Acquiring License: " + ex.ToString());
            }

            // A failed attempt also clears the status, including one acquired earlier.
            LicenseAcquiredStatus = returnCode;

            return returnCode;
        }

        /// <summary>
        /// Checks if it is licensed or not.
        /// </summary>
        /// <returns>Licensed status.</returns>
        public static bool IsLicensed()
        {
            bool returnCode = false;
            // The server is set only by GetLicense with a non-null server. Until that happens this
            // always returns false.
            if (currentHistorianServer == null)
            {
                Logger.LogWarning("Historian server cannot be empty");
                return false;
            }

            try
            {
                if (RequestLicense())
                {
                    returnCode = true;
                    Logger.LogTrace("IsLicensed: Acquired License successfully");
                }
            }
            catch (Exception ex)
            {
                Logger.LogError("Error Acquiring License: " + ex.ToString());
            }

            return returnCode;
        }

        /// <summary>
        /// To Get Client License Member.
        /// </summary>
        /// <param name="methodName">Method Name.</param>
        /// <param name="parameters">Passing Parameters.</param>
        /// <returns>Tuple of Object and parameters.</returns>
        private static Tuple<object, object[]> GetClientLicInterfacesMembers(string methodName, object[] parameters)
        {
            return new Tuple<object, object[]>(licConnectionObject.GetType("LicAPI.IConnectionClient.IClientLicensing").GetMethod(methodName).Invoke(objectOfClientLicense, parameters), parameters);
        }

        /// <summary>
        /// To Get Client License Factory.
        /// </summary>
        /// <param name="methodName">Method Name.</param>
        /// <param name="parameters">Passing Parameters.</param>
        /// <returns>Tuple of Object and parameters.</returns>
        private static Tuple<object, object[]> GetClientLicenseFactory(string methodName, object[] parameters)
        {
            return new Tuple<object, object[]>(licConnectionObject.GetType("LicAPI.IConnectionClient.ClientLicensingFactory").GetMethod(methodName).Invoke(null, parameters), parameters);
        }

        /// <summary>
        /// To Get License Status and Expiry Details.
        /// </summary>
        /// <returns>bool Status, License Collections.</returns>
        private static Tuple<bool, IEnumerable<object>> GetLicExpiryStatusDetails()
        {
            bool returnCode = false;
            Type listOfLicenses = licConnectionObject.GetType("LicAPI.IConnectionServer.LicAcquisitionFeatureExpirationStatus");
            // The licensing API fills a caller-supplied list of its own item type. The list is
            // created through reflection because the type only exists in the dynamically loaded
            // assembly.
            object lisComponent = Activator.CreateInstance(typeof(List<>).MakeGenericType(listOfLicenses));

            object[] parameters = new object[] { lisComponent };
            var returnTuple = GetClientLicInterfacesMembers("GetLicenseStatus", parameters);
            returnCode = Convert.ToBoolean(returnTuple.Item1, CultureInfo.CurrentCulture);

            // Item2[0] holds the list of dynamic objects
            var items = returnTuple.Item2[0] as IEnumerable<object>;
            return new Tuple<bool, IEnumerable<object>>(returnCode, items);
        }

        /// <summary>
        /// Sets the license server configuration.
        /// to Set the Configuration of License Server.
        /// </summary>
        /// <param name="primaryHostName">Primary hostname of a License server.</param>
        /// <param name="primaryHostId">Primary hostid is to the Host id of License Server.</param>
        /// <param name="bkpHostName">(leave blank if no backup hostname) Backup hostname of a License server.</param>
        /// <param name="bkpHostId">(leave blank if no backup hostid) Backup hostid is to the Host id of License Server.</param>
        /// <param name="portNumber">Port number to be used by license server.</param>
        /// <returns>
        /// 1 if successful otherwise returns error code. Call the Method GetLastError().
        /// </returns>
        private static int SetLicenseServerConfiguration(string primaryHostName, string primaryHostId, string bkpHostName, string bkpHostId, string portNumber)
        {
            object[] parameters = new object[] { primaryHostName, primaryHostId, bkpHostName, bkpHostId, portNumber };
            return Convert.ToInt32(GetManagementInfoTypeMethod("SetLicenseServerConfiguration", parameters).Item1, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// To Get Management info types.
        /// </summary>
        /// <param name="methodName">Method Name.</param>
        /// <param name="parameters">offered parameters.</param>
        /// <returns>Tuple of Objects.</returns>
        private static Tuple<object, object[]> GetManagementInfoTypeMethod(string methodName, object[] parameters)
        {
            // The type is resolved again on every call. Its methods are static, so the target
            // passed to Invoke is null.
            managementInfoType = licManagementObject.GetType("LicAPI.ManagementInfo.ManagementInfo");
            return new Tuple<object, object[]>(managementInfoType.GetMethod(methodName).Invoke(null, parameters), parameters);
        }

        /// <summary>
        /// To Load License API Binaries.
        /// </summary>
        /// <returns>bool Success/Failure.</returns>
        private static bool LoadLicApiAssemblyObjects()
        {
            bool returnCode = false;
            try
            {
                // All three assemblies must load, otherwise false is returned. Fields that were
                // assigned before the failure keep their values.
                licConnectionObject = Assembly.Load("LicAPIConnection, Version=1.0.0.0, Culture=neutral, PublicKeyToken=f38dd1355e655fec");
                licLoaderObject = Assembly.Load("LicAPILoader, Version=1.0.0.0, Culture=neutral, PublicKeyToken=f38dd1355e655fec");
                licManagementObject = Assembly.Load("LicAPIManagement, Version=1.0.0.0, Culture=neutral, PublicKeyToken=f38dd1355e655fec");

                returnCode = true;
            }
            catch (BadImageFormatException imageFormatEx)
            {
                Logger.LogError("Bad Image format Exception occurred :" + imageFormatEx.Message);
            }
            catch (Exception exception)
            {
                Logger.LogError("Exception Occurred while loading the License Binaries : " + exception.Message);
            }

            return returnCode;
        }

        /// <summary>
        /// Gets the license expiration details.
        /// To get License Expiry status for ComponentName.
        /// </summary>
        /// <returns>License Acquisition Expiry.</returns>
        private static string[] GetLicenseExpirationDetails()
        {
            var returnTuple = GetAcquisitionExpiryDetails();
            if (returnTuple.Item1)
            {
                IEnumerable<object> list = returnTuple.Item2;
                foreach (dynamic item in list)
                {
                    if (!string.IsNullOrEmpty(item.ComponentName))
                    {
                        // The first entry with a component name wins. The order is component name,
                        // expiration date and a permanent flag.
                        return new string[] { item.ComponentName, item.ExpirationDate.ToString(), item.IsPermanent.ToString() };
                    }
                }
            }

            int lastError = Convert.ToInt32(GetClientLicInterfacesMembers("GetLicenseAcquisitionError", null).Item1, CultureInfo.CurrentCulture);
            // On failure a single-element array is returned. It is built by splitting a message
            // that contains no comma, so callers tell success from failure by checking for a
            // length of at least 3.
            return string.Format(CultureInfo.CurrentCulture, "License Expiration Details failed With Error Code {0}", lastError).Split(',');
        }

        /// <summary>
        /// To Get Acquisition Expiry Details.
        /// </summary>
        /// <returns>bool Status, List of Objects.</returns>
        private static Tuple<bool, IEnumerable<object>> GetAcquisitionExpiryDetails()
        {
            Type listOfLicenses = licConnectionObject.GetType("LicAPI.IConnectionServer.LicAcquisitionExpiryDetails");
            object lisComponent = Activator.CreateInstance(typeof(List<>).MakeGenericType(listOfLicenses));

            object[] parameters = new object[] { lisComponent };
            var returnTuple = GetClientLicInterfacesMembers("GetLicenseExpirationDetails", parameters);
            bool returnCode = Convert.ToBoolean(returnTuple.Item1, CultureInfo.CurrentCulture);

            // Item2[0] holds list of dynamic objects
            var items = returnTuple.Item2[0] as IEnumerable<object>;
            return new Tuple<bool, IEnumerable<object>>(returnCode, items);
        }

        /// <summary>
        /// Requests the license.
        /// Used to Call Sequencing AddLicenseRequestInfo then Acquire License.
        /// </summary>
        /// <returns>License Status.</returns>
        private static bool RequestLicense()
        {
            bool returnCode = false;
            string licenseDescription = string.Empty;

            try
            {
                Logger.LogTrace("RequestLicense: Requesting for License");
                var licenseLoader = licLoaderObject.GetType("LicAPI.LicAPILoader.LicAPILoader");
                PropertyInfo LCALLicAPIAssemblyInfo = licenseLoader.GetProperty("LCALLicAPIAssembly");
                // LicAPILoader exposes this as a static property. The object passed to GetValue is
                // ignored for static properties, and a null value means the underlying licensing
                // assembly was not loaded.
                var LCALLicAPIAssemblyInfoValue = LCALLicAPIAssemblyInfo.GetValue(LCALLicAPIAssemblyInfo);
                if (LCALLicAPIAssemblyInfoValue == null)
                {
                    Logger.LogWarning("Load LicAPI Assembly failed");
                    return returnCode;
                }

                // The Remote Desktop check runs WMI queries, so it is done once per process and
                // cached. The initialized flag is set before the query so that a failing query is
                // not retried.
                if (!IsRDSNodeInitialized)
                {
                    Logger.LogTrace("Checking for Remote Desktop Services");
                    IsRDSNodeInitialized = true;
                    IsRDSNode = IsRDSEnabled();
                    Logger.LogTrace("Remote Desktop Services value is set to: " + IsRDSNode.ToString());
                }

                if (!string.IsNullOrEmpty(previousFeatureAcquired))
                {
                    string previousDevice = GetDeviceIdentity();
                    if (previousFeatureAcquired.Contains(HistorianIClientDesktop))
                    {
                        // This uses the same device naming as the acquisition loop, so a retried
                        // remote-desktop feature is requested under the name it was first acquired
                        // with.
                        previousDevice = $"RDS_{Environment.MachineName}";
                    }

                    if (FeatureBasedLicenseRequest(previousDevice, previousFeatureAcquired))
                    {
                        // A feature that was acquired once is retried first with the same device
                        // name, so a repeat call reuses that feature before walking the full list
                        // again.
                        return true;
                    }
                }

                if (IsEnterpriseLicenseMode())
                {
                    if (FeatureBasedLicenseRequest(GetDeviceIdentity(), SpeIEnterprise))
                    {
                        // Enterprise mode tries only the enterprise feature and never falls back
                        // to the historian features.
                        previousFeatureAcquired = SpeIEnterprise;
                        return true;
                    }
                }
                else
                {
                    List<string> licList;
                    if (IsRDSNode)
                    {
                        // Order matters: the first feature that succeeds wins, so on a Remote
                        // Desktop node the remote-desktop seat is tried before the floating and
                        // per-seat features.
                        licList = new List<string> { HistorianIClientDesktop, HistorianIClientAny, HistorianIClient };
                    }
                    else
                    {
                        licList = new List<string> { HistorianIClientAny, HistorianIClient };
                    }

                    // sequence
                    foreach (var feature in licList)
                    {
                        licenseDescription = feature;
                        string device = GetDeviceIdentity();
                        if (licenseDescription.Contains(HistorianIClientDesktop))
                        {
                            // Remote-desktop features are requested against "RDS_" plus the
                            // machine name rather than the per-device identity. This lets every
                            // session on one host share the same device name, for example
                            // "RDS_HOST01".
                            device = $"RDS_{Environment.MachineName}";
                        }

                        if (FeatureBasedLicenseRequest(device, licenseDescription))
                        {
                            previousFeatureAcquired = licenseDescription;
                            returnCode = true;
                            break;
                        }
                    }

                    // This checks the remembered feature, not just this call's result, so the flag
                    // is also set when a floating feature acquired earlier is still recorded. It
                    // is only ever set to true here.
                    if (previousFeatureAcquired.Contains(HistorianIClientAny))
                    {
                        FlexLicense.FlexflagStatus = true;
                        Logger.LogTrace("Flex License flag status is set to :" + FlexLicense.FlexflagStatus.ToString());
                    }
                }

                if (!returnCode)
                {
                    Logger.LogTrace("Failed to acquire the licenses");
                }
            }
            catch (Exception exception)
            {
                Logger.LogWarning(MethodBase.GetCurrentMethod()?.ToString() + exception.Message + exception.StackTrace);
            }

            return returnCode;
        }

        /// <summary>
        /// This will check whether the license is in enterprise mode.
        /// to get the registry settings and enterprise license distribution value.
        /// </summary>
        /// <returns> returns enterprise mode value as  True/False.</returns>
        private static bool IsEnterpriseLicenseMode()
        {
            bool isEnterpriseMode = false;
            try
            {
                var regSubKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Galleto\Archestra\Plugins\Common Platform\LicenseMode", false);
                if (regSubKey != null)
                {
                    // A missing value or missing key means historian-only mode.
                    if (!regSubKey.GetValueNames().Contains("FlexLicenseType"))
                    {
                        // By Default check for Historian only
                        return false;
                    }

                    string regValue = string.Empty;
                    regValue = regSubKey.GetValue("FlexLicenseType").ToString();

                    // The match is a case-sensitive substring test, so any value containing
                    // "enterprise" selects enterprise mode.
                    if (!string.IsNullOrEmpty(regValue) && regValue.Contains("enterprise"))
                    {
                        isEnterpriseMode = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogTrace("Failed to read enterprise registry settings proceeding to 'Historian' feature check: " + ex.ToString());
            }

            return isEnterpriseMode;
        }

        /// <summary>
        /// This will call the Feature based license request.
        /// To Request License Helper method.
        /// Sequence of calls being.
        /// ResetLicenseRequestInfo then AddLicenseRequestInfo then AcquireLicense().
        /// </summary>
        /// <param name="deviceName">Calling Device('Machine'), Processor, Disk IDs.</param>
        /// <param name="licenseFeature">Calling Feature.</param>
        /// <returns>Feature Based License Status.</returns>
        private static bool FeatureBasedLicenseRequest(string deviceName, string licenseFeature)
        {
            bool returnCode = false;

            //// Reset all legacy license requests since we are requesting a new license
            GetClientLicInterfacesMembers("ResetLicenseRequestInfo", null);

            // The sequence is Reset, then AddLicenseRequestInfo, then AcquireLicense.
            // AcquireLicense is only attempted when the request info was accepted.
            returnCode = ExecuteAddLicRequestInfo(deviceName, licenseFeature);
            Logger.LogTrace(string.Format(CultureInfo.CurrentCulture, "Trying for  : {0} and AddLicenseRequestInfo status : {1}", licenseFeature, returnCode.ToString()));

            if (!returnCode)
            {
                Logger.LogTrace(string.Format(CultureInfo.CurrentCulture, "GetLicenseStatus: AddLicenseRequestInfo returned error: {0} ", GetLastError()));
            }
            else
            {
                // The start time is captured only to log how long AcquireLicense took.
                DateTime startTime = DateTime.UtcNow;
                returnCode = InitiateAcquireLicense();
                if (!returnCode)
                {
                    Logger.LogTrace(string.Format(CultureInfo.CurrentCulture, "Couldn't Acquire License GetLast Error {0}", GetLastError()));
                }
                else
                {
                    acquiredFeatureName = licenseFeature;
                    Logger.LogTrace(string.Format(CultureInfo.CurrentCulture, "Acquired license for : {0} and LicenseAPIHelper Time took Before Acquire: {1}  Time took After Acquire {2}", acquiredFeatureName, startTime.ToString("o", CultureInfo.CurrentCulture), DateTime.UtcNow.ToString("o", CultureInfo.CurrentCulture)));
                    return returnCode;
                }
            }

            return returnCode;
        }

        /// <summary>
        /// Gets the device identity.
        /// To Identity the Device.
        /// </summary>
        /// <returns>Device Unique Identification.</returns>
        private static string GetDeviceIdentity()
        {
            return string.Empty;
        }

        /// <summary>
        /// To execute AddLicRequestInfo.
        /// This method is to pass additional information (for determination of a license) to the License Connection for a forthcoming license request.
        /// NOTE: Use of this method also provides backward compatibility with Legacy Components.
        /// </summary>
        /// <param name="deviceId">Calling Device('Machine'), Processor, Disk IDs.</param>
        /// <param name="feature">Calling Feature.</param>
        /// <returns>bool success/failure.</returns>
        private static bool ExecuteAddLicRequestInfo(string deviceId, string feature)
        {
            // The overload is selected by five string parameters, in this order: product, version,
            // feature, device and user. Features containing "enterprise" are sent under the
            // enterprise product name, and all others under the historian client product.
            return Convert.ToBoolean(licConnectionObject.GetType("LicAPI.IConnectionClient.IClientLicensing").GetMethod("AddLicenseRequestInfo", new[] { typeof(string), typeof(string), typeof(string), typeof(string), typeof(string) }).Invoke(objectOfClientLicense, new object[] { feature.Contains("enterprise") ? EnterpriseProduct : HistorianClientProduct, HistorianClientVersion, feature, deviceId, CurrentUser }), CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Inits license request.
        /// To initiate acquire for License.
        /// </summary>
        /// <returns>acquired status.</returns>
        private static bool InitiateAcquireLicense()
        {
            return Convert.ToBoolean(GetClientLicInterfacesMembers("AcquireLicense", null).Item1, CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Gets the historian server.
        /// to initiate acquire for License.
        /// </summary>
        /// <param name="servers">All Historian Servers.</param>
        /// <param name="selector">Holds the current connected Predicate.</param>
        /// <returns>Active Server.</returns>
        private static IServerInterface GetHistorianServer(IServersInterface servers, Predicate<int> selector)
        {
            try
            {
                if (servers != null)
                {
                    for (int i = 0; i < servers.Items.Length; i++)
                    {
                        IServerInterface item = servers.Items[i];
                        if (selector(item.ServerVersion.Major))
                        {
                            return item;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }

            return null;
        }

        /// <summary>
        /// Gets the license configured.
        /// </summary>
        /// <param name="activeServer">Gets the Active Server to configure License.</param>
        /// <returns>Configured Licensed Status.</returns>
        private static bool LicenseConfigured(IServerInterface activeServer)
        {
            bool isConfigured = false;

            // Once configured, the lookup is skipped for the rest of the process, even if a
            // different server is passed in later.
            if (licenseConfigured)
            {
                return true;
            }

            try
            {
                string returnCodeErrorMessage = string.Empty;

                string primaryHostName, primaryHostId, bkpHostName, bkpHostId, portNumber;
                int returnCode = GetLicenseServerConfiguration(out primaryHostName, out primaryHostId, out bkpHostName, out bkpHostId, out portNumber);
                // The license server is taken from the history server only when the local
                // configuration lacks a primary host name, host id or port. A backup host is
                // optional.
                if (string.IsNullOrEmpty(primaryHostName) || string.IsNullOrEmpty(primaryHostId) || string.IsNullOrEmpty(portNumber))
                {
                    if (GetLicServerDetailsFromHistorian(activeServer, out primaryHostName, out primaryHostId, out bkpHostName, out bkpHostId, out portNumber))
                    {
                        // License server must be tied to a specific Connectivity Host otherwise a Connectivity Host will not be assigned the proper limits.
                        returnCode = SetLicenseServerConfiguration(primaryHostName, primaryHostId, bkpHostName, bkpHostId, portNumber);
                        if (returnCode == 1)
                        {
                            isConfigured = true;
                            licenseConfigured = true;
                        }
                        else
                        {
                            returnCodeErrorMessage = GetLastError();
                            // Error "9" also marks the configuration as done, so later calls skip
                            // configuring. Any other failure leaves the flag false, and
                            // configuration is attempted again on the next GetLicense.
                            if (string.Compare(returnCodeErrorMessage, "9", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                licenseConfigured = true;
                            }

                            Logger.LogTrace(string.Format(CultureInfo.CurrentCulture, "Couldn't set the License Server Configuration ErrorCode: {0} ErrorDesc: {1} ", returnCode, returnCodeErrorMessage));
                        }
                    }
                    else
                    {
                        Logger.LogTrace("Failed to read the License Server from Historian");
                    }
                }
                else
                {
                    // License Server was already configured
                    isConfigured = true;
                    // Need to set it here, because once the License Server setting is configured through MMC then also set it flag licenseConfigured to true.
                    licenseConfigured = true;
                    Logger.LogTrace(string.Format(CultureInfo.CurrentCulture, "The primaryHostName: {0}, primaryHostId: {1}, bkpHostName: {2}, bkpHostId: {3}, portNumber: {4}", primaryHostName, primaryHostId, bkpHostName, bkpHostId, portNumber));
                }
            }
            catch (SystemException systemException)
            {
                Logger.LogError("Error Configuring License from Query Control: " + systemException.ToString());
            }

            return isConfigured;
        }

        /// <summary>
        /// Gets the license Server details from Historian.
        /// </summary>
        /// <param name="historianServer">Active Historian Server.</param>
        /// <param name="primaryHostName">Primary host name.</param>
        /// <param name="primaryHostId">Primary host Id.</param>
        /// <param name="bkpHostName">Backup host name.</param>
        /// <param name="bkpHostId">Backup host Id.</param>
        /// <param name="portNumber">Port number.</param>
        /// <returns>Returns the status.</returns>
        private static bool GetLicServerDetailsFromHistorian(IServerInterface historianServer, out string primaryHostName, out string primaryHostId, out string bkpHostName, out string bkpHostId, out string portNumber)
        {
            bool isLicServerCfgReceived = false;

            primaryHostName = string.Empty;
            primaryHostId = string.Empty;
            bkpHostName = string.Empty;
            bkpHostId = string.Empty;
            portNumber = string.Empty;

            // The server returns one comma-separated string. Only exactly five fields are used:
            // primary name, primary id, backup name, backup id and port, for example
            // "hostA,id1,,,27000". A string with more than five fields leaves all outputs empty
            // and returns false.
            string[] licenseServerData = historianServer.GetLicenseServer().Split(',');
            if (licenseServerData.Length < 5)
            {
                return isLicServerCfgReceived;
            }

            // Expected data from the Historian, licenseServerData array consist of below keys.
            // PrimaryHostName = Pri hostname or platform name
            // PrimaryHostId = Pri hostname id
            // BackUpHostName = Backup hostname or platform name
            // BackUpHostId = Backup hostname id
            // PortNumber
            if (licenseServerData.Length == 5)
            {
                primaryHostName = licenseServerData[0];
                primaryHostId = licenseServerData[1];
                bkpHostName = licenseServerData[2];
                bkpHostId = licenseServerData[3];
                portNumber = licenseServerData[4];
            }

            Logger.LogTrace(string.Format(CultureInfo.CurrentCulture, "GetLicServerDetailsFromHistorian primaryHostName: {0}, primaryHostId: {1}, bkpHostName: {2}, bkpHostId: {3}, portNumber: {4}", primaryHostName, primaryHostId, bkpHostName, bkpHostId, portNumber));
            // Backup name and id may be empty. Primary name, primary id and port are required.
            if (!string.IsNullOrEmpty(primaryHostName) && !string.IsNullOrEmpty(primaryHostId) && !string.IsNullOrEmpty(portNumber))
            {
                isLicServerCfgReceived = true;
            }

            return isLicServerCfgReceived;
        }

        /// <summary>
        /// Method to check if RDS is enabled in the Operating System
        /// </summary>
        /// <returns>True if RDS is enables. Else false.</returns>
        private static bool IsRDSEnabled()
        {
            bool isRDSEnabled = false;

            try
            {
                bool isServerOS = false;

                using (var queryOS = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem"))
                {
                    //ProductType : 1(workstation), 2(domain controller), 3(AppServer)
                    var osResults = queryOS.Get();
                    foreach (var os in osResults)
                    {
                        // ProductType is a uint in WMI, so it is unboxed as uint. Casting it to
                        // int would throw.
                        if ((uint)os.GetPropertyValue("ProductType") == 1) //Workstation
                        {
                            isServerOS = true;
                            break;
                        }
                    }
                }

                // only a non-workstation OS is checked for RDS features
                if (!isServerOS)
                {
                    using (var mc = new ManagementClass("Win32_ServerFeature"))
                    {
                        //// Checking if the RDS is among the installed features.
                        foreach (var instance in mc.GetInstances())
                        {
                            // Win32_ServerFeature IDs are uint. Feature ID 18 is the one this
                            // check treats as Remote Desktop Services.
                            if ((uint)instance["ID"] == (uint)18)
                            {
                                isRDSEnabled = true;
                                // The shared flag makes sure at most one Remote Desktop message is
                                // logged per process, whichever branch runs first.
                                if (!isRDSMsgLoggedOnce)
                                {
                                    Logger.LogTrace(string.Format("This machine has Remote Desktop Services enabled."));
                                    isRDSMsgLoggedOnce = true;
                                }

                                break;
                            }
                        }

                        if(!isRDSEnabled && !isRDSMsgLoggedOnce)
                        {
                            Logger.LogTrace("This machine doesn't have Remote Desktop Services enabled.");
                            isRDSMsgLoggedOnce = true;
                        }
                    }
                }
                else if (!isRDSMsgLoggedOnce)
                {
                    Logger.LogTrace("This machine isn't a server OS. Remote Desktop Services aren't available.");
                    isRDSMsgLoggedOnce = true;
                }
            }
            catch (ManagementException ex)
            {
                Logger.LogTrace(string.Format("Failed to retrive Feature roles installed on this node. ErrorCode: {0} Error message: {1}", ex.ErrorCode, ex.ErrorInformation));
            }
            catch (Exception e)
            {
                Logger.LogTrace(string.Format("Failed to retrieve RDS details :" + e.Message));
            }

            return isRDSEnabled;
        }
    }
}
