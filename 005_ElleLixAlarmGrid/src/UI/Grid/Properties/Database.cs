using System;
using ElleLix.AlarmGrid.Common.Constants;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// The alarm database the grid reads historical alarms from, and how it signs in.
   /// </summary>
   public class Database : IDisposable
   {
      public Database(AlarmClient grid)
      {
      }

      public string Authentication { get; set; } = "Windows Integrated";
      public string Name { get; set; } = ConstValues.DEFAULT_DATABASE_NAME;
      public string ServerName { get; set; } = string.Empty;
      public string UserID { get; set; } = string.Empty;
      public string Password { get; set; } = string.Empty;

      public Database Clone()
      {
         return (Database)MemberwiseClone();
      }

      public void Dispose()
      {
      }
   }
}
