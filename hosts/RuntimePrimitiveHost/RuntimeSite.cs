// The platform's site for one runtime primitive: an attribute store keyed "primitive.attribute"
// (2 = common attributes, 100 = the primitive's own, 101 = the viewer proxy) and the "set out"
// value that a set handler fills in for the writer.
using System;
using System.Collections.Generic;
using System.IO;
using ArchestrA.MessageExchange;
using ArchestrA.MessageExchange.Internal;
using ElleLix.Core;

namespace RuntimePrimitiveHost
{
    /// <summary>
    /// Holds one primitive's attributes in a dictionary keyed "primitive.attribute", built from
    /// each handle's ids. SetAttribute stores the value the primitive writes, and GetAttribute
    /// copies a stored value into the caller's object by its data type. GetSystemSetOutMxValue
    /// hands a set handler a new object to fill in, and the host reads it back afterwards through
    /// SetOut.
    /// </summary>
    public class RuntimeSite : IPrimitiveRuntimeSite2, IInternalPrimitiveRuntimeSite
    {
        public readonly Dictionary<string, IMxValue> Values = new Dictionary<string, IMxValue>();
        public MxValueClass SetOut { get; private set; }
        public TextWriter Log = Console.Out;

        /// <summary>
        /// Any argument that is not a bool or an int is cast to string, so for example a double
        /// throws InvalidCastException.
        /// </summary>
        public static MxValueClass Value(object value)
        {
            MxValueClass mxValue = new MxValueClass();
            if (value is bool)
                mxValue.PutBoolean((bool)value);
            else if (value is int)
                mxValue.PutInteger((int)value);
            else
                mxValue.PutString((string)value);
            return mxValue;
        }

        public void SetAttribute(ref AttributeHandle pHandle, IMxValue pMxValue)
        {
            // For example, primitive 100 and attribute 102 give the key "100.102", which the host
            // reads after each scan.
            string name = pHandle.shPrimitiveId + "." + pHandle.shAttributeId;
            Values[name] = pMxValue;
            Log.WriteLine("SetAttribute({0}) <- {1}", name, pMxValue);
        }

        public void GetAttribute(ref AttributeHandle pHandle, IMxValue pMxValue)
        {
            IMxValue value;
            // An unknown key leaves the caller's value as it was, and so does a stored type other
            // than the four below.
            if (!Values.TryGetValue(pHandle.shPrimitiveId + "." + pHandle.shAttributeId, out value))
                return;
            switch (value.GetDataType())
            {
                case MxDataType.MxBoolean: pMxValue.PutBoolean(value.GetBoolean()); break;
                case MxDataType.MxInteger: pMxValue.PutInteger(value.GetInteger()); break;
                case MxDataType.MxFloat: pMxValue.PutFloat(value.GetFloat()); break;
                case MxDataType.MxString: pMxValue.PutString(value.GetString()); break;
            }
        }

        public IMxValue GetSystemSetOutMxValue()
        {
            // Each call replaces SetOut, so it holds only the latest set handler's answer.
            SetOut = new MxValueClass();
            return SetOut;
        }
    }
}
