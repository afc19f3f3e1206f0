using System.Collections.Generic;

namespace ElleLix.AlarmGrid.Entity.Configuration
{
   /// <summary>
   /// Configuration kept in the UI context: the column list of the grid.
   /// </summary>
   public class ConfigInformation
   {
      public List<Column> ColumnList { get; set; }
   }
}
