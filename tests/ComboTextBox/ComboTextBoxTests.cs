/*
 * Tests for aaComboTextBox run inside an EditorHostForm loaded from editor.txt beside the test
 * assembly, and assert on both the box and the editor's stored data. Each test drives the box with
 * PutData, by setting Text, or by calling its protected key handlers through reflection. Every
 * test but one uses the shared host, where the box starts bound to "Reference" with "Tank1.Level".
 * The missing-attribute test builds its own editor and box instead.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ArchestraEditorFramework;
using ComboTextBoxHost;
using DeviceIntegration;
using Xunit;

namespace HmiSuite.Tests.ComboTextBox
{
    public class ComboTextBoxTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of this class for each test, so each test gets a fresh host
        /// and starts from the same editor data.
        /// </summary>
        private readonly EditorHostForm m_host = new EditorHostForm(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "editor.txt"));

        public ComboTextBoxTests()
        {
            m_host.Show();
        }

        private aaComboTextBox Box { get { return m_host.ComboTextBox; } }
        private aaBaseEditorForm Editor { get { return m_host.Editor; } }

        /// <summary>
        /// xUnit calls this after each test; the host is closed and then disposed.
        /// </summary>
        public void Dispose()
        {
            m_host.Close();
            m_host.Dispose();
        }

        private void Key(Keys key)
        {
            // Protected ProcessDialogKey is called through reflection, so the box's own Return and
            // Escape handling runs without a real key press; its bool result is ignored.
            typeof(aaComboTextBox).GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Box, new object[] { key });
        }

        private void Type(string text)
        {
            // Setting Text raises no key events, so the typed value reaches the editor only
            // through a later Return or an OK click.
            Box.Text = text;
        }

        [Fact]
        public void BindsTheThirdScanGroupAttributeAndSubscribesValueAndReadOnly()
        {
            Assert.Equal("Reference", Box.Attribute);
            Assert.Equal("Tank1.Level", Box.Text);
            Editor.PutData("Reference", "value", "Pump1.Speed");
            Assert.Equal("Pump1.Speed", Box.Text);
            Editor.PutData("Reference", "valuereadonly", "True");
            Assert.False(Box.Enabled);
            Assert.Empty(Editor.LoggedExceptions);
        }

        [Fact]
        public void MissingAttributeListIsLoggedAndLeavesNoSubscription()
        {
            // Only ScanGroup and _ScanModeEnum data are put, so the box gets no attribute list.
            // The test expects one logged exception, one Initialized event and no binding, even
            // when Reference changes later.
            aaBaseEditorForm editor = new aaBaseEditorForm();
            editor.PutData("ScanGroup", "value", new[] { "SG1" });
            editor.PutData("_ScanModeEnum", "value", new[] { "Active" });
            aaComboTextBox box = new aaComboTextBox();
            int initialized = 0;
            box.Initialized += delegate { initialized++; };
            ((IaaControl)box).Initialize(editor);
            editor.LoadEditor(new IaaControl[] { box });

            Assert.Single(editor.LoggedExceptions);
            Assert.Equal(1, initialized);
            Assert.Null(box.Attribute);
            editor.PutData("Reference", "value", "Pump1.Speed");
            Assert.Equal("", box.Text);
        }

        [Fact]
        public void DataChangeRaisesDataChangedAndReadOnlyFormKeepsTheState()
        {
            DataChangeEventArgs last = null;
            Box.DataChanged += (s, e) => last = e;
            Editor.PutData("Reference", "value", "Valve3.Open");
            Assert.Equal("Valve3.Open", last.Value);
            Assert.Equal("Reference", last.Item);

            // Once the form is ReadOnly, neither a "valuereadonly" update nor setting Enabled to
            // false disables the box.
            Editor.ReadOnly = true;
            Editor.PutData("Reference", "valuereadonly", "True");
            Assert.True(Box.Enabled);
            Box.Enabled = false;
            Assert.True(Box.Enabled);
        }

        [Fact]
        public void ReturnCommitsTheEditAndMarksTheFormDirty()
        {
            int returned = 0;
            Box.ReturnKeyPressed += delegate { returned++; };
            Type("Tank9.Level");
            Key(Keys.Return);
            Assert.Equal("Tank9.Level", Editor.GetData("Reference", "value"));
            Assert.True(Editor.Dirty);
            Assert.Equal(1, returned);
        }

        [Fact]
        public void RefusedEditKeepsTheTypedTextAndApplyRetriesIt()
        {
            int applied = 0;
            Box.Applied += delegate { applied++; };
            // "beo:RefuseEdits" makes the editor reject the commit. The error code is set, the
            // stored value stays "Tank1.Level", and the typed text stays in the box. After edits
            // are allowed again, the OK click applies it once.
            Editor.PutData("beo:RefuseEdits", null, "True");
            Type("Tank9.Level");
            Key(Keys.Return);
            Assert.Equal(true, Editor.GetData("beo:ErrorCode"));
            Assert.Equal("Tank1.Level", Editor.GetData("Reference", "value"));
            Assert.Equal("Tank9.Level", Box.Text);

            Editor.PutData("beo:RefuseEdits", null, "False");
            m_host.OkButton.PerformClick();
            Assert.Equal("Tank9.Level", Editor.GetData("Reference", "value"));
            Assert.Equal(1, applied);
        }

        [Fact]
        public void EscapeRevertsToTheHeldValue()
        {
            Type("Typo");
            Key(Keys.Escape);
            Assert.Equal("Tank1.Level", Box.Text);
            m_host.OkButton.PerformClick();
            Assert.Equal("Tank1.Level", Editor.GetData("Reference", "value"));
        }

        [Fact]
        public void AltNBrowsesOnlyForReferenceAttributes()
        {
            MethodInfo onKeyDown = typeof(aaComboTextBox).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            // Alt+N is sent straight to OnKeyDown. On Reference it stores "Tank2.Level". ScanMode
            // is first made writable, and there it stores "Active".
            onKeyDown.Invoke(Box, new object[] { new KeyEventArgs(Keys.Alt | Keys.N) });
            Assert.Equal("Tank2.Level", Editor.GetData("Reference", "value"));

            Editor.PutData("ScanMode", "valuereadonly", "False");
            Box.Attribute = "ScanMode";
            onKeyDown.Invoke(Box, new object[] { new KeyEventArgs(Keys.Alt | Keys.N) });
            Assert.Equal("Active", Editor.GetData("ScanMode", "value"));
        }

        [Fact]
        public void SettingAttributeRebindsTheSubscriptions()
        {
            // Binding to ScanMode stops updates from Reference. Only ScanMode changes reach the
            // text.
            Box.Attribute = "ScanMode";
            Editor.PutData("Reference", "value", "Pump1.Speed");
            Assert.NotEqual("Pump1.Speed", Box.Text);
            Editor.PutData("ScanMode", "value", "Passive");
            Assert.Equal("Passive", Box.Text);
        }
    }
}
