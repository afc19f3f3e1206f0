/*
 * Edits one pen's colour, width and dash style with three child editors, and draws a sample line
 * from their current values. When the user changes the width box or the style list, the editor
 * raises that change's own event and then PenChanged. The PenWidth and PenStyle setters change the
 * same editors quietly, using SetQuietly and the m_updating flag. LayoutEditors places the editors
 * from left to right, and it runs again whenever the caption, text, size or Expandable setting
 * changes.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Edits one pen: a colour button, a width box and a line-style list, with an optional caption
    /// (the control's Text) and a sample line drawn with the pen. Each change raises its own event
    /// and PenChanged.
    /// </summary>
    public class aaPenEditor : UserControl
    {
        /// <summary>
        /// These three delegates have the EventHandler signature; each event is raised with this
        /// editor as sender and EventArgs.Empty.
        /// </summary>
        public delegate void PenColorChangedDelegate(object sender, EventArgs args);
        public delegate void PenWidthChangedDelegate(object sender, EventArgs args);
        public delegate void PenStyleChangedDelegate(object sender, EventArgs args);

        public event PenChangedEventHandler PenChanged;
        public event PenColorChangedDelegate PenColorChanged;
        public event PenWidthChangedDelegate PenWidthChanged;
        public event PenStyleChangedDelegate PenStyleChanged;

        /// <summary>
        /// The styles the list offers, in list order; an index into this array equals the list's
        /// SelectedIndex, which the PenStyle setter relies on.
        /// </summary>
        private static readonly DashStyle[] s_styles = { DashStyle.Solid, DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot, DashStyle.DashDotDot };

        private readonly Label m_caption = new Label();
        private readonly aaColorButton m_color = new aaColorButton();
        private readonly NumericUpDown m_width = new NumericUpDown();
        private readonly ComboBox m_style = new ComboBox();
        private readonly Panel m_sample = new Panel();
        /// <summary>
        /// Optional custom dash lengths for the sample only; null or an empty array leaves the
        /// sample on the chosen DashStyle.
        /// </summary>
        private float[] m_dashPattern;
        private LineCap m_startCap = LineCap.Flat;
        private LineCap m_endCap = LineCap.Flat;
        private Color m_transparentColor = Color.Transparent;
        private bool m_showCaption = true;
        private bool m_expandable = true;
        /// <summary>
        /// True while SetQuietly runs, so the width and style handlers skip raising events for
        /// changes made through the properties.
        /// </summary>
        private bool m_updating;

        public aaPenEditor()
        {
            m_caption.AutoSize = true;
            m_color.Size = new Size(40, 21);
            // Widths are limited to 1..10, and the PenWidth setter clamps into this range.
            m_width.Minimum = 1;
            m_width.Maximum = 10;
            m_width.Width = 44;
            m_style.DropDownStyle = ComboBoxStyle.DropDownList;
            m_style.Width = 80;
            foreach (DashStyle style in s_styles)
            {
                m_style.Items.Add(style);
            }
            m_style.SelectedIndex = 0;
            m_sample.Size = new Size(40, 21);
            // Handlers are attached only after the list's first selection, so building the editor
            // raises no change events.
            m_sample.Paint += new PaintEventHandler(sample_Paint);
            m_color.Click += new EventHandler(color_Click);
            m_width.ValueChanged += new EventHandler(width_ValueChanged);
            m_style.SelectedIndexChanged += new EventHandler(style_SelectedIndexChanged);
            Controls.AddRange(new Control[] { m_caption, m_color, m_width, m_style, m_sample });
            Size = new Size(300, 24);
            LayoutEditors();
        }

        public Color PenColor
        {
            // The colour is held in the button's BackColor; setting it repaints the sample but
            // raises no event.
            get { return m_color.BackColor; }
            set
            {
                m_color.BackColor = value;
                m_sample.Invalidate();
            }
        }

        public int PenWidth
        {
            get { return (int)m_width.Value; }
            // Clamped and set quietly: 0 becomes 1 and 15 becomes 10, and neither PenWidthChanged
            // nor PenChanged is raised.
            set { SetQuietly(() => m_width.Value = Math.Max(m_width.Minimum, Math.Min(m_width.Maximum, value))); }
        }

        public DashStyle PenStyle
        {
            get { return (DashStyle)m_style.SelectedItem; }
            // A style not in s_styles gives IndexOf -1, which Math.Max turns into 0, so for
            // example DashStyle.Custom selects Solid.
            set { SetQuietly(() => m_style.SelectedIndex = Math.Max(0, Array.IndexOf(s_styles, value))); }
        }

        public aaPenProperties PenProperties
        {
            // Builds a new aaPenProperties from the three editors on each read.
            get { return new aaPenProperties(PenColor, PenWidth, PenStyle); }
            set
            {
                // A null value is ignored and the current pen is kept; width and style are then
                // applied through their quiet setters.
                if (value == null) return;
                PenColor = value.Color;
                PenWidth = value.Width;
                PenStyle = value.DashStyle;
            }
        }

        /// <summary>The colour the sample treats as "no colour" (drawn as the background).</summary>
        public Color TransparentColor
        {
            set
            {
                // Only the sample's painting uses this colour; PenColor itself is unchanged.
                m_transparentColor = value;
                m_sample.Invalidate();
            }
        }

        public float[] DashPattern
        {
            set
            {
                // Kept for the sample only; sample_Paint applies it when it has at least one
                // entry.
                m_dashPattern = value;
                m_sample.Invalidate();
            }
        }

        public LineCap StartCap
        {
            set
            {
                m_startCap = value;
                m_sample.Invalidate();
            }
        }

        public LineCap EndCap
        {
            set
            {
                m_endCap = value;
                m_sample.Invalidate();
            }
        }

        public bool ShowCaption
        {
            set
            {
                m_showCaption = value;
                // Lays the editors out again so they move left into the caption's space when the
                // caption is hidden.
                LayoutEditors();
            }
        }

        /// <summary>When true the sample line stretches to the editor's width; otherwise it keeps its size.</summary>
        public bool Expandable
        {
            set
            {
                m_expandable = value;
                LayoutEditors();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // The caption mirrors Text, and its width decides where the editors start, so they are
            // laid out again.
            m_caption.Text = Text;
            LayoutEditors();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutEditors();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            // While disabled, the sample is drawn in the system gray text colour.
            m_sample.Invalidate();
        }

        private void LayoutEditors()
        {
            m_caption.Visible = m_showCaption;
            int x = 0;
            if (m_showCaption)
            {
                m_caption.Location = new Point(0, 4);
                x = m_caption.PreferredWidth + 4;
            }
            // Each editor goes at the running x with a 4-pixel gap. Without a caption: colour at 0
            // (width 40), width box at 44 (width 44), style list at 92 (width 80), sample at 176.
            foreach (Control c in new Control[] { m_color, m_width, m_style })
            {
                c.Location = new Point(x, 0);
                x += c.Width + 4;
            }
            m_sample.Location = new Point(x, 0);
            if (m_expandable)
            {
                // At the default width of 300 the sample gets 300 - 176 = 124 pixels; it never
                // shrinks below 10, even in a narrower editor.
                m_sample.Width = Math.Max(10, Width - x);
            }
        }

        private void SetQuietly(Action set)
        {
            // The flag is cleared in finally so that an exception from the setter cannot leave
            // events switched off.
            m_updating = true;
            try
            {
                set();
            }
            finally
            {
                m_updating = false;
            }
            // Repaints after the quiet change, because the change handlers do not run at all when
            // the value did not actually change.
            m_sample.Invalidate();
        }

        private void sample_Paint(object sender, PaintEventArgs e)
        {
            // A pen whose colour equals TransparentColor is drawn in the sample's own background
            // colour, so no line shows.
            Color color = PenColor == m_transparentColor ? m_sample.BackColor : PenColor;
            if (!Enabled) color = SystemColors.GrayText;
            using (Pen pen = new Pen(color, PenWidth))
            {
                pen.DashStyle = PenStyle;
                // Setting DashPattern turns the pen's style into a custom dash, so it overrides
                // PenStyle in the sample.
                if (m_dashPattern != null && m_dashPattern.Length > 0) pen.DashPattern = m_dashPattern;
                pen.StartCap = m_startCap;
                pen.EndCap = m_endCap;
                int y = m_sample.Height / 2;
                // Draws a horizontal line through the middle, 2 pixels in from the left and 3 from
                // the right; for a 40 by 21 sample it runs from (2,10) to (37,10).
                e.Graphics.DrawLine(pen, 2, y, m_sample.Width - 3, y);
            }
        }

        private void color_Click(object sender, EventArgs e)
        {
            // This handler does not check m_updating, since only a click reaches it.
            m_sample.Invalidate();
            if (PenColorChanged != null) PenColorChanged(this, EventArgs.Empty);
            OnPenChanged();
        }

        private void width_ValueChanged(object sender, EventArgs e)
        {
            m_sample.Invalidate();
            // Repaints first, then stops if the change came from the PenWidth setter.
            if (m_updating) return;
            if (PenWidthChanged != null) PenWidthChanged(this, EventArgs.Empty);
            OnPenChanged();
        }

        private void style_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_sample.Invalidate();
            if (m_updating) return;
            if (PenStyleChanged != null) PenStyleChanged(this, EventArgs.Empty);
            OnPenChanged();
        }

        private void OnPenChanged()
        {
            // In each handler, PenChanged comes after that change's own event.
            if (PenChanged != null) PenChanged(this, EventArgs.Empty);
        }
    }
}
