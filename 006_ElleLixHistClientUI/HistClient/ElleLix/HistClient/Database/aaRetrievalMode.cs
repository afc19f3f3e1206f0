namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The retrieval modes. The retrieval styles file names the modes from aaRoundTrip on, and
    /// its reader walks them in this order: servers before version 10 know them up to
    /// aaMinActualAvgMaxMin, later servers up to aaNone. A user-defined query is matched against
    /// the names in this order too, so the first quoted name found wins.
    /// </summary>
    public enum aaRetrievalMode
    {
        None,
        Undefined,
        SetUsingStyle,
        BoundingMin,
        BoundingMax,
        LimitedValue,
        LiveReplay,
        PlaybackContinuous,
        PlaybackDiscrete,
        ManualAnalogRetrieval,
        CyclicPlotRaw,
        CyclicInterpolated,
        aaRoundTrip,
        Cyclic,
        Delta,
        Full,
        Interpolated,
        BestFit,
        Average,
        Minimum,
        Maximum,
        Integral,
        Slope,
        Counter,
        ValueState,
        RoundTrip,
        Raw,
        First,
        Last,
        aaMinActualAvgMaxMin,
        Value,
        ValueCycleSum,
        RangeOfValues,
        RatioOfValues,
        aaNone
    }
}
