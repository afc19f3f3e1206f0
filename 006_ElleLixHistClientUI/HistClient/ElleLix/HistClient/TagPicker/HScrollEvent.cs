namespace ElleLix.HistClient.TagPicker
{
    /// <summary>The list view was scrolled sideways.</summary>
    public delegate void HScrollEvent();
}
