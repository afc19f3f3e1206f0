namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// A document that the hosting editor can save: its dirty state, file name and file filter.
    /// </summary>
    public interface ISupportsEdit
    {
        bool Dirty { get; set; }

        string FileName { get; }

        bool HasBeenSaved { get; }

        string FileFilter { get; }
    }
}
