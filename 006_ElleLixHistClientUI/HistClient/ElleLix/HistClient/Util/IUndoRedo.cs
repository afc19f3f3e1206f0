namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Marks a control whose edits go through an undo/redo manager. The hosting editor asks no
    /// member of it in this code base.
    /// </summary>
    public interface IUndoRedo
    {
    }
}
