namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The form the retrieval tab control is placed on: the application options or one trend item.
    /// </summary>
    public enum ExpectedUI
    {
        App,
        TrendItem
    }
}
