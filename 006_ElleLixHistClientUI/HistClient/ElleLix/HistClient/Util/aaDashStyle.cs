using System.Drawing.Drawing2D;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// A pen's dash style as the trend stores it. It converts to and from the GDI+ dash style
    /// both ways, so it can be assigned where a <see cref="DashStyle"/> is expected.
    /// </summary>
    public struct aaDashStyle
    {
        public static readonly aaDashStyle Solid = new aaDashStyle(DashStyle.Solid);
        public static readonly aaDashStyle DashStyleSolid = Solid;

        private readonly DashStyle m_style;

        private aaDashStyle(DashStyle style)
        {
            m_style = style;
        }

        public static implicit operator DashStyle(aaDashStyle style)
        {
            return style.m_style;
        }

        public static implicit operator aaDashStyle(DashStyle style)
        {
            return new aaDashStyle(style);
        }

        public override string ToString()
        {
            return m_style.ToString();
        }
    }
}
