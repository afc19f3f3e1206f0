using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// A button showing a colour as its background. A click lets the user choose another colour
    /// before the Click event is raised, so that handlers read the new BackColor.
    /// </summary>
    public class aaColorButton : Button
    {
        private string m_noColorText = "None";

        /// <summary>The text shown while the button has no colour (transparent or empty).</summary>
        public string NoColorText
        {
            get { return m_noColorText; }
            set
            {
                m_noColorText = value;
                UpdateText();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = BackColor;
                dialog.FullOpen = true;
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK)
                {
                    return;
                }
                BackColor = dialog.Color;
            }
            base.OnClick(e);
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            UpdateText();
        }

        private void UpdateText()
        {
            Text = BackColor.IsEmpty || BackColor.A == 0 ? m_noColorText : string.Empty;
        }
    }
}
