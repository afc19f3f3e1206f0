using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace HmiSuite.Tests.TrendChart
{
    /// <summary>Works a modal dialog as a user does: once it is up, sets its controls and clicks its buttons.</summary>
    internal static class Dialogs
    {
        /// <summary>Calls open (which shows the dialog and returns when it closes) and acts on the dialog meanwhile.</summary>
        public static void Drive(string formType, Action open, Action<Form> user)
        {
            Exception failure = null;
            bool seen = false;
            EventHandler idle = null;
            idle = delegate
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == formType && f.Visible);
                if (form == null)
                {
                    return;
                }
                Application.Idle -= idle;
                seen = true;
                try
                {
                    user(form);
                }
                catch (Exception ex)
                {
                    failure = ex;
                    form.Close();
                }
            };
            Application.Idle += idle;
            try
            {
                open();
            }
            finally
            {
                Application.Idle -= idle;
            }
            if (failure != null)
            {
                throw new InvalidOperationException("In " + formType + ": " + failure.Message, failure);
            }
            Assert.True(seen, formType + " was not shown");
        }

        /// <summary>The dialog's control of that name (searched in its children).</summary>
        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>The first control of that type below parent.</summary>
        public static T FindOf<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? FindOf<T>(child);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static void Click(Control parent, string buttonName)
        {
            Find<Button>(parent, buttonName).PerformClick();
        }

        /// <summary>Clicks the button with that text (the framework's own dialogs name none).</summary>
        public static void ClickText(Form dialog, string text)
        {
            dialog.Controls.OfType<Button>().First(b => b.Text.Replace("&", "") == text).PerformClick();
        }

        /// <summary>Mono's file dialogs: the file name goes in the last of their plain combo boxes, then Save or Open.</summary>
        public static void ChooseFile(Form dialog, string path, string button)
        {
            dialog.Controls.OfType<ComboBox>().Last(c => c.GetType() == typeof(ComboBox)).Text = path;
            ClickText(dialog, button);
        }

        /// <summary>Opens the configuration form of the pen in that row of the chart's pen list, as a double-click does.</summary>
        public static void OpenPenConfiguration(Control chart, int row)
        {
            ListView pens = FindOf<ListView>(chart);
            pens.Items[row].Selected = true;
            typeof(Control).GetMethod("OnDoubleClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(pens, new object[] { EventArgs.Empty });
        }
    }
}
