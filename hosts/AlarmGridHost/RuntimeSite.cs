// Start of 005: the graphic runtime's site for the alarm grid: run time (DesignMode false), and the expression
// services, which evaluate references from the tag file: "reference=value[|quality]" lines ("#" starts a comment).
// A reference written as "Provider:Name" is also found under "Name". The file is read again when it changes, and the
// active subscriptions whose value changed are told. No tag file: the site offers no expression services. Given an
// instance name, the site names the object holding the grid (IContainerHost), which keys the grid's user query file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace AlarmGridHost
{
    public class RuntimeSite : IGraphicSite, IExpressionCreator, IExpressionSubscription, IContainerHost, IDisposable
    {
        private readonly string tagFile;
        private readonly string instance;
        private readonly Dictionary<string, string> tags = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private readonly List<Subscription> subscriptions = new List<Subscription>();
        private readonly Timer poll = new Timer { Interval = 500 };
        private DateTime lastWrite;

        public RuntimeSite(string tagFile, string instance = null)
        {
            this.tagFile = tagFile;
            this.instance = instance;
            ReadTags();
            poll.Tick += (s, e) => { if (File.GetLastWriteTimeUtc(tagFile) != lastWrite) { ReadTags(); Notify(false); } };
            if (File.Exists(tagFile))
                poll.Start();
        }

        public bool DesignMode => false;

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IContainerHost))
                return instance != null ? this : null;
            bool expressions = serviceType == typeof(IExpressionCreator) || serviceType == typeof(IExpressionSubscription);
            return expressions && File.Exists(tagFile) ? this : null;
        }

        public IExpression CreateExpression() => new TagExpression(this);

        public void GetFullyQualifiedName(out string name) => name = instance;

        // The text a reference has in the tag file, or null when the file does not name it.
        internal string Lookup(string reference)
        {
            if (reference == null)
                return null;
            if (tags.TryGetValue(reference, out string text))
                return text;
            int colon = reference.IndexOf(':');
            return colon >= 0 && tags.TryGetValue(reference.Substring(colon + 1), out text) ? text : null;
        }

        public void Subscribe(IExpression expression, IExpressionDataChangeCallback callback, int userData, out int handle)
        {
            subscriptions.Add(new Subscription { Expression = (TagExpression)expression, Callback = callback, UserData = userData });
            handle = subscriptions.Count;
        }

        // An activated subscription is told its value at once, then on each change.
        public void Activate(int handle)
        {
            Subscription sub = subscriptions[handle - 1];
            sub.Active = true;
            sub.Last = sub.Expression.Text;
            sub.Callback.OnExpressionDataChange(sub.UserData);
        }

        public void Suspend(int handle) => subscriptions[handle - 1].Active = false;

        public void Unsubscribe(int handle) => subscriptions[handle - 1].Active = false;

        private void ReadTags()
        {
            tags.Clear();
            if (!File.Exists(tagFile))
                return;
            lastWrite = File.GetLastWriteTimeUtc(tagFile);
            foreach (string line in File.ReadAllLines(tagFile))
            {
                int eq = line.IndexOf('=');
                if (eq > 0 && !line.StartsWith("#"))
                    tags[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
        }

        private void Notify(bool all)
        {
            foreach (Subscription sub in subscriptions.ToArray())
            {
                string text = sub.Expression.Text;
                if (sub.Active && (all || text != sub.Last))
                {
                    sub.Last = text;
                    sub.Callback.OnExpressionDataChange(sub.UserData);
                }
            }
        }

        public void Dispose() => poll.Dispose();

        private class Subscription
        {
            public TagExpression Expression;
            public IExpressionDataChangeCallback Callback;
            public int UserData;
            public bool Active;
            public string Last;
        }
    }
}
