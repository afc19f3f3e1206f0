namespace ElleLix.HistClient.TagPicker
{
    /// <summary>The list view was scrolled up or down.</summary>
    public delegate void VScrollEvent();
}
