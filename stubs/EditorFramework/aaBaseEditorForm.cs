// Stand-in for the object-editor framework (host, plain stand-in): the editor form that hosts
// IaaControl controls. It keeps the attribute values by (attribute, property), the "beo:" keys,
// the subscriptions, and the read-only and dirty flags, and calls DataChange on each subscriber
// when a subscribed value changes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;

namespace ArchestraEditorFramework
{
    public class aaBaseEditorForm : UserControl
    {
        private readonly Dictionary<string, object> m_values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<KeyValuePair<IaaControl, string>> m_subscriptions = new List<KeyValuePair<IaaControl, string>>();

        public readonly List<Exception> LoggedExceptions = new List<Exception>();

        /// <summary>Raised after a value is set or refused, and after MarkDirty.</summary>
        public event EventHandler ValuesChanged;

        public bool ReadOnly { get; set; }

        public bool EditorReady { get; private set; }

        public bool Dirty { get; private set; }

        private static string Key(string attribute, string property)
        {
            return attribute + "\n" + (property ?? "").ToLower();
        }

        public object GetData(string key)
        {
            return GetData(key, null);
        }

        public object GetData(string attribute, string property)
        {
            object value;
            if (attribute.StartsWith("beo:", StringComparison.OrdinalIgnoreCase))
                property = null;
            return m_values.TryGetValue(Key(attribute, property), out value) ? value : null;
        }

        /// <summary>Keeps a value as the object holds it and tells the subscribers, as a data change from the object.</summary>
        public void PutData(string attribute, string property, object value)
        {
            m_values[Key(attribute, property)] = value;
            foreach (KeyValuePair<IaaControl, string> subscription in m_subscriptions.ToArray())
            {
                if (subscription.Value == Key(attribute, property))
                    subscription.Key.DataChange(attribute, property, value);
            }
        }

        /// <summary>
        /// Writes a value from a control. The form refuses it when the "beo:RefuseEdits" key is set
        /// or the attribute is read-only, and reports the outcome in "beo:ErrorCode".
        /// </summary>
        public void SetData(string attribute, string property, object value)
        {
            bool refused = Convert.ToBoolean(GetData("beo:RefuseEdits")) || Convert.ToBoolean(GetData(attribute, "valuereadonly"));
            m_values[Key("beo:ErrorCode", null)] = refused;
            if (!refused)
                PutData(attribute, property, value);
            OnValuesChanged();
        }

        public void SubscribeData(IaaControl control, string attribute, string property)
        {
            m_subscriptions.Add(new KeyValuePair<IaaControl, string>(control, Key(attribute, property)));
        }

        public void UnsubscribeData(IaaControl control, string attribute, string property)
        {
            m_subscriptions.Remove(new KeyValuePair<IaaControl, string>(control, Key(attribute, property)));
        }

        public void MarkDirty()
        {
            Dirty = true;
            OnValuesChanged();
        }

        public void LogException(Exception exc)
        {
            LoggedExceptions.Add(exc);
            Trace.WriteLine("Editor: " + exc.Message);
        }

        /// <summary>The editor is loaded: tells each hosted control and sends it its subscribed values.</summary>
        public void LoadEditor(IEnumerable<IaaControl> controls)
        {
            EditorReady = true;
            foreach (IaaControl control in controls)
                control.EditorLoaded();
            foreach (KeyValuePair<IaaControl, string> subscription in m_subscriptions.ToArray())
            {
                string[] parts = subscription.Value.Split('\n');
                subscription.Key.DataChange(parts[0], parts[1], GetData(parts[0], parts[1]));
            }
        }

        /// <summary>The user applies the editor: each control commits its edit, then the form is clean.</summary>
        public void ApplyEditor(IEnumerable<IaaControl> controls)
        {
            foreach (IaaControl control in controls)
                control.Apply();
            Dirty = false;
            OnValuesChanged();
        }

        /// <summary>The values the form holds, one "attribute.property = value" line each.</summary>
        public string Dump()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> entry in m_values)
            {
                object value = entry.Value;
                Array array = value as Array;
                string text = array != null ? "[" + string.Join(";", (object[])array) + "]" : Convert.ToString(value);
                lines.Add(entry.Key.Replace("\n", ".").TrimEnd('.') + " = " + text);
            }
            lines.Sort(StringComparer.OrdinalIgnoreCase);
            return string.Join(Environment.NewLine, lines) + Environment.NewLine + "dirty = " + Dirty;
        }

        protected virtual void OnValuesChanged()
        {
            if (ValuesChanged != null)
                ValuesChanged(this, EventArgs.Empty);
        }
    }
}
