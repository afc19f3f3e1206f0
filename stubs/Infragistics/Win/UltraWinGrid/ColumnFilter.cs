// Stand-in for the grid UI library's (Infragistics WinForms) ColumnFilter: the row filter conditions of one column.
namespace Infragistics.Win.UltraWinGrid
{
    public class ColumnFilter
    {
        internal ColumnFilter()
        {
            FilterConditions = new FilterConditionsCollection();
        }

        public FilterConditionsCollection FilterConditions { get; }
    }
}
