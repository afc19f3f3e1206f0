namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// A display string with the object it stands for, for list and combo boxes bound with
    /// DisplayMember "String" and ValueMember "Object".
    /// </summary>
    public class aaStringObjectPair
    {
        private readonly string m_string;
        private readonly object m_object;

        public aaStringObjectPair(string displayString, object value)
        {
            m_string = displayString;
            m_object = value;
        }

        public string String
        {
            get { return m_string; }
        }

        public object Object
        {
            get { return m_object; }
        }

        public string DisplayString
        {
            get { return m_string; }
        }

        public override string ToString()
        {
            return m_string;
        }
    }
}
