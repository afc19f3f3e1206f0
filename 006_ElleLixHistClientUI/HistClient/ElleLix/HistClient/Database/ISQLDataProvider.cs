using System;
using System.Collections.Generic;
using System.Data;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// Runs queries on one database of a SQL server. Setting the connection properties takes
    /// effect on the next query.
    /// </summary>
    public interface ISQLDataProvider : IDisposable
    {
        string ServerName { get; set; }

        string DBName { get; set; }

        /// <summary>Log on with the Windows account (the process's, or the impersonated one).</summary>
        bool IntegratedSecurity { get; set; }

        /// <summary>The SQL login, used when IntegratedSecurity is off.</summary>
        string UserName { get; set; }

        string Password { get; set; }

        /// <summary>With IntegratedSecurity, the Windows account to connect as instead of the process's.</summary>
        string ImpersonateDomainName { get; set; }

        string ImpersonateUserName { get; set; }

        string ImpersonatePassword { get; set; }

        /// <summary>Seconds to wait for a connection; 0 keeps the provider's default.</summary>
        int LoginTimeout { get; set; }

        /// <summary>Seconds to wait for a query; 0 keeps the provider's default.</summary>
        int QueryTimeout { get; set; }

        /// <summary>
        /// Connects. On failure errorCode holds the Windows error of the logon (5 access denied,
        /// 1326 bad user name or password) or the server's error number, else -1; 0 on success.
        /// </summary>
        bool TestConnection(out int errorCode);

        /// <summary>Runs the query; its result sets fill the tables of the data set. Errors are thrown.</summary>
        DataSet GetSQLDataSet(string sqlQuery);

        /// <summary>As GetSQLDataSet(sqlQuery), with the values of the query's @name parameters.</summary>
        DataSet GetSQLDataSet(string sqlQuery, IDictionary<string, object> parameters);
    }
}
