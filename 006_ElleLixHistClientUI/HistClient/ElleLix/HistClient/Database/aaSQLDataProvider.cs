/*
 * Builds connection strings from the set properties, opens one connection and keeps it for later
 * queries. It can open the connection as another Windows account. Every open, query and property
 * change runs under one lock, so one query at a time uses the kept connection. Setting any
 * connection property disposes that connection. The next TestConnection or GetSQLDataSet then
 * reopens it with the new values. Date literals in SQL Server's unseparated form are rewritten for
 * other providers. Failures of a test connection are turned into a Windows error or a server error
 * number.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text.RegularExpressions;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// Runs queries through the ADO.NET provider that the application setting
    /// "ElleLix.HistClient.SQLProvider" names: an invariant name registered with
    /// DbProviderFactories, or the assembly-qualified name of a DbProviderFactory class.
    /// System.Data.SqlClient when the setting is absent. One connection is kept open between
    /// queries until a connection property changes or the provider is disposed.
    /// </summary>
    public class aaSQLDataProvider : ISQLDataProvider
    {
        public const string ProviderSetting = "ElleLix.HistClient.SQLProvider";
        private const string DefaultProvider = "System.Data.SqlClient";
        /// <summary>
        /// Logon type for LogonUser: the local identity stays the same and the given credentials
        /// are used only for network access, such as reaching the database server.
        /// </summary>
        private const int LOGON32_LOGON_NEW_CREDENTIALS = 9;
        private const int LOGON32_PROVIDER_WINNT50 = 3;

        /// <summary>SQL Server's unseparated date literal 'yyyyMMdd HH:mm:ss[.fff]', which other servers don't read.</summary>
        private static readonly Regex UnseparatedDate = new Regex(@"'(\d{4})(\d{2})(\d{2}) (\d{2}:\d{2}:\d{2}(\.\d+)?)'");

        private readonly object m_lock = new object();
        /// <summary>
        /// Resolved on the first open from the application setting and kept; later changes to the
        /// setting are not read again.
        /// </summary>
        private DbProviderFactory m_factory;
        private DbConnection m_connection;
        private string m_serverName, m_dbName, m_userName, m_password;
        private string m_impersonateDomainName, m_impersonateUserName, m_impersonatePassword;
        private bool m_integratedSecurity;
        private int m_loginTimeout;

        public string ServerName { get { return m_serverName; } set { Change(ref m_serverName, value); } }

        public string DBName { get { return m_dbName; } set { Change(ref m_dbName, value); } }

        public string UserName { get { return m_userName; } set { Change(ref m_userName, value); } }

        public string Password { get { return m_password; } set { Change(ref m_password, value); } }

        public string ImpersonateDomainName { get { return m_impersonateDomainName; } set { Change(ref m_impersonateDomainName, value); } }

        public string ImpersonateUserName { get { return m_impersonateUserName; } set { Change(ref m_impersonateUserName, value); } }

        public string ImpersonatePassword { get { return m_impersonatePassword; } set { Change(ref m_impersonatePassword, value); } }

        public bool IntegratedSecurity
        {
            get { return m_integratedSecurity; }
            // The connection is closed even when the value is unchanged, so the next query
            // reconnects.
            set { lock (m_lock) { m_integratedSecurity = value; CloseConnection(); } }
        }

        public int LoginTimeout
        {
            get { return m_loginTimeout; }
            set { lock (m_lock) { m_loginTimeout = value; CloseConnection(); } }
        }

        /// <summary>
        /// Needs no reconnect: it is applied to each command as the command is made.
        /// </summary>
        public int QueryTimeout { get; set; }

        public bool TestConnection(out int errorCode)
        {
            errorCode = 0;
            try
            {
                lock (m_lock)
                {
                    // On success the opened connection is kept, so the next query reuses it.
                    OpenConnection();
                }
                return true;
            }
            catch (Exception ex)
            {
                // For a failed logon LogonUser's error comes back, such as 1326; a provider error
                // gives its Number; anything else, such as a bad provider setting, gives -1.
                errorCode = ErrorCodeOf(ex);
                ElleLix.Diagnostics.Logger.LogWarning(string.Format("Connection to {0}/{1} failed ({2}): {3}", m_serverName, m_dbName, errorCode, ex.Message));
                return false;
            }
        }

        public DataSet GetSQLDataSet(string sqlQuery)
        {
            return GetSQLDataSet(sqlQuery, null);
        }

        public DataSet GetSQLDataSet(string sqlQuery, IDictionary<string, object> parameters)
        {
            lock (m_lock)
            {
                // A failure to open is thrown to the caller; no error code is worked out here.
                DbConnection connection = OpenConnection();
                using (DbCommand command = connection.CreateCommand())
                {
                    // Other servers get the date literals in the ISO form 'yyyy-MM-dd HH:mm:ss.fff'.
                    command.CommandText = m_factory is System.Data.SqlClient.SqlClientFactory ? sqlQuery : UnseparatedDate.Replace(sqlQuery, "'$1-$2-$3 $4'");
                    // Zero or less leaves the command's own default timeout.
                    if (QueryTimeout > 0)
                    {
                        command.CommandTimeout = QueryTimeout;
                    }
                    if (parameters != null)
                    {
                        foreach (KeyValuePair<string, object> value in parameters)
                        {
                            DbParameter parameter = command.CreateParameter();
                            parameter.ParameterName = value.Key;
                            // A null value would leave the parameter without a value; DBNull sends
                            // an SQL NULL.
                            parameter.Value = value.Value ?? DBNull.Value;
                            command.Parameters.Add(parameter);
                        }
                    }
                    DbDataAdapter adapter = m_factory.CreateDataAdapter();
                    adapter.SelectCommand = command;
                    DataSet result = new DataSet();
                    // The connection is already open, so Fill leaves it open. Each result set
                    // becomes its own table: Table, Table1 and so on.
                    adapter.Fill(result);
                    return result;
                }
            }
        }

        public void Dispose()
        {
            lock (m_lock)
            {
                // Nothing marks the provider disposed; a later query opens a new connection.
                CloseConnection();
            }
        }

        private void Change(ref string field, string value)
        {
            lock (m_lock)
            {
                field = value;
                // Every setter that goes through here drops the connection, so the new value takes
                // effect on the next open.
                CloseConnection();
            }
        }

        private void CloseConnection()
        {
            // Callers hold m_lock. The field is set to null so the next OpenConnection builds a
            // fresh connection.
            if (m_connection != null)
            {
                m_connection.Dispose();
                m_connection = null;
            }
        }

        /// <summary>The kept connection, opened first if needed. Called under m_lock.</summary>
        private DbConnection OpenConnection()
        {
            // A connection that is no longer Open, for example after a network break, is disposed
            // and replaced below.
            if (m_connection != null && m_connection.State == ConnectionState.Open)
            {
                return m_connection;
            }
            CloseConnection();
            if (m_factory == null)
            {
                m_factory = GetFactory(ConfigurationManager.AppSettings[ProviderSetting]);
            }
            // The builder comes from the chosen provider and so checks each keyword; SqlClient's
            // builder rejects ones it doesn't know with an ArgumentException, which SetServer
            // relies on.
            DbConnectionStringBuilder builder = m_factory.CreateConnectionStringBuilder();
            SetServer(builder, m_serverName);
            if (!string.IsNullOrEmpty(m_dbName))
            {
                builder["Initial Catalog"] = m_dbName;
            }
            if (m_loginTimeout > 0)
            {
                builder["Connect Timeout"] = m_loginTimeout;
            }
            // With integrated security no user name or password is sent; the Impersonate* values
            // are used only in this case.
            if (m_integratedSecurity)
            {
                builder["Integrated Security"] = true;
            }
            else
            {
                builder["User ID"] = m_userName ?? string.Empty;
                builder["Password"] = m_password ?? string.Empty;
            }
            DbConnection connection = m_factory.CreateConnection();
            connection.ConnectionString = builder.ConnectionString;
            try
            {
                // Impersonation needs a user name; with none the process's own account connects.
                if (m_integratedSecurity && !string.IsNullOrEmpty(m_impersonateUserName))
                {
                    OpenImpersonated(connection);
                }
                else
                {
                    connection.Open();
                }
            }
            catch
            {
                // The half-made connection is dropped and m_connection stays null, so the next
                // call tries again from the start.
                connection.Dispose();
                throw;
            }
            m_connection = connection;
            return connection;
        }

        /// <summary>
        /// Sets the server. The "server,port" form goes whole to providers that read it (SqlClient)
        /// and as host and port to those that take a Port keyword.
        /// </summary>
        private static void SetServer(DbConnectionStringBuilder builder, string serverName)
        {
            // Example: for "host,1433" the comma is at index 4 and the port is 1433. A provider
            // whose builder takes Port gets Data Source "host" with Port 1433. SqlClient's builder
            // throws on Port, so it gets "host,1433" whole. A leading comma, or text after the
            // comma that isn't a number, keeps the whole name.
            int comma = (serverName != null) ? serverName.LastIndexOf(',') : -1;
            int port;
            if (comma > 0 && int.TryParse(serverName.Substring(comma + 1), out port))
            {
                try
                {
                    builder["Port"] = port;
                    builder["Data Source"] = serverName.Substring(0, comma);
                    return;
                }
                catch (ArgumentException)
                {
                }
            }
            builder["Data Source"] = serverName;
        }

        /// <summary>Opens the connection as the Windows account given by the Impersonate* properties.</summary>
        private void OpenImpersonated(DbConnection connection)
        {
            IntPtr token;
            // When the logon fails, the Win32Exception carries the logon's last error. ErrorCodeOf
            // returns that error, for example 5 or 1326.
            if (!LogonUser(m_impersonateUserName, m_impersonateDomainName, m_impersonatePassword, LOGON32_LOGON_NEW_CREDENTIALS, LOGON32_PROVIDER_WINNT50, out token))
            {
                throw new Win32Exception(Marshal.GetLastWin32Error());
            }
            try
            {
                // Impersonation lasts only while Open runs and ends when the context is disposed;
                // the token handle is closed afterwards, whether Open succeeded or not.
                using (WindowsIdentity identity = new WindowsIdentity(token))
                using (identity.Impersonate())
                {
                    connection.Open();
                }
            }
            finally
            {
                CloseHandle(token);
            }
        }

        private static DbProviderFactory GetFactory(string providerName)
        {
            if (string.IsNullOrEmpty(providerName))
            {
                providerName = DefaultProvider;
            }
            // A name with no comma, such as "System.Data.SqlClient", is looked up as a registered
            // invariant name. An assembly-qualified type name always has a comma.
            if (providerName.IndexOf(',') < 0)
            {
                return DbProviderFactories.GetFactory(providerName);
            }
            // A factory class named by its type: providers publish their factory in a static Instance field.
            Type type = Type.GetType(providerName, true);
            FieldInfo instance = type.GetField("Instance", BindingFlags.Public | BindingFlags.Static);
            if (instance == null || !(instance.GetValue(null) is DbProviderFactory))
            {
                throw new ConfigurationErrorsException(providerName + " is no ADO.NET provider factory.");
            }
            return (DbProviderFactory)instance.GetValue(null);
        }

        /// <summary>
        /// The Windows error of a failed logon; else the server's error number, which the
        /// providers give in a Number property; else -1.
        /// </summary>
        private static int ErrorCodeOf(Exception ex)
        {
            // The inner exceptions are walked too, because the Win32Exception of a failed logon
            // may come wrapped in another exception.
            for (Exception e = ex; e != null; e = e.InnerException)
            {
                Win32Exception win32 = e as Win32Exception;
                if (win32 != null)
                {
                    return win32.NativeErrorCode;
                }
            }
            // Only the outermost exception is checked for a Number, and only an int property named
            // Number counts.
            PropertyInfo number = ex.GetType().GetProperty("Number", typeof(int));
            return (ex is DbException && number != null) ? (int)number.GetValue(ex, null) : -1;
        }

        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error read the error LogonUser set.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        private static extern bool LogonUser(string userName, string domain, string password, int logonType, int logonProvider, out IntPtr token);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr handle);
    }
}
