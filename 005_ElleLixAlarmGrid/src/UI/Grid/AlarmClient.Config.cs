namespace ElleLix.AlarmGrid.UI.Grid
{
    using System;
    using System.Data;
    using System.IO;
    using System.Security;
    using System.Security.Permissions;
    using System.Xml;
    using ElleLix.AlarmGrid.Common.Constants;
    using ElleLix.AlarmGrid.Common.Util;
    using ElleLix.AlarmGrid.UI.Shared;
    using ElleLix.AlarmGrid.UI.Shared.Util;
    using ElleLix.HistClient.Database;
    using ElleLix.HistClient.Util;

    /// <summary>
    /// Keeps a primary-to-partner server list in EACServer.xml under the common documents folder,
    /// and checks whether a history server is running, over SQL or REST.
    /// </summary>
    public class EACConfiguration
    {
        /// <summary>
        /// Based on History file we are discoveing the Partner name
        /// </summary>
        private string _persistenceFileName = null;
        private string _primaryServerName = null;
        private string _partnerForPrimayServer = null;
        private string _filepath = null;

        /// <summary>
        /// False by default, so state checks go over SQL unless this is set.
        /// </summary>
        private bool retrieveUsingREST = false;
        //Flag to specify whether to retrieve AH data using REST or bypass and use SQL.



        /// <summary>
        /// Determines if REST should be used to retrieve Events in EAC Tag configured mode, bypassing SQL.
        /// </summary>
        internal bool RetrieveUsingREST
        {
            get
            {
                return retrieveUsingREST;
            }
            set
            {
                retrieveUsingREST = value;
            }
        }

        public enum HistorianState
        {
            Running = 1,
            ReadOnly = 2,
            ShutDown = 3
        }

        public enum HistorianNode
        {
            Primary = 1,
            Partner = 2
        }


        /// <summary>
        /// Add the Primary Name and Partner Name in .XML(default). The .XML Path is Documnets\ArchestrA\Historian Client\EACServer.xml
        /// </summary>
        /// <param name="primaryServername">Primary Server name - if the Localhost is the Primary server then primaryName mentioned as "." , if the Localhost is partner then configured "Localhost" as the primaryname</param>
        /// <param name="partnerName">Partner Server Name - if the Localhost is the Primary server then Partner Name mentioned as Partner Name, if the Localhost is partner then configured "." as the partner name</param>
        public void Add(string primaryServername, string partnerName)
        {
            // Only the primary name is required. A null or empty partner is allowed.
            if (string.IsNullOrWhiteSpace(primaryServername))
            {
                throw new ArgumentNullException("ServerName Cant Be Null or empty");
            }

            _primaryServerName = primaryServername;
            _partnerForPrimayServer = partnerName;
            // GetDataFilePath must run first because it sets _filepath, which is used on the next
            // line.
            GetDataFilePath();
            _persistenceFileName = GetDatPathWithFileName(_filepath);
            WriteListToFile();
        }

        /// <summary>
        /// Write the values into list folder
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        private void WriteListToFile()
        {
            // Falls back to the default file when Add has not set a file name.
            if (string.IsNullOrWhiteSpace(_persistenceFileName))
            {
                _persistenceFileName = Path.Combine(GetDataFilePath(), "EACServer.xml");
            }

            SecureXmlDocument xmDoc = new SecureXmlDocument();
            new FileIOPermission(FileIOPermissionAccess.AllAccess, _persistenceFileName).Assert();
            // The folder is created only when the file is missing. CreateDirectory does nothing if
            // the folder already exists.
            if (!File.Exists(_persistenceFileName))
                Directory.CreateDirectory(GetDataFilePath());

            try
            {
                // Any load failure, a missing file or malformed XML, starts over from an empty
                // root. Saving then replaces the old file content.
                try
                {
                    //Will raise if file not found
                    xmDoc.Load(_persistenceFileName);
                }
                catch
                {
                    //If file not found createnew file with Root tag
                    xmDoc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><root/>");
                }

                //Check for list Folder is exist Or not
                var serverListMainNode = xmDoc.DocumentElement.SelectSingleNode("serverLists");

                // A server node added here is found again by the loop below, so isServerExists
                // becomes true and no duplicate is appended.
                if (serverListMainNode == null)
                {
                    serverListMainNode = xmDoc.CreateElement("serverLists");
                    xmDoc.DocumentElement.AppendChild(serverListMainNode);

                    //Create the child Node with all the elements
                    var newServer = xmDoc.CreateElement("server");
                    CreateXml(xmDoc, newServer);

                    //Append the child Node to list
                    serverListMainNode.AppendChild(newServer);
                }

                var childNodes = serverListMainNode.SelectNodes("server");
                bool isServerExists = false;
                foreach (XmlNode childNode in childNodes)
                {
                    // The name match is case-sensitive. Every matching entry gets the new partner
                    // text.
                    if (string.Equals(childNode.Attributes["NAME"].Value, _primaryServerName))
                    {
                        isServerExists = true;
                        var partnerChildNode = childNode.SelectSingleNode("partner");
                        if (partnerChildNode != null)
                        {
                            partnerChildNode.InnerText = _partnerForPrimayServer;
                        }
                        else
                        {
                            var partnerChildNode1 = xmDoc.CreateElement("partner");
                            partnerChildNode1.InnerText = _partnerForPrimayServer;
                            childNode.AppendChild(partnerChildNode1);
                        }
                    }
                }

                if (!isServerExists)
                {
                    //Create the child Node with all the elements
                    XmlElement newServer = xmDoc.CreateElement("server");
                    CreateXml(xmDoc, newServer);

                    //Append the child Node to list
                    serverListMainNode.AppendChild(newServer);
                }

                // The whole document is written back on every call.
                xmDoc.Save(_persistenceFileName);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Add the new Entry to XML
        /// </summary>
        internal void CreateXml(XmlDocument doc, XmlElement element)
        {
            // NAME is always written. A partner element is added only when the partner is
            // non-empty.
            aaXmlTools xmlUtil = new aaXmlTools(doc, element);

            xmlUtil.AddNewAttribute("NAME", _primaryServerName);

            if (!string.IsNullOrEmpty(_partnerForPrimayServer))
            {
                //Add Additional Child for the each Primary Server Node
                xmlUtil.AddChild("partner").InnerText = _partnerForPrimayServer;
            }
        }

        /// <summary>
        /// Tests the connection to the given database on the given server.
        /// </summary>
        /// <param name="domainName">the domain name.</param>
        /// <param name="serverName">the server name.</param>
        /// <param name="databaseName">The name of the database instance.</param>
        /// <param name="userName">the user name.</param>
        /// <param name="password">the user password.</param>
        /// <param name="authenticationMode">the authentication mode.</param>
        /// <param name="connectionTimeout">the connection timeout.</param>
        /// <param name="errorCode">yield an error code.</param>
        /// <returns>Returns true if the connection succeeds, false otherwise.</returns>
        internal bool TestConnection(string domainName, string serverName, string databaseName, string userName, string password, SQLServerAuthenticationMode authenticationMode, int connectionTimeout, out int errorCode)
        {
            // Login and query timeouts are fixed at 3.
            ISQLDataProvider dataProvider = new aaSQLDataProvider();
            dataProvider.LoginTimeout = 3;
            dataProvider.QueryTimeout = 3;
            dataProvider.ServerName = serverName;
            dataProvider.DBName = databaseName;
            errorCode = 0;

            //Credentials are mandatory
            if (authenticationMode == SQLServerAuthenticationMode.SqlServerMode)
            {
                dataProvider.IntegratedSecurity = false;
                dataProvider.UserName = userName;
                dataProvider.Password = password;
            }
            else if (authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
            {
                dataProvider.IntegratedSecurity = true;
            }
            else if (authenticationMode == SQLServerAuthenticationMode.WindowsAccountMode)
            {
                dataProvider.IntegratedSecurity = true;
                // With no domain, Windows account mode impersonates on the local machine name.
                dataProvider.ImpersonateDomainName = string.IsNullOrEmpty(domainName) ? Environment.MachineName : domainName;
                dataProvider.ImpersonateUserName = userName;
                dataProvider.ImpersonatePassword = password;
            }
            else
            {
                // An unrecognized mode returns false without trying to connect, and errorCode
                // stays 0.
                return false;
            }

            try
            {
                bool bResult = dataProvider.TestConnection(out errorCode);
                dataProvider.Dispose();
                return bResult;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Will Return True if the XML file exists
        /// </summary>
        /// <returns></returns>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        internal bool IsServerFileExists()
        {
            // The file name defaults the same way WriteListToFile does, so the check matches the
            // file that is written.
            if (string.IsNullOrEmpty(_persistenceFileName))
                _persistenceFileName = Path.Combine(GetDataFilePath(), "EACServer.xml");

            try
            {
                new FileIOPermission(FileIOPermissionAccess.Read, _persistenceFileName).Assert();
                return File.Exists(_persistenceFileName);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns path in the user permissions.
        /// </summary>
        /// <returns></returns>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        private string GetDataFilePath()
        {
            //Fix Security error
            PermissionSet permissionSet = new PermissionSet(PermissionState.None);
            permissionSet.AddPermission(new FileIOPermission(PermissionState.Unrestricted));
            permissionSet.Assert();

            //returns path like C:\Users\Public\Documents
            string alarmListSavingFilePath = Environment.GetFolderPath(Environment.SpecialFolder.CommonDocuments, Environment.SpecialFolderOption.DoNotVerify);

            // Mono has no common documents folder (an empty path): the folder is then taken below the current one.
            string alarmListSavingNewPath = Path.GetFullPath(Path.Combine(Path.Combine(alarmListSavingFilePath, aaUtilities.GetCompanyName()), aaUtilities.GetProductName()));
            _filepath = alarmListSavingNewPath;

            CodeAccessPermission.RevertAssert();
            return alarmListSavingNewPath;
        }

        /// <summary>
        /// Get's the file path
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string GetDatPathWithFileName(string path)
        {
            string fileName = Path.Combine(path, "EACServer.xml");
            return fileName;
        }

        /// <summary>
        /// Read the values from XML file
        /// </summary>
        /// <param name="primaryServerName"></param>
        /// <returns></returns>
        internal string GetPartnerServerName(string primaryServerName)
        {
            bool isPrimaryServerExists = false;
            return GetPartnerServerName(primaryServerName, out isPrimaryServerExists);
        }

        /// <summary>
        /// Read the values from XML file
        /// </summary>
        /// <param name="primaryServerName"></param>
        /// <returns></returns>
        internal string GetPartnerServerName(string primaryServerName, out bool isPrimaryServerExists)
        {
            string partnerServerName = string.Empty;
            isPrimaryServerExists = false;
            //Get the path to XML file
            var path = Path.Combine(GetDataFilePath(), "EACServer.xml");
            if (string.IsNullOrEmpty(path))
            {
                //returns empty if there is no path.
            }
            else
            {
                try
                {
                    // A missing file gives an empty partner, and isPrimaryServerExists stays
                    // false.
                    if (!File.Exists(path))
                        return partnerServerName;

                    SecureXmlDocument serverDoc = new SecureXmlDocument();
                    new FileIOPermission(FileIOPermissionAccess.AllAccess, path).Assert();
                    serverDoc.Load(path);

                    //Fetch the List Folder From XML
                    var serverListMainNode = serverDoc.DocumentElement.SelectSingleNode("serverLists") as XmlElement;
                    if (serverListMainNode == null)
                    {
                        //Will return empty if it is not exist
                    }
                    else
                    {
                        //Fetch the partner name from the XML
                        return GetPartner(primaryServerName, serverListMainNode, out isPrimaryServerExists);
                    }
                }
                catch (Exception)
                {
                    // As we are not getting Primary server name it will return empty
                }
            }

            return partnerServerName;
        }

        /// <summary>
        /// Get Partner node
        /// </summary>
        /// <param name="primaryServerName"></param>
        /// <param name="serverLists"></param>
        /// <param name="isPrimaryServerExists"></param>
        /// <returns></returns>
        private string GetPartner(string primaryServerName, XmlElement serverLists, out bool isPrimaryServerExists)
        {
            string partner = string.Empty;
            isPrimaryServerExists = false;
            var childNodes = serverLists.SelectNodes("server");
            foreach (XmlNode childNode in childNodes)
            {
                if (string.Equals(childNode.Attributes["NAME"].Value, primaryServerName))
                {
                    isPrimaryServerExists = true;
                    var partnerChildNode = childNode.SelectSingleNode("partner");
                    if (partnerChildNode != null)
                    {
                        partner = partnerChildNode.InnerText;
                        break;
                    }
                }
            }
            return partner;
        }

        
        
        /// <summary>
        /// Check whether the Historian is running or not
        /// </summary>
        /// <param name="domainName">domain name</param>
        /// <param name="serverName">server name</param>
        /// <param name="databaseName">database name</param>
        /// <param name="userName">user name</param>
        /// <param name="password">password</param>
        /// <param name="authenticationMode">authentication mode</param>
        /// <returns>Returns true if historian is running</returns>
        internal bool IsHistorianRunning(string domainName, string serverName, string databaseName, string userName, string password, SQLServerAuthenticationMode authenticationMode, out HistorianState historianState)
        {
            if (retrieveUsingREST)
            {
                ServerDetails server = new ServerDetails(serverName, domainName, userName, password, authenticationMode);
                return IsRESTServiceRunning(server, out historianState);
            }

            ISQLDataProvider dataProvider = new aaSQLDataProvider();
            dataProvider.LoginTimeout = 3;
            dataProvider.QueryTimeout = 3;
            dataProvider.ServerName = serverName;
            dataProvider.DBName = "Runtime";

            if (authenticationMode == SQLServerAuthenticationMode.SqlServerMode)
            {
                dataProvider.IntegratedSecurity = false;
                dataProvider.UserName = userName;
                dataProvider.Password = password;
            }
            else if (authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
            {
                dataProvider.IntegratedSecurity = true;

            }
            else if (authenticationMode == SQLServerAuthenticationMode.WindowsAccountMode)
            {
                dataProvider.IntegratedSecurity = true;
                // The domain is passed through unchanged here, with no fallback to the machine
                // name as in TestConnection.
                dataProvider.ImpersonateDomainName = domainName;
                dataProvider.ImpersonateUserName = userName;
                dataProvider.ImpersonatePassword = password;
            }
            else
            {
                //Credentials are not available
                historianState = HistorianState.ShutDown;
                return false;
            }
            try
            {
                DataSet ds = null;
                ds = dataProvider.GetSQLDataSet("SELECT Value FROM dbo.Live WHERE TagName = N'SysStatusMode'");
                if (ds == null || ds.Tables.Count == 0)
                {
                    historianState = HistorianState.ShutDown;
                    return false;
                }

                if (ds.Tables[0].Rows.Count == 0)
                {
                    historianState = HistorianState.ShutDown;
                    return false;
                }

                if (ds.Tables[0].Rows[0]["Value"] != DBNull.Value)
                {
                    // A value outside the UInt16 range, such as -1 or 70000, throws an exception
                    // and ends as ShutDown.
                    if (Convert.ToUInt16(ds.Tables[0].Rows[0]["Value"]) == 1)
                    {
                        historianState = HistorianState.Running;
                        return true;
                    }
                    else
                    {
                        historianState = HistorianState.ReadOnly;
                        return false;
                    }
                }
                else
                {
                    historianState = HistorianState.ReadOnly;
                    return false;
                }

            }
            catch
            {
            }
            finally
            {
                // Runs on every path out of the try block, including the early returns.
                dataProvider.Dispose();
            }

            historianState = HistorianState.ShutDown;
            return false;
        }

        /// <summary>
        /// Check whether the Historian is running or not
        /// </summary>
        /// <param name="domainName">domain name</param>
        /// <param name="serverName">server name</param>
        /// <param name="databaseName">database name</param>
        /// <param name="userName">user name</param>
        /// <param name="password">password</param>
        /// <param name="authenticationMode">authentication mode</param>
        /// <returns>Returns true if historian is running</returns>
        internal bool IsHistorianRunningByDefaultPort(string domainName, string serverName, string databaseName, string userName, string password, SQLServerAuthenticationMode authenticationMode, out HistorianState historianState)
        {
            // Only the host part, Item1, of the REST-style server name is used for the SQL check.
            var actualServerName = NetworkUtil.GetServerandPortFromRestServerName(serverName);
            return IsHistorianRunning(domainName, actualServerName.Item1, databaseName, userName, password, authenticationMode, out historianState);
        }

        /// <summary>
        /// Check whether the Database type is Unified Historian
        /// </summary>
        /// <param name="domainName">domain name</param>
        /// <param name="serverName">server name</param>
        /// <param name="databaseName">database name</param>
        /// <param name="userName">user name</param>
        /// <param name="password">password</param>
        /// <param name="authenticationMode">authentication mode</param>
        /// <returns>Returns true if the Database type is Unified Historian.</returns>
        internal bool IsUnifiedHistorian(string domainName, string serverName, string databaseName, string userName, string password, SQLServerAuthenticationMode authenticationMode)
        {
            // Unlike the other checks, exceptions from NetworkUtil reach the caller here. The
            // provider is still disposed.
            ISQLDataProvider dataProvider = new aaSQLDataProvider();
            dataProvider.LoginTimeout = 3;
            dataProvider.QueryTimeout = 3;
            dataProvider.ServerName = serverName;
            dataProvider.DBName = databaseName;

            if (authenticationMode == SQLServerAuthenticationMode.SqlServerMode)
            {
                dataProvider.IntegratedSecurity = false;
                dataProvider.UserName = userName;
                dataProvider.Password = password;
            }
            else if (authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
            {
                dataProvider.IntegratedSecurity = true;

            }
            else if (authenticationMode == SQLServerAuthenticationMode.WindowsAccountMode)
            {
                dataProvider.IntegratedSecurity = true;
                dataProvider.ImpersonateDomainName = domainName;
                dataProvider.ImpersonateUserName = userName;
                dataProvider.ImpersonatePassword = password;
            }
            else
            {
                //Credentials are not available
                return false;
            }

            try
            {
                return NetworkUtil.IsUnifiedHistorian(dataProvider);
            }
            finally
            {
                dataProvider.Dispose();
            }
        }

        /// <summary>
        /// Check whether the Historian's REST is running or not
        /// </summary>
        /// <param name="serverDetails">server details</param>
        /// <returns>Returns true if historian REST's is running</returns>
        internal bool IsRESTServiceRunning(ServerDetails serverDetails, out HistorianState historianState)
        {
            // "1" gives Running, "0" gives ReadOnly, and anything else, including null, gives
            // ShutDown. The return value comes from the check itself, so true can come with
            // ReadOnly.
            string healthState;
            bool retVal = NetworkUtil.CheckHistorianUsingREST(serverDetails, out healthState);
            if (healthState == "1")
                historianState = HistorianState.Running;
            else if (healthState == "0")
                historianState = HistorianState.ReadOnly;
            else historianState = HistorianState.ShutDown;

            return retVal;
        }
    }
}
