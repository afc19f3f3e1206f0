// Stand-in for the grid UI library's (Infragistics WinForms) Appearance: the colours and text settings of a grid
// element. Color.Empty means "not set", so the next appearance in line decides. A change tells the grid to repaint.
using System;
using System.Drawing;

namespace Infragistics.Win
{
    public class Appearance
    {
        private Color backColor;
        private Color foreColor;
        private Color borderColor;

        internal event EventHandler Changed;

        public Color BackColor
        {
            get { return backColor; }
            set { if (backColor != value) { backColor = value; OnChanged(); } }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { if (foreColor != value) { foreColor = value; OnChanged(); } }
        }

        public Color BorderColor
        {
            get { return borderColor; }
            set { if (borderColor != value) { borderColor = value; OnChanged(); } }
        }

        public Color BackColor2 { get; set; }

        public GradientAlignment BackGradientAlignment { get; set; }

        public GradientStyle BackGradientStyle { get; set; }

        public string TextHAlignAsString { get; set; }

        public TextTrimming TextTrimming { get; set; }

        /// <summary>Sets every property back to "not set".</summary>
        public void Reset()
        {
            BackColor2 = Color.Empty;
            BackGradientAlignment = GradientAlignment.Default;
            BackGradientStyle = GradientStyle.None;
            TextHAlignAsString = null;
            TextTrimming = TextTrimming.Default;
            backColor = foreColor = borderColor = Color.Empty;
            OnChanged();
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }
}
