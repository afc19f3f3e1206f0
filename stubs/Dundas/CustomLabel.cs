// Stand-in for the chart library (renderer): a label text shown along an axis between two axis values
// (kept, not drawn).
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    public class CustomLabel
    {
        private readonly double m_fromPosition;
        private readonly double m_toPosition;
        private readonly string m_text;
        private readonly LabelRow m_row;
        private readonly LabelMark m_mark;

        public CustomLabel(double fromPosition, double toPosition, string text, LabelRow row, LabelMark mark)
        {
            m_fromPosition = fromPosition;
            m_toPosition = toPosition;
            m_text = text;
            m_row = row;
            m_mark = mark;
        }

        public Color TextColor { get; set; }
    }
}
