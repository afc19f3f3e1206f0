using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The servers a client works with, one object per server name.
    /// </summary>
    public interface IServersInterface
    {
        /// <summary>Raised when one of the servers reports its connection state.</summary>
        event ServerStateChangeDelegate OnServerStateChange;

        IServerInterface[] Items { get; }

        aaTimeZoneList TimeZones { get; }

        /// <summary>The server of that name, added first if there is none; null for an empty name.</summary>
        IServerInterface Add(string serverName, bool useHttp);

        /// <summary>The server of that name, or null.</summary>
        IServerInterface GetServer(string serverName);

        /// <summary>
        /// A tag on the named server (added if needed), filled in from the server; an expression
        /// is not looked up.
        /// </summary>
        aaTag CreateTag(string serverName, string tagName, bool isExpression);

        /// <summary>The single sign-on token of the signed-in user, or null when there is none.</summary>
        object GetAuthenticationToken();

        /// <summary>Whether the single sign-on service entitles the signed-in user to the product.</summary>
        bool GetEntitled();
    }
}
