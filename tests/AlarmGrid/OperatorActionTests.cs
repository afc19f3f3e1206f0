using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlarmMgrDataProviderCOM;
using ElleLix.AlarmGrid.Common.Localization;
using ElleLix.AlarmGrid.UI.Action;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.PopupWindow;
using Infragistics.Win.UltraWinGrid;
using Xunit;

namespace HmiSuite.Tests.AlarmGrid
{
    // The operator actions of the live grid, started from the grid's context menu or from the scripting
    // methods; their dialogs are answered as the operator does (controls set, OK or Cancel clicked).
    public class OperatorActionTests
    {
        private const BindingFlags Hidden = BindingFlags.NonPublic | BindingFlags.Instance;

        private static UltraGrid Rows(AlarmGridFixture host) => host.Grid.Controls.OfType<UltraGrid>().First();

        // The alarms of the grid's rows, as the alarm manager hands them to the grid.
        private static AlarmRecord[] Listed(AlarmGridFixture host) =>
            Enumerable.Range(0, host.Grid.RowCount).Select(i => host.Grid.AlarmProvider.GetAlarm(i)).ToArray();

        private static AlarmRecord Alarm(AlarmGridFixture host, int id) => Listed(host).FirstOrDefault(a => a.ar_AlarmID == id);

        // A left click on a row (0 is the first): the row is selected.
        private static void ClickRow(AlarmGridFixture host, int row)
        {
            UltraGrid grid = Rows(host);
            grid.Selected.Rows.Clear();
            grid.Rows[row].Selected = true;
            grid.ActiveRow = grid.Rows[row];
            typeof(Control).GetMethod("OnMouseUp", Hidden).Invoke(grid, new object[] { new MouseEventArgs(MouseButtons.Left, 1, grid.Width / 2, grid.Height / 2, 0) });
            Assert.True(host.WaitFor(() => host.Grid.SelectedCount == 1));
        }

        // The grid's context menu opened over the grid, then the item (by name, in a submenu too) clicked.
        private static void ClickMenu(AlarmGridFixture host, string item)
        {
            ContextMenuStrip menu = (ContextMenuStrip)typeof(AlarmClient).GetField("contextMenu", Hidden).GetValue(host.Grid);
            menu.Show(Rows(host), new Point(40, 40));
            ToolStripMenuItem found = menu.Items.OfType<ToolStripMenuItem>().SelectMany(i => i.DropDownItems.OfType<ToolStripMenuItem>().Prepend(i)).First(i => i.Name == item);
            Assert.True(found.Enabled, item + " is offered");
            found.PerformClick();
            menu.Close();
        }

        // Answers the dialogs of the next action: each step runs once its dialog is up (a step returns false to
        // wait). Clicks are posted, so the dialog's own message loop carries them out. After 10 s the dialogs
        // still open are closed, so that a test fails instead of hanging.
        private static void Answer(params Func<bool>[] steps)
        {
            int next = 0, ticks = 0;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                if (next < steps.Length && steps[next]())
                    next++;
                if (++ticks > 200)
                {
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                        dialog.BeginInvoke(new Action(dialog.Close));
                    next = steps.Length;
                }
                if (next == steps.Length)
                    timer.Dispose();
            };
            timer.Start();
        }

        private static Func<bool> On<T>(Action<T> answer) where T : Form => () =>
        {
            T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
            if (form != null)
                answer(form);
            return form != null;
        };

        // The error box a dialog shows, closed.
        private static readonly Func<bool> CloseMessageBox = () =>
        {
            Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
            box?.BeginInvoke(new Action(box.Close));
            return box != null;
        };

