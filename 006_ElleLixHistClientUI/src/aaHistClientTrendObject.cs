using System;
using System.Runtime.InteropServices;

namespace ElleLix.HistClient.UI
{

    #region aaTrendType
    /// <summary>
    /// The aaTrendType defines all supported series types in a (historical or realtime) trend.
    /// </summary>
    [ComVisible(true)]
    [Guid("70C2310C-A69F-499f-BA95-B60AED906E83")]
    public enum aaTrendType
    {
        /// <summary>
        /// The numeric values are part of the COM contract, since COM clients see each member as
        /// its integer; keep every value fixed when renaming or adding members.
        /// </summary>
        Point = 0,
        /// <summary>
        /// Auto (3) switches between this and StepLine by rendering mode, so code reading the type
        /// must handle Auto, not just the three fixed kinds.
        /// </summary>
        Line = 1,
        /// <summary>
        /// Values run 0 to 3 with no gaps; a new type should take the next unused number.
        /// </summary>
        StepLine = 2,
        //! The trend type will dynamically change between Line and StepLine depending on the current rendering mode
        Auto = 3,
        Spline = 4,
        PenData = 5,
    }
    #endregion

    #region aaTrendValueFormat
    /// <summary>
    /// The format of the values displayed in the trend chart's axis.
    /// </summary>
    [ComVisible(true)]
    [Guid("640A64E5-A6FD-48f4-8DDB-D1DAA5D4B109")]
    public enum aaTrendValueFormat
    {
        //! The numeric values will be displayed using decimal notation.
        Decimal = 0,
        //! The numeric values will be displayed using scientific notation if the value is not within the range: [-999,999 - 999,999].
        Scientific = 1,
    }
    #endregion

    #region aaValueAxisLabelEnumeration
    /// <summary>
    /// The format of value axis labels
    /// </summary>
    [ComVisible(true)]
    [Guid("1A88927A-492C-461C-A4DF-19B0DE09D8BB")]
    public enum aaValueAxisLabelEnumeration
    {
        //! Each pen's raw value is shown on the value axis one below the other separated into alternating colors. (multiple scale mode).
        MultipleScales = 0, 
        //! Only the single pen's raw value is show on the value axis. (single scale mode).
        SingleScale = 1, 
        //! Values at cursor mode.
        ValuesAtCursor = 2, 
        //! No value axis labels are shown.
        NoScale = 3,
    }
    #endregion
}
