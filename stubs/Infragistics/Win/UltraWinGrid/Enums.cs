// Stand-in for the grid UI library's (Infragistics WinForms) grid enumerations: only the values 005 uses, plus the
// zero value a property starts with.
namespace Infragistics.Win.UltraWinGrid
{
    /// <summary>Whether the user may add rows (this grid never offers an add-row).</summary>
    public enum AllowAddNew { Default, No }

    /// <summary>Whether the user may change column widths.</summary>
    public enum AllowColSizing { Default, None, Free }

    /// <summary>What a click on a cell does: select the whole row, or select and edit the cell.</summary>
    public enum CellClickAction { Default, RowSelect, EditAndSelectText }

    /// <summary>What a click on a column header does. SortMulti sorts the rows (Shift adds a sort level);
    /// ExternalSortMulti only marks the sorted columns and leaves the row order to the data source.</summary>
    public enum HeaderClickAction { Default, SortMulti, ExternalSortMulti }

    /// <summary>When row data is read.</summary>
    public enum LoadStyle { PreloadRows, LoadOnDemand }

    /// <summary>Where RowScrollRegion.Scroll moves to.</summary>
    public enum RowScrollAction { FirstRow, LastRow }

    /// <summary>How far the grid may scroll.</summary>
    public enum ScrollBounds { Default, ScrollToFill }

    /// <summary>How the grid scrolls while the thumb is dragged.</summary>
    public enum ScrollStyle { Default, Immediate }

    /// <summary>Scroll bar of one scroll region.</summary>
    public enum Scrollbar { Default, Show }

    /// <summary>Scroll bars of the grid.</summary>
    public enum Scrollbars { Default, Both }

    /// <summary>How many rows the user may select.</summary>
    public enum SelectType { Default, None, Single, Extended }

    /// <summary>Sort direction shown on a column header.</summary>
    public enum SortIndicator { None, Ascending, Descending }

    /// <summary>Actions for UltraGrid.PerformAction.</summary>
    public enum UltraGridAction { ActivateCell, AboveCell, BelowCell }

    /// <summary>Row layout: plain rows, or rows grouped under group-by rows.</summary>
    public enum ViewStyleBand { Horizontal, OutlookGroupBy }
}
