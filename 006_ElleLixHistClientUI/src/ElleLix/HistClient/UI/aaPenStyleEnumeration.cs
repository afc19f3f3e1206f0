using System.Drawing.Drawing2D;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The pen line styles the trend supports, as the drawing dash styles they stand for (the
    /// chart's style table is looked up with a pen's DashStyle).
    /// </summary>
    public static class aaPenStyleEnumeration
    {
        public const DashStyle Solid = DashStyle.Solid;
        public const DashStyle Dash = DashStyle.Dash;
        public const DashStyle Dot = DashStyle.Dot;
        public const DashStyle DashDot = DashStyle.DashDot;
    }
}
