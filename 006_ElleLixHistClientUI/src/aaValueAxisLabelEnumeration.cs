using System;
using System.Runtime.InteropServices;

namespace ElleLix.HistClient.UI
{
    #region enums

    /// <summary>
    /// Assign a unique GUID to this enum type
    /// </summary>
    [Guid("1A88927A-492C-461C-A4DF-19B0DE09D8BB")]
    /// <summary>Specifies the axis label values.</summary>
    [ComVisible(true)]
    public enum aaValueAxisLabelEnumeration
    {
        /// <summary>
        /// COM callers use these integer values, so renumbering or reordering members would break
        /// them.
        /// </summary>
        MultipleScales=0,
        SingleScale=1,
        ValuesAtCursor=2,
        NoScale = 3
    }
}
#endregion
