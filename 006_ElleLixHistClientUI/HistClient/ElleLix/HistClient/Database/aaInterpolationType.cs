namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// How values between two stored samples are drawn: as steps or as lines. NoOverride and FromRetrievalSettings leave the choice to the options; Unknown leaves it to the tag or the server.
    /// </summary>
    public enum aaInterpolationType
    {
        NoOverride,
        FromRetrievalSettings,
        Stairstep,
        Line,
        Unknown,
        Undefined,
        QF_Current,
        AutoDetect
    }
}
