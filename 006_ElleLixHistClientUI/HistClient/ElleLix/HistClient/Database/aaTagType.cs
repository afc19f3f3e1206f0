namespace ElleLix.HistClient.Database
{
    /// <summary>
    /// The types of tags. A tag the server does not know stays None, and no data is requested
    /// for it. The aaTAG_* values are the value classes of the axis labelling, the aa* values
    /// the raw and summary kinds of analog and state values, History the type of real-time pens
    /// that also have history.
    /// </summary>
    public enum aaTagType
    {
        None,
        Undefined,
        Analog,
        Discrete,
        String,
        Event,
        Summary,
        Complex,
        Blob,
        Expression,
        Digital,
        Message,
        DigitalEvent,
        MessageEvent,
        History,
        aaInteger,
        aaReal,
        aaEvent,
        aaAnalogRaw,
        aaAnalogSummary,
        aaStateSummary,
        aaTAG_ANALOG,
        aaTAG_DESCRETE,
        aaTAG_INTEGER,
        aaTAG_ANALOG_DESCRETE,
        aaTAG_STRING
    }
}
