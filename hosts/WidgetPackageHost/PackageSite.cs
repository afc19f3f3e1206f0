// The package engine's site for one primitive: an attribute store (name -> handle -> value)
// and the primitive's shape, which carries its full name.
using System;
using System.IO;
using System.Collections.Generic;
using ArchestrA.MessageExchange;
using ElleLix.Core;

namespace WidgetPackageHost
{
    public class PackageSite : IPrimitivePackageSite, IPrimitiveShape
    {
        /// <summary>
        /// Maps each name to its attribute id and back; ids are handed out from 1 in the order
        /// names are first asked for.
        /// </summary>
        private readonly Dictionary<string, short> m_handles = new Dictionary<string, short>();
        private readonly Dictionary<short, string> m_names = new Dictionary<short, string>();
        public readonly Dictionary<string, IMxValue> Values = new Dictionary<string, IMxValue>();
        public readonly short PrimitiveId;
        /// <summary>
        /// Every site call is traced to this writer.
        /// </summary>
        public TextWriter Log = Console.Out;

        public PackageSite(short primitiveId, string fullName)
        {
            PrimitiveId = primitiveId;
            FullName = fullName;
        }

        public string FullName { get; set; }

        public IPrimitiveShape GetPrimitiveShape(short primitiveId)
        {
            Log.WriteLine("GetPrimitiveShape({0})", primitiveId);
            // Only the site's own primitive id has a shape; any other id gives null.
            return primitiveId == PrimitiveId ? this : null;
        }

        public AttributeHandle GetAttributeHandle(string attributeFullName)
        {
            short id;
            if (!m_handles.TryGetValue(attributeFullName, out id))
            {
                // Count plus one before the insert: the first name gets 1, the second 2, and the
                // short cast wraps past 32767 names.
                id = (short)(m_handles.Count + 1);
                m_handles[attributeFullName] = id;
                m_names[id] = attributeFullName;
            }
            Log.WriteLine("GetAttributeHandle({0}) = {1}", attributeFullName, id);
            return new AttributeHandle { shPrimitiveId = PrimitiveId, shAttributeId = id };
        }

        public void SetAttribute(ref AttributeHandle pRefHandle, IMxValue pMxValue)
        {
            string name;
            // The lookup uses only the attribute id, so only ids issued by GetAttributeHandle
            // resolve; any other id throws.
            if (!m_names.TryGetValue(pRefHandle.shAttributeId, out name))
                throw new ArgumentException("Unknown attribute handle " + pRefHandle.shAttributeId);
            // A later set for the same name replaces the earlier value.
            Values[name] = pMxValue;
            Log.WriteLine("SetAttribute({0}) <- {1}", name, pMxValue);
        }
    }
}
