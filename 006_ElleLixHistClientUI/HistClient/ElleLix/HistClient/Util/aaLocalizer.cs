using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Threading;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Looks up the user interface strings of one resource in the current UI culture. A string
    /// the resource lacks is shown as its key, so that a missing translation stays visible.
    /// </summary>
    public class aaLocalizer
    {
        private static readonly Dictionary<string, aaLocalizer> s_localizers = new Dictionary<string, aaLocalizer>();
        private readonly ResourceManager m_resources;

        public aaLocalizer(Type type)
        {
            m_resources = new ResourceManager(type);
        }

        private aaLocalizer(ResourceManager resources)
        {
            m_resources = resources;
        }

        /// <summary>
        /// The localizer of the named resource (its base name, e.g. "Namespace.Strings"), found in
        /// whichever loaded assembly embeds it.
        /// </summary>
        public static aaLocalizer GetLocalizer(string baseName)
        {
            lock (s_localizers)
            {
                aaLocalizer localizer;
                if (!s_localizers.TryGetValue(baseName, out localizer))
                {
                    localizer = new aaLocalizer(FindResource(baseName));
                    s_localizers.Add(baseName, localizer);
                }
                return localizer;
            }
        }

        public string GetString(string key)
        {
            string value = null;
            if (m_resources != null)
            {
                try
                {
                    value = m_resources.GetString(key, Thread.CurrentThread.CurrentUICulture);
                }
                catch (MissingManifestResourceException)
                {
                }
            }
            return value ?? key;
        }

        public string Format(string key, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, GetString(key), args);
        }

        private static ResourceManager FindResource(string baseName)
        {
            string resourceName = baseName + ".resources";
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic)
                {
                    continue;
                }
                if (Array.IndexOf(assembly.GetManifestResourceNames(), resourceName) >= 0)
                {
                    return new ResourceManager(baseName, assembly);
                }
            }
            ElleLix.Diagnostics.Logger.LogWarning("aaLocalizer: no resource " + baseName);
            return null;
        }
    }
}
