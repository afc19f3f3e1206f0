// Stand-in for the grid UI library's (Infragistics WinForms) shared enumerations: only the values 005 sets,
// plus the zero value a property starts with.
namespace Infragistics.Win
{
    /// <summary>A bool that can also be left to the default.</summary>
    public enum DefaultableBoolean { Default, True, False }

    /// <summary>What a gradient background is measured against.</summary>
    public enum GradientAlignment { Default, Element }

    /// <summary>Gradient background style.</summary>
    public enum GradientStyle { None, Vertical, Horizontal, VerticalBump }

    /// <summary>Look of column headers.</summary>
    public enum HeaderStyle { Default, WindowsXPCommand, WindowsVista }

    /// <summary>How text that does not fit is cut.</summary>
    public enum TextTrimming { Default, EllipsisCharacter }

    /// <summary>Border line style of grid elements.</summary>
    public enum UIElementBorderStyle { Default, Solid, Dotted }
}
