/*
 * Keeps one server object per name and hands the same object to every caller that asks for that
 * name; Add creates it on first request and CreateTag builds on Add. Lookups ignore case, so
 * "Hist1" and "HIST1" give one server. The list, the lazily made time zone list and each lookup
 * run under one lock. State changes of the created aaServer objects are passed on through
 * OnServerStateChange.
 */
using System;
using System.Collections.Generic;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The servers a client works with, one server object per name (names ignore case).
    /// </summary>
    internal sealed class aaHistorianServers : IServersInterface
    {
        private readonly object m_lock = new object();
        private readonly List<IServerInterface> m_servers = new List<IServerInterface>();
        /// <summary>
        /// Handed to each aaServer made in Add; servers already in the list keep the value they
        /// got.
        /// </summary>
        private readonly bool m_autoConnect;
        private aaTimeZoneList m_timeZones;

        internal aaHistorianServers(bool autoConnect)
        {
            m_autoConnect = autoConnect;
        }

        public event ServerStateChangeDelegate OnServerStateChange;

        public IServerInterface[] Items
        {
            // A copy, so callers can walk it while another thread adds a server.
            get { lock (m_lock) return m_servers.ToArray(); }
        }

        public aaTimeZoneList TimeZones
        {
            get
            {
                lock (m_lock)
                {
                    // Made on first read under the lock, so every caller gets the same list.
                    return m_timeZones ?? (m_timeZones = new aaTimeZoneList());
                }
            }
        }

        public IServerInterface Add(string serverName, bool useHttp)
        {
            // A name of blanks counts as empty; otherwise the name is stored and matched as given,
            // untrimmed.
            if (string.IsNullOrEmpty(serverName) || serverName.Trim().Length == 0)
            {
                return null;
            }
            lock (m_lock)
            {
                // The lock is re-entrant, so GetServer can take it again here; find and add happen
                // as one step, so two threads can't add the same name twice.
                IServerInterface server = GetServer(serverName);
                if (server == null)
                {
                    server = (IServerInterface)aaServerFactory.Create(serverName, useHttp);
                    aaServer historian = server as aaServer;
                    // Only aaServer objects get AutoConnect and the state handler; other server
                    // types are never reported through OnServerStateChange.
                    if (historian != null)
                    {
                        historian.AutoConnect = m_autoConnect;
                        historian.StateChanged += Server_StateChanged;
                    }
                    m_servers.Add(server);
                }
                return server;
            }
        }

        public IServerInterface GetServer(string serverName)
        {
            lock (m_lock)
            {
                return m_servers.Find(s => string.Equals(s.Name, serverName, StringComparison.OrdinalIgnoreCase));
            }
        }

        public aaTag CreateTag(string serverName, string tagName, bool isExpression)
        {
            // With useHttp false: a server of that name that already exists is used whatever its
            // transport, and only a new one is made non-HTTP.
            IServerInterface server = Add(serverName, false);
            if (server == null)
            {
                throw new ArgumentException("No server is named for tag " + tagName);
            }
            aaTag tag = new aaTag(tagName, server);
            if (isExpression)
            {
                // An expression is only marked, not looked up, so FillIn is skipped for it.
                tag.IsExpression = true;
            }
            else
            {
                tag.FillIn();
            }
            return tag;
        }

        /// <summary>
        /// The servers here are logged on with their own settings; no single sign-on service
        /// signs a user in, so there is no token.
        /// </summary>
        public object GetAuthenticationToken()
        {
            return null;
        }

        /// <summary>Without a single sign-on there is no entitlement.</summary>
        public bool GetEntitled()
        {
            return false;
        }

        private void Server_StateChanged(object source, aaServerStateChangeArgs args)
        {
            // The handler is copied first, so an unsubscribe between the check and the call can't
            // leave a null to invoke.
            ServerStateChangeDelegate handler = OnServerStateChange;
            if (handler != null)
            {
                handler(source, args);
            }
        }
    }
}
