// Start of 005: the graphic runtime's window holding one alarm grid: it gives the grid a run-time site, loads its
// configuration (the graphic's stream), and calls the run-time events when the window is shown and closed; once the
// grid has started it compiles the grid's expressions (GetExpressions, Compile), as the graphic runtime does.
using System;
using System.Windows.Forms;
using System.Xml;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace AlarmGridHost
{
    public class AlarmGridHostForm : Form
    {
        public AlarmClient Grid { get; }
        public RuntimeSite GraphicSite { get; }

        // configFile: the grid's XML configuration (as the grid saves it) or, ending in .bin, its binary stream;
        // tagFile: the tag values the site serves (none: the site offers no expression services); instance: the name of
        // the object holding the grid, which the site gives it (none: the grid uses its own name).
        public AlarmGridHostForm(string configFile, string tagFile, string instance = null)
        {
            Text = "Alarm grid - " + configFile;
            Width = 1200;
            Height = 600;
            Grid = new AlarmClient { Dock = DockStyle.Fill };
            GraphicSite = new RuntimeSite(tagFile, instance);
            IWellKnownClientControl control = Grid;
            control.Initialize(GraphicSite);
            control.Load(new GraphicStream(ConfigFile.IsBinary(configFile) ? System.IO.File.ReadAllBytes(configFile) : Graphic(configFile)));
            Controls.Add(Grid);
            Shown += (s, e) =>
            {
                ((IRuntimeEvents)Grid).OnStartup();
                control.GetExpressions(out _);
                control.Compile(null);
                ((IRuntimeEvents)Grid).OnShow();
            };
            FormClosing += (s, e) => { ((IRuntimeEvents)Grid).OnHide(); ((IRuntimeEvents)Grid).OnShutDown(); };
        }

        // The editor's part: the configuration kept as XML is loaded by a design-time grid and saved into the graphic's
        // stream, which the runtime loads (a run-time grid loads its columns from that stream only).
        public static byte[] Graphic(string configFile)
        {
            XmlDocument config = new XmlDocument();
            config.Load(configFile);
            using (AlarmClient editor = new AlarmClient())
            {
                IWellKnownClientControl control = editor;
                control.Load(config.DocumentElement);
                // A historical mode is applied as the editor's alarm-mode page applies it, which builds the mode's
                // columns (over REST with the historian's event properties).
                int mode = editor.ClientMode;
                if (mode > 2)
                {
                    editor.ClientMode = 1;
                    editor.ClientMode = mode;
                }
                GraphicStream graphic = new GraphicStream();
                control.Save(graphic);
                return graphic.ToArray();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                GraphicSite.Dispose();
            base.Dispose(disposing);
        }
    }
}
