namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The state calculations for ValueState and RoundTrip retrieval. The retrieval styles file
    /// names them from aaEnableChecking on, and its reader walks them in this order: up to
    /// aaNotApplicable for servers before version 10, up to aaNone for later ones.
    /// </summary>
    public enum aaStateCalculation
    {
        NoOverride = -1,
        aaEnableChecking,
        aaDisableChecking,
        Selected,
        TimeWeightedAverageState,
        DefaultAtCycleBoundaries,
        NotApplicable,
        aaNotApplicable,
        aaNone
    }
}
