// Start of 005, design mode: the graphic editor's part for the alarm grid: the grid on a design-time site, its
// property pages, undo and redo, and saving the configuration both as XML and as the binary stream.
using System;
using System.IO;
using System.Windows.Forms;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace AlarmGridHost
{
    public class DesignForm : Form
    {
        private readonly string configFile;
        private readonly ToolStripButton undo = new ToolStripButton("Undo"), redo = new ToolStripButton("Redo");

        public AlarmClient Grid { get; } = new AlarmClient { Dock = DockStyle.Fill };
        public DesignSite EditorSite { get; } = new DesignSite();

        // configFile: loaded when it exists; Save writes it and its twin in the other format (.xml and .bin).
        public DesignForm(string configFile)
        {
            this.configFile = configFile;
            Text = "Alarm grid editor - " + configFile;
            Width = 1200;
            Height = 600;
            IWellKnownClientControl control = Grid;
            control.Initialize(EditorSite);
            if (File.Exists(configFile))
                ConfigFile.Load(control, configFile);
            ToolStrip tools = new ToolStrip();
            tools.Items.Add("Properties...", null, (s, e) => { using (PagesForm pages = new PagesForm(control, EditorSite)) pages.ShowDialog(this); UpdateUndoRedo(); });
            undo.Click += (s, e) => { EditorSite.Undo(); UpdateUndoRedo(); };
            redo.Click += (s, e) => { EditorSite.Redo(); UpdateUndoRedo(); };
            tools.Items.AddRange(new ToolStripItem[] { undo, redo });
            tools.Items.Add("Save", null, (s, e) => Save());
            Controls.Add(Grid);
            Controls.Add(tools);
            UpdateUndoRedo();
        }

        public void Save()
        {
            string twin = Path.ChangeExtension(configFile, Path.GetExtension(configFile).ToLowerInvariant() == ".bin" ? ".xml" : ".bin");
            ConfigFile.Save(Grid, configFile);
            ConfigFile.Save(Grid, twin);
            Text = "Alarm grid editor - saved " + configFile + " and " + twin;
        }

        private void UpdateUndoRedo()
        {
            undo.Enabled = EditorSite.UndoDescription != null;
            undo.ToolTipText = EditorSite.UndoDescription;
            redo.Enabled = EditorSite.RedoDescription != null;
            redo.ToolTipText = EditorSite.RedoDescription;
        }
    }
}
