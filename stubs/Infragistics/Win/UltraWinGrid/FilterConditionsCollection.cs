// Stand-in for the grid UI library's (Infragistics WinForms) FilterConditionsCollection: the conditions of a column
// filter. This grid has no filter row for the user to enter conditions in, so a column never has any and every row
// is filtered in.
namespace Infragistics.Win.UltraWinGrid
{
    public class FilterConditionsCollection
    {
        internal FilterConditionsCollection()
        {
        }

        public int Count
        {
            get { return 0; }
        }
    }
}
