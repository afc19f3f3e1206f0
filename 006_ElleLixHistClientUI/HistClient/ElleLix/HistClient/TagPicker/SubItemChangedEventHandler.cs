/*
 * Handles SubItemchanged, raised after an edited cell's text is written.
 */
namespace ElleLix.HistClient.TagPicker
{
    public delegate void SubItemChangedEventHandler(object sender, SubItemChangedEventArgs e);
}
