namespace ElleLix.CommonUI
{
    /// <summary>
    /// The theme colours of the common user interface, named by the part they paint.
    /// </summary>
    public class ThemeColor
    {
        public enum EUserInterfacePart
        {
            ContrastColor
        }
    }
}
