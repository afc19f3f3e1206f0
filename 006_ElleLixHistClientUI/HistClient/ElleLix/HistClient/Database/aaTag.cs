using System;
using System.Collections;
using System.Text;

namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// A tag on a server. FillIn copies the tag's definition (type, units, range, messages,
    /// limits) from the server; the alias, display units and the flags below belong to the pen
    /// that shows the tag.
    /// </summary>
    public class aaTag
    {
        private readonly IServerBase m_server;
        private string m_name;
        private string m_alias;
        private string m_description;
        private string m_units;
        private string m_originalUnits;
        private aaTagType m_tagType = aaTagType.None;
        private int m_rawType;
        private aaStorageType m_storageType;
        private aaInterpolationType m_interpolationType = aaInterpolationType.Unknown;
        private aaServerType m_serverType;
        private double m_minEU;
        private double m_maxEU = 100.0;
        private string m_message0;
        private string m_message1;
        private Hashtable m_limits;

        public aaTag(string name, IServerBase server)
        {
            m_name = name;
            m_server = server;
        }

        public IServerBase Server
        {
            get { return m_server; }
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Alias
        {
            get { return m_alias; }
            set { m_alias = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        /// <summary>The units the pen shows.</summary>
        public string Units
        {
            get { return m_units; }
            set { m_units = value; }
        }

        /// <summary>The units the server stores the values in.</summary>
        public string OriginalUnits
        {
            get { return m_originalUnits; }
            set { m_originalUnits = value; }
        }

        /// <summary>None until the tag is filled in from a server that knows it.</summary>
        public aaTagType TypeAsTagType
        {
            get { return m_tagType; }
            set { m_tagType = value; }
        }

        public string Type
        {
            get { return m_tagType.ToString(); }
        }

        /// <summary>The raw value type, an aaReturnType value; 0 for tags with no numeric value.</summary>
        public int RawType
        {
            get { return m_rawType; }
        }

        public aaStorageType StorageType
        {
            get { return m_storageType; }
        }

        /// <summary>Unknown leaves the choice to the server's default for the raw type.</summary>
        public aaInterpolationType InterpolationType
        {
            get { return m_interpolationType; }
        }

        public aaServerType ServerType
        {
            get { return m_serverType; }
        }

        public double MinEU
        {
            get { return m_minEU; }
        }

        public double MaxEU
        {
            get { return m_maxEU; }
        }

        /// <summary>The text of a discrete tag's 0 state.</summary>
        public string Message0
        {
            get { return m_message0; }
        }

        /// <summary>The text of a discrete tag's 1 state.</summary>
        public string Message1
        {
            get { return m_message1; }
        }

        /// <summary>
        /// The name in the server's model hierarchy. Empty: the servers here keep no model, and
        /// callers then use the tag name.
        /// </summary>
        public string HierarchicalName
        {
            get { return string.Empty; }
        }

        /// <summary>The server a replicated tag comes from; empty for a tag stored here.</summary>
        public string SourceServer
        {
            get { return string.Empty; }
        }

        /// <summary>The tag a replicated tag comes from; empty for a tag stored here.</summary>
        public string SourceTag
        {
            get { return string.Empty; }
        }

        public bool IsExpression { get; set; }

        public bool IsAliasChanged { get; set; }

        public bool ApplyDimensionColor { get; set; }

        public bool IsAutoScaleCallNeeded { get; set; }

        public int AutoScaleCallCount { get; set; }

        /// <summary>
        /// Copies the tag's definition from its server. A tag the server does not know keeps its
        /// current definition (a new tag stays of type None).
        /// </summary>
        public void FillIn()
        {
            aaServer server = m_server as aaServer;
            aaTag definition = (server != null) ? server.FindTag(m_name) : null;
            if (definition == null)
            {
                return;
            }
            m_name = definition.m_name;
            m_description = definition.m_description;
            m_units = m_originalUnits = definition.m_units;
            m_tagType = definition.m_tagType;
            m_rawType = definition.m_rawType;
            m_storageType = definition.m_storageType;
            m_interpolationType = definition.m_interpolationType;
            m_serverType = definition.m_serverType;
            m_minEU = definition.m_minEU;
            m_maxEU = definition.m_maxEU;
            m_message0 = definition.m_message0;
            m_message1 = definition.m_message1;
            m_limits = (definition.m_limits != null) ? (Hashtable)definition.m_limits.Clone() : null;
        }

        /// <summary>
        /// The tag's limits by name (HiHi, Hi, Lo, LoLo) as aaTrendLimitValue objects; null when
        /// the tag has none.
        /// </summary>
        public Hashtable GetLimits()
        {
            return (m_limits != null) ? (Hashtable)m_limits.Clone() : null;
        }

        /// <summary>Sets one limit (HiHi, Hi, Lo or LoLo) of a tag definition.</summary>
        public void SetLimit(string limitName, double value)
        {
            if (m_limits == null)
            {
                m_limits = new Hashtable(StringComparer.OrdinalIgnoreCase);
            }
            m_limits[limitName] = new aaTrendLimitValue(value);
        }

        /// <summary>Orders by server, then by tag name, ignoring case.</summary>
        public int CompareTo(aaTag other)
        {
            if (other == null)
            {
                return 1;
            }
            int result = (m_server != null) ? m_server.CompareTo(other.m_server) : (other.m_server == null ? 0 : -1);
            return (result != 0) ? result : string.Compare(m_name, other.m_name, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The display text of a retrieval mode: its name without the "aa" prefix, split into
        /// words ("BestFit" gives "Best fit").
        /// </summary>
        public static string LocalizeRetrievalMode(aaRetrievalMode mode)
        {
            string name = mode.ToString();
            if (name.StartsWith("aa", StringComparison.Ordinal))
            {
                name = name.Substring(2);
            }
            StringBuilder text = new StringBuilder(name.Length + 4);
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (i > 0 && char.IsUpper(c) && !char.IsUpper(name[i - 1]))
                {
                    text.Append(' ').Append(char.ToLowerInvariant(c));
                }
                else
                {
                    text.Append(c);
                }
            }
            return text.ToString();
        }

        /// <summary>Makes this tag a definition kept by a server (see aaServer.DefineTag).</summary>
        internal void Define(aaTagType type, string units, double minEU, double maxEU)
        {
            bool discrete = (type == aaTagType.Discrete);
            m_tagType = type;
            m_units = m_originalUnits = units;
            m_minEU = minEU;
            m_maxEU = maxEU;
            m_rawType = discrete ? (int)aaReturnType.Integer : (type == aaTagType.Analog ? (int)aaReturnType.Real : 0);
            m_storageType = discrete ? aaStorageType.Discrete : aaStorageType.Delta;
            m_serverType = aaServerType.Historian;
            m_message0 = discrete ? "Off" : null;
            m_message1 = discrete ? "On" : null;
        }
    }
}
