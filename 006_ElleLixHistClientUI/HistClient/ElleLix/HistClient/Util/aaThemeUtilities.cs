using System.Drawing;
using ElleLix.CommonUI;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// The colours of the user interface theme, taken from the system colours so that they follow
    /// the desktop's (high contrast) scheme.
    /// </summary>
    public static class aaThemeUtilities
    {
        public static Color GetColor(ThemeColor.EUserInterfacePart part)
        {
            switch (part)
            {
                case ThemeColor.EUserInterfacePart.ContrastColor:
                    return SystemColors.ControlDark;
                default:
                    return SystemColors.Control;
            }
        }
    }
}