        private static T Control<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).First();

        private static void Click(Form form, string button) => Press(form, Control<Button>(form, button));

        private static void Press(Form form, IButtonControl button) => form.BeginInvoke(new Action(button.PerformClick));

        private static Action<ShelveCommentForm> ShelveFor(string hours, string reason) => form =>
        {
            Control<ComboBox>(form, "cbDuration").Text = hours;
            Control<TextBox>(form, "txtReason").Text = reason;
            Click(form, "btnOK");
        };

        // The file's alarms again as the alarm manager first had them (each element changed, so re-read).
        private static void Restore(AlarmGridFixture host, int round, string[] first)
        {
            host.EditAlarms(root => { foreach (var alarm in root.Elements()) alarm.SetAttributeValue("Round", round); });
            Assert.True(host.WaitFor(() => States(host).SequenceEqual(first)));
        }

        private static string[] States(AlarmGridFixture host) => Listed(host).Select(a => a.ar_AlarmID + a.ar_State).OrderBy(s => s).ToArray();

        // Each acknowledge of the menu (and AckGroup of the script) acknowledges the unacknowledged alarms of
        // its rows (the selected one, its group, tag or priority, the rows shown, all) and no other; the comment is
        // the configured one, or the one typed into the comment form; Cancel acknowledges nothing.
        [Fact]
        public void Acknowledge_EachVariant_AcknowledgesItsAlarms()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                host.Form.Height = 320;
                host.Grid.AckSignature.Required = false;
                host.Grid.AckComment.UseDefault = true;
                host.Grid.AckComment.DefaultValue = "by test";
                string[] first = States(host);
                var variants = new (string item, Func<AlarmRecord, AlarmRecord, bool> acks)[]
                {
                    ("AckSelected", (picked, a) => a.ar_AlarmID == picked.ar_AlarmID),
                    ("AckSelectedGroups", (picked, a) => a.ar_Provider == picked.ar_Provider && a.ar_Group == picked.ar_Group),
                    ("AckSelectedTags", (picked, a) => a.ar_Group == picked.ar_Group && a.ar_Name == picked.ar_Name),
                    ("AckSelectedPriorities", (picked, a) => a.ar_Priority == picked.ar_Priority),
                    ("AckVisible", null),
                    ("AckAll", (picked, a) => true),
                    ("AckGroup", (picked, a) => a.ar_Provider == picked.ar_Provider && a.ar_Group == picked.ar_Group),
                };
                for (int round = 0; round < variants.Length; round++)
                {
                    Restore(host, round, first);
                    AlarmRecord[] before = Listed(host);
                    AlarmRecord picked = Pick(host, before, a => a.ar_State.StartsWith("UNACK"), out HashSet<int> shown);
                    if (variants[round].item == "AckGroup")
                        new RuntimeAction(host.Grid) { AckProviderName = picked.ar_Provider, AckGroupName = picked.ar_Group }.AckGroup(true);
                    else
                        ClickMenu(host, variants[round].item);
                    Func<AlarmRecord, AlarmRecord, bool> acks = variants[round].acks ?? ((p, a) => shown.Contains(a.ar_AlarmID));
                    Assert.True(host.WaitFor(() => before.All(a =>
                    {
                        AlarmRecord now = Alarm(host, a.ar_AlarmID);
                        bool acked = a.ar_State.StartsWith("UNACK") && acks(picked, a);
                        return acked ? (now == null || now.ar_State.StartsWith("ACK")) && (now == null || now.ar_AckComment == "Std ACK - by test")
                            : now != null && now.ar_State == a.ar_State;
                    })), variants[round].item);
                }

                Restore(host, 99, first);
                host.Grid.AckComment.UseDefault = false;
                Answer(On<AckCommentFrom>(form => Press(form, form.CancelButton)));
                ClickMenu(host, "AckAll");
                host.Pump(500);
                Assert.Equal(first, States(host));
                Answer(On<AckCommentFrom>(form => { form.Comment = "checked"; Press(form, form.AcceptButton); }));
                new RuntimeAction(host.Grid).AckAll(true);
                Assert.True(host.WaitFor(() => Listed(host).All(a => a.ar_State.StartsWith("ACK") && (a.ar_AckComment == "Std ACK - checked" || a.ar_AckComment == "seen"))));
            }
        }

        private static string UsersFile(string mode)
        {
            string users = Path.Combine(Path.GetTempPath(), "users-" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(users, "<Users AuthenticationMode=\"" + mode + "\"><User Name=\"op1\" Domain=\"PLANT\" Password=\"secret\"/></Users>");
            Environment.SetEnvironmentVariable("PLATFORM_USERS_FILE", users);
            return users;
        }

        // The operator logs off the viewer (the site's operator tags read None): every signed action asks for
        // the signer.
        private static void LogOff(AlarmGridFixture host)
        {
            File.WriteAllLines(host.TagFile, File.ReadAllLines(host.TagFile).Select(l => l.StartsWith("$Operator") ? l.Substring(0, l.IndexOf('=')) + "=None" : l));
            host.Pump(1500);
        }

        private static Action<AckSignedCommentForm> SignIn(string password) => form =>
        {
            Control<TextBox>(form, "txtbComment").Text = "pump checked";
            Control<TextBox>(form, "txtbUser").Text = "op1";
            Control<TextBox>(form, "txtbDomain").Text = "PLANT";
            Control<TextBox>(form, "txtbPassword").Text = password;
            Click(form, "btnOK");
        };

        // With a signature required and a sign-in service that checks passwords, an acknowledge asks for the
        // signer: a wrong password is refused (the dialog stays, nothing is acknowledged); the right one
        // acknowledges, recorded under the signer with the comment "Signed ACK - ...".
        [Fact]
        public void SignedAcknowledge_ChecksTheSignerPassword()
        {
            string users = UsersFile("NEWSECLOCALAUTH");
            try
            {
                using (AlarmGridFixture host = new AlarmGridFixture())
                {
                    host.Grid.AckSignature.Required = true;
                    LogOff(host);
                    string[] first = States(host);
                    bool refused = false;
                    Answer(On(SignIn("wrong")), CloseMessageBox, On<AckSignedCommentForm>(form =>
                    {
                        refused = States(host).SequenceEqual(first) && Control<TextBox>(form, "txtbPassword").Text == "";
                        SignIn("secret")(form);
                    }));
                    ClickMenu(host, "AckAll");
                    Assert.True(refused);
                    Assert.True(host.WaitFor(() => Listed(host).All(a => a.ar_State.StartsWith("ACK"))));
                    Assert.Contains(Listed(host), a => a.ar_AckComment == "Signed ACK - pump checked" && a.ar_Operator == "op1" && a.ar_OperatorDomain == "PLANT");
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("PLATFORM_USERS_FILE", null);
                File.Delete(users);
            }
        }

        // Smart card: the application's security allows smart cards, but SmartCardWrapper finds no reader,
        // so the dialog offers the password sign-in; choosing the smart card anyway cannot sign in: refused, and
        // after Cancel nothing is acknowledged.
        [Fact]
        public void SignedAcknowledge_SmartCardWithoutReader_IsRefused()
        {
            string users = UsersFile("eAUTHMODE_SMARTCARD_OR_PASSWORD");
            string app = Path.Combine(Path.GetTempPath(), "hmiapp-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(app);
            File.WriteAllBytes(Path.Combine(app, "menu.bin"), new byte[] { (byte)'g', 0, 1 });
            File.WriteAllText(Path.Combine(app, "SecConfig.xml"), "<SecurityConfiguration><AuthenticationType>ArchestrA_Security</AuthenticationType></SecurityConfiguration>");
            AlmCmtLocalization.InTouchAppPath = app;
            try
            {
                using (AlarmGridFixture host = new AlarmGridFixture())
                {
                    host.Grid.AckSignature.Required = true;
                    LogOff(host);
                    string[] first = States(host);
                    bool passwordOffered = false, cardChosen = false, refused = false;
                    Answer(On<AckSignedCommentForm>(form =>
                    {
                        passwordOffered = form.IsSmartCardConfigured && Control<TextBox>(form, "txtbUser").Visible;
                        Control<Button>(form, "btnUseSmartCard").PerformClick();
                        cardChosen = !Control<TextBox>(form, "txtbUser").Visible && Control<ComboBox>(form, "combUserList").Visible;
                        Control<TextBox>(form, "txtbPassword").Text = "1234";
                        Click(form, "btnOK");
                    }), CloseMessageBox, On<AckSignedCommentForm>(form =>
                    {
                        refused = true;
                        Click(form, "btnCancel");
                    }));
                    new RuntimeAction(host.Grid).AckAll(true);
                    Assert.True(passwordOffered, "password sign-in offered");
                    Assert.True(cardChosen, "smart card chosen");
                    Assert.True(refused, "sign-in refused");
                    host.Pump(1000);
                    Assert.Equal(first, States(host));
                }
            }
            finally
            {
                AlmCmtLocalization.InTouchAppPath = null;
                Environment.SetEnvironmentVariable("PLATFORM_USERS_FILE", null);
                File.Delete(users);
                Directory.Delete(app, true);
            }
        }

        private static int Band(int priority) => (priority - 1) / 250;

        // The row of an alarm that shares its group with another row, clicked; the rows shown then.
        private static AlarmRecord Pick(AlarmGridFixture host, AlarmRecord[] rows, Func<AlarmRecord, bool> usable, out HashSet<int> shown)
        {
            AlarmRecord picked = rows.First(a => usable(a) && rows.Count(b => b.ar_Group == a.ar_Group) > 1);
            ClickRow(host, Array.IndexOf(rows, picked));
            shown = new HashSet<int>(Rows(host).ActiveRowScrollRegion.VisibleRows.Select(v => rows[v.Row.Index].ar_AlarmID));
            Assert.True(shown.Count < rows.Length);
            return picked;
        }

        // Waits until exactly the alarms the rule picks have left the rows.
        private static bool Gone(AlarmGridFixture host, AlarmRecord[] before, Func<AlarmRecord, bool> leaves) =>
            host.WaitFor(() => before.All(a => (Alarm(host, a.ar_AlarmID) == null) == leaves(a)));

        // The host's "Shelved" query favourite (the Default query And a shelved state) run, or the Default query.
        private static void ShelvedView(AlarmGridFixture host, bool shelved) => host.Grid.RunQuery(shelved ? "Shelved" : "Default", false);

        private static readonly (string kind, Func<AlarmRecord, AlarmRecord, bool> picks)[] Selections =
        {
            ("Selected", (picked, a) => a.ar_AlarmID == picked.ar_AlarmID),
            ("SelectedGroups", (picked, a) => a.ar_Provider == picked.ar_Provider && a.ar_Group == picked.ar_Group),
            ("SelectedTags", (picked, a) => a.ar_Group == picked.ar_Group && a.ar_Name == picked.ar_Name),
            ("SelectedPriorities", (picked, a) => a.ar_Priority == picked.ar_Priority),
            ("SelectedSeverities", (picked, a) => Band(a.ar_Priority) == Band(picked.ar_Priority)),
            ("Visible", null),
            ("All", (picked, a) => true),
        };

        // Each shelve of the menu asks for the duration and the reason (ShelveCommentForm) and shelves the
        // alarms of its rows (the selected one, its group, tag, priority or severity band, the rows shown, all):
        // they leave the current list. Cancel shelves nothing.
        [Fact]
        public void Shelve_EachVariant_ShelvesItsAlarms()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                host.Form.Height = 320;
                string[] first = States(host);
                for (int round = 0; round < Selections.Length; round++)
                {
                    Restore(host, round, first);
                    AlarmRecord[] before = Listed(host);
                    AlarmRecord picked = Pick(host, before, a => true, out HashSet<int> shown);
                    Answer(On(ShelveFor("4", "pump repair")));
                    ClickMenu(host, "Shelve" + Selections[round].kind);
                    Func<AlarmRecord, AlarmRecord, bool> shelves = Selections[round].picks ?? ((p, a) => shown.Contains(a.ar_AlarmID));
                    Assert.True(Gone(host, before, a => shelves(picked, a)), Selections[round].kind);
                }

                Restore(host, 99, first);
                Answer(On<ShelveCommentForm>(form => Click(form, "btnCancel")));
                new RuntimeAction(host.Grid).ShelveAll();
                host.Pump(1000);
                Assert.Equal(first, States(host));
            }
        }

        // Unshelving is shelving for 0 hours: with the grid showing the shelved alarms (with the duration,
        // reason and command text of the shelve form), each unshelve of the menu asks for a reason in the same form
        // without the duration, and returns the alarms of its rows to the current list.
        [Fact]
        public void Unshelve_EachVariant_ReturnsItsAlarms()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                host.Form.Height = 320;
                string[] first = States(host);
                for (int round = 0; round < Selections.Length; round++)
                {
                    ShelvedView(host, false);
                    Restore(host, round, first);
                    Answer(On(ShelveFor("4", "pump repair")));
                    new RuntimeAction(host.Grid).ShelveAll();
                    Assert.True(host.WaitFor(() => host.Grid.RowCount == 0));
                    ShelvedView(host, true);
                    Assert.True(host.WaitFor(() => host.Grid.RowCount == first.Length));
                    AlarmRecord[] before = Listed(host);
                    Assert.All(before, a => Assert.True(a.ar_State.StartsWith("SHELVE_") && a.ar_ShelveReason == "pump repair"
                        && a.ar_ShelveEndTime - a.ar_ShelveStartTime == TimeSpan.FromHours(4) && a.ar_AckComment == "Duration=" + 4.0.ToString("F") + "; Reason=\"pump repair\";"));
                    AlarmRecord picked = Pick(host, before, a => true, out HashSet<int> shown);
                    bool noDuration = false;
                    Answer(On<ShelveCommentForm>(form =>
                    {
                        noDuration = !Control<ComboBox>(form, "cbDuration").Visible;
                        Control<TextBox>(form, "txtReason").Text = "repaired";
                        Click(form, "btnOK");
                    }));
                    ClickMenu(host, "Unshelve" + Selections[round].kind);
                    Assert.True(noDuration);
                    Func<AlarmRecord, AlarmRecord, bool> unshelves = Selections[round].picks ?? ((p, a) => shown.Contains(a.ar_AlarmID));
                    Assert.True(Gone(host, before, a => unshelves(picked, a)), Selections[round].kind);
                }
            }
        }

        // Each hide of the menu hides the alarms of its rows by RuleManager's rules (the alarm itself; its
        // tag, priority or whole group within its group; the rows shown; all), and Unhide All, from the menu or
        // the script, shows them again.
        [Fact]
        public void Hide_EachVariant_HidesItsAlarms_UntilUnhideAll()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                host.Form.Height = 320;
                string[] first = States(host);
                var variants = new (string item, Func<AlarmRecord, AlarmRecord, bool> hides)[]
                {
                    ("HideSelected", (picked, a) => a.ar_Group == picked.ar_Group && a.ar_Name == picked.ar_Name && a.ar_Type == picked.ar_Type),
                    ("HideSelectedGroups", (picked, a) => a.ar_Provider == picked.ar_Provider && a.ar_Group == picked.ar_Group),
                    ("HideSelectedTags", (picked, a) => a.ar_Group == picked.ar_Group && a.ar_Name == picked.ar_Name),
                    ("HideSelectedPriorities", (picked, a) => a.ar_Group == picked.ar_Group && a.ar_Priority == picked.ar_Priority),
                    ("HideVisible", null),
                    ("HideAll", (picked, a) => true),
                };
                for (int round = 0; round < variants.Length; round++)
                {
                    AlarmRecord[] before = Listed(host);
                    AlarmRecord picked = Pick(host, before, a => true, out HashSet<int> shown);
                    ClickMenu(host, variants[round].item);
                    Func<AlarmRecord, AlarmRecord, bool> hides = variants[round].hides ?? ((p, a) => shown.Contains(a.ar_AlarmID));
                    Assert.True(Gone(host, before, a => hides(picked, a)), variants[round].item);
                    if (round % 2 == 0)
                        ClickMenu(host, "UnhideAll");
                    else
                        host.Grid.UnHideAll();
                    Assert.True(host.WaitFor(() => States(host).SequenceEqual(first)));
                }
            }
        }

        // The hidden-alarms form lists the hide rules (kind, node, provider, group, priorities, name) and
        // removes the chosen one: its alarms come back, the others stay hidden.
        [Fact]
        public void HiddenAlarmsForm_ListsRules_AndUnhidesTheChosenOne()
        {
            using (AlarmGridFixture host = new AlarmGridFixture())
            {
                host.Form.Height = 320;
                AlarmRecord[] before = Listed(host);
                AlarmRecord group = Pick(host, before, a => true, out _);
                ClickMenu(host, "HideSelectedGroups");
                Assert.True(Gone(host, before, a => a.ar_Group == group.ar_Group));
                AlarmRecord[] rest = Listed(host);
                AlarmRecord tag = Pick(host, rest, a => a.ar_Group != group.ar_Group, out _);
                ClickMenu(host, "HideSelectedTags");
                int hidden = before.Count(a => a.ar_Group == group.ar_Group || (a.ar_Group == tag.ar_Group && a.ar_Name == tag.ar_Name));
                Assert.True(host.WaitFor(() => host.Grid.HiddenAlarms == hidden));

                string[] rules = null, left = null;
                Answer(On<HiddenAlarmsForm>(form =>
                {
                    ListView list = Control<ListView>(form, "lvHiden");
                    rules = list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Take(7).Select(t => t.Text))).ToArray();
                    list.SelectedItems.Clear();
                    list.Items[0].Selected = true;
                    Click(form, "btnUnhide");
                }), () =>
                {
                    HiddenAlarmsForm form = Application.OpenForms.OfType<HiddenAlarmsForm>().First();
                    ListView list = Control<ListView>(form, "lvHiden");
                    if (list.Items.Count != 1)
                        return false;
                    left = new[] { list.Items[0].Text };
                    Click(form, "btnClose");
                    return true;
                });
                ClickMenu(host, "ShowHidden");
                string node = Environment.MachineName;
                Assert.Equal(new[]
                {
                    "Group|" + node + "|" + group.ar_Provider + "|" + group.ar_Group + "|0|0|",
                    "Tag|" + node + "|" + tag.ar_Provider + "|" + tag.ar_Group + "|1|999|" + tag.ar_Name
                }, rules);
                Assert.Equal(new[] { "Tag" }, left);
                Assert.True(Gone(host, before, a => a.ar_Group == tag.ar_Group && a.ar_Name == tag.ar_Name));
            }
        }
    }
}
