// Start of 005, design mode: the graphic editor's part for the alarm grid: the grid on a design-time site, its
// property pages, undo and redo, saving the configuration both as XML and as the binary stream, the grid's toolbox
// entry, and translating its localizable texts (the column headers) with the translations file beside the program.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace AlarmGridHost
{
    public class DesignForm : Form
    {
        private readonly string configFile;
        private readonly ToolStripButton undo = new ToolStripButton("Undo"), redo = new ToolStripButton("Redo");
        // translations.txt: "language|text|translation" lines.
        private readonly string[][] translations = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "translations.txt"))
            .Select(line => line.Split('|')).Where(parts => parts.Length == 3).ToArray();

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
            ToolStripDropDownButton translate = new ToolStripDropDownButton("Translate");
            foreach (string language in translations.Select(t => t[0]).Distinct())
                translate.DropDownItems.Add(language, null, (s, e) => Translate(language));
            tools.Items.Add(translate);
            // The toolbox entry the grid's ToolboxItem attribute names.
            IaaToolBoxItem item = (IaaToolBoxItem)Activator.CreateInstance(typeof(AlarmClient).GetCustomAttribute<ToolboxItemAttribute>().ToolboxItemType);
            ToolStrip toolbox = new ToolStrip { Dock = DockStyle.Left, LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow };
            toolbox.Items.Add(new ToolStripLabel(item.DisplayName, item.EnabledImage) { TextImageRelation = TextImageRelation.ImageAboveText });
            Controls.Add(Grid);
            Controls.Add(toolbox);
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

        // The grid's localizable texts in the given language, from their source texts (a text already translated is
        // looked up by its source); a text the file does not translate stays as it is.
        public void Translate(string language)
        {
            IWellKnownClientControl control = Grid;
            control.GetLocalizedContent(out Dictionary<int, string> content);
            control.SetLocalizedContent(content.ToDictionary(c => c.Key, c =>
            {
                string source = translations.FirstOrDefault(t => t[2] == c.Value)?[1] ?? c.Value;
                return translations.FirstOrDefault(t => t[0] == language && t[1] == source)?[2] ?? c.Value;
            }));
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
