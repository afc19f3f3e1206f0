using System.Linq;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// The grid's sort columns as their header texts, for the property browser.
   /// </summary>
   public class SortColumnDisplayName
   {
      private readonly AlarmClient m_Grid;

      public SortColumnDisplayName(AlarmClient grid)
      {
         m_Grid = grid;
      }

      public override string ToString()
      {
         SortColumn sort = m_Grid.SortColumn_Internal;
         return sort == null ? string.Empty : string.Join(", ", new[] { sort.First, sort.Second, sort.Third, sort.Fourth }.Where(s => !string.IsNullOrEmpty(s)));
      }
   }
}
