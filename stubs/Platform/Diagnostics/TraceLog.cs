// Stand-in for the platform's logging libraries: the common part of the two Logger stand-ins. Each
// message goes to System.Diagnostics.Trace as "<identity> <level>: <text>"; custom flags are numbered
// from 1 in the order they are registered.
using System.Collections.Generic;
using System.Diagnostics;

namespace ArchestrA.Diagnostics
{
    internal class TraceLog
    {
        private readonly List<string> m_customFlags = new List<string>();

        public string IdentityName;

        public int RegisterCustomFlag(string flagName)
        {
            lock (m_customFlags)
            {
                int index = m_customFlags.IndexOf(flagName);
                if (index < 0)
                {
                    m_customFlags.Add(flagName);
                    index = m_customFlags.Count - 1;
                }
                return index + 1;
            }
        }

        public void Custom(int flag, string message)
        {
            string flagName;
            lock (m_customFlags)
                flagName = flag > 0 && flag <= m_customFlags.Count ? m_customFlags[flag - 1] : "Custom" + flag;
            Write(flagName, message);
        }

        public void Write(string level, string message)
        {
            Trace.WriteLine(string.Format("{0} {1}: {2}", IdentityName ?? Process.GetCurrentProcess().ProcessName, level, message));
        }
    }
}
