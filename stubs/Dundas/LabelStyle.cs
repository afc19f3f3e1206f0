// Stand-in for the chart library (renderer): how an axis' labels look (kept, not drawn).
using System.Drawing;
using System.Windows.Forms;

namespace Dundas.Charting.WinControl
{
    public class LabelStyle
    {
        internal LabelStyle()
        {
            Enabled = true;
            Font = Control.DefaultFont;
        }

        public bool Enabled { get; set; }

        public Font Font { get; set; }

        public Color FontColor { get; set; }
    }
}
