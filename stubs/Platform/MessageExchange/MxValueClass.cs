// Stand-in for the platform's messaging library: the MxValue coclass. It keeps one value with its
// data type; PutElement keeps a copy of each element, as the COM value does.
using System;
using System.Collections.Generic;

namespace ArchestrA.MessageExchange
{
    public class MxValueClass : MxValue
    {
        private MxDataType m_type = MxDataType.MxNoData;
        private object m_value;
        private readonly SortedDictionary<int, MxValueClass> m_elements = new SortedDictionary<int, MxValueClass>();

        public int CustomStructGuid { get; private set; }

        public void PutString(string value) { Put(MxDataType.MxString, value); }
        public void PutInteger(int value) { Put(MxDataType.MxInteger, value); }
        public void PutFloat(float value) { Put(MxDataType.MxFloat, value); }
        public void PutBoolean(bool value) { Put(MxDataType.MxBoolean, value); }

        public void PutElement(int index, IMxValue value)
        {
            MxValueClass copy = new MxValueClass();
            MxValueClass source = value as MxValueClass;
            if (source != null)
            {
                copy.m_type = source.m_type;
                copy.m_value = source.m_value is byte[] ? ((byte[])source.m_value).Clone() : source.m_value;
            }
            m_elements[index] = copy;
            m_type = MxDataType.MxArray;
        }

        public void PutCustomStructVB(int guid, ref byte[] value)
        {
            CustomStructGuid = guid;
            Put(MxDataType.MxCustomStruct, value == null ? null : (byte[])value.Clone());
        }

        public MxDataType GetDataType() { return m_type; }
        public string GetString() { return Convert.ToString(m_value); }
        public int GetInteger() { return Convert.ToInt32(m_value); }
        public float GetFloat() { return Convert.ToSingle(m_value); }
        public bool GetBoolean() { return Convert.ToBoolean(m_value); }

        /// <summary>The element put at an index of an array value, or null.</summary>
        public IMxValue GetElement(int index)
        {
            MxValueClass element;
            return m_elements.TryGetValue(index, out element) ? element : null;
        }

        /// <summary>The value as the host shows it: text, number, bytes or the array's elements.</summary>
        public override string ToString()
        {
            if (m_type == MxDataType.MxArray)
            {
                List<string> parts = new List<string>();
                foreach (KeyValuePair<int, MxValueClass> element in m_elements)
                    parts.Add(element.Key + ":" + element.Value);
                return "[" + string.Join(", ", parts) + "]";
            }
            if (m_value is byte[])
                return BitConverter.ToString((byte[])m_value);
            return Convert.ToString(m_value);
        }

        private void Put(MxDataType type, object value)
        {
            m_type = type;
            m_value = value;
            m_elements.Clear();
        }
    }
}
