// Start of 005: the graphic runtime's window holding one alarm grid: it gives the grid a run-time site, loads its
// configuration, and calls the run-time events when the window is shown and closed.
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

        // configFile: the grid's XML configuration (as the grid saves it); tagFile: the tag values the site serves
        // (none: the site offers no expression services).
        public AlarmGridHostForm(string configFile, string tagFile)
        {
            Text = "Alarm grid - " + configFile;
            Width = 1200;
            Height = 600;
            Grid = new AlarmClient { Dock = DockStyle.Fill };
            GraphicSite = new RuntimeSite(tagFile);
            IWellKnownClientControl control = Grid;
            control.Initialize(GraphicSite);
            XmlDocument config = new XmlDocument();
            config.Load(configFile);
            control.Load(config.DocumentElement);
            Controls.Add(Grid);
            Shown += (s, e) => { ((IRuntimeEvents)Grid).OnStartup(); ((IRuntimeEvents)Grid).OnShow(); };
            FormClosing += (s, e) => { ((IRuntimeEvents)Grid).OnHide(); ((IRuntimeEvents)Grid).OnShutDown(); };
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                GraphicSite.Dispose();
            base.Dispose(disposing);
        }
    }
}
