using System;
using System.Collections.Generic;
using ElleLix.AlarmGrid.Common.Constants;

namespace ElleLix.AlarmGrid.Entity.Configuration
{
   /// <summary>
   /// One column of the alarm grid: its name, the text shown in the header, its value type,
   /// visibility, width and display order. Columns sort by their display order.
   /// </summary>
   [Serializable]
   public class Column : IComparable<Column>
   {
      /// <summary>
      /// Names of the historian's event properties that stand for grid columns in OData and in the
      /// historian's SQL interface.
      /// </summary>
      public static Dictionary<string, string> m_ODataColumnMap { get; set; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
      {
         { "Group", "Source_Area" },
         { "Name", "Source_ProcessVariable" },
         { "TagName", "Source_ProcessVariable" },
         { "State", "Alarm_State" },
         { "Class", "Alarm_Class" },
         { "Node", "Provider_NodeName" },
         { "Provider", "Provider_System" },
         { "Operator", "User_Name" },
         { "OperatorNode", "User_NodeName" },
         { "OperatorFullName", "User_Account" },
         { "AlarmComment", "Comment" },
         { "Limit", "Alarm_LimitString" },
         { "Value", "ValueString" },
         { "AlarmDuration", "Alarm_DurationMs" },
         { "UnAckDuration", "Alarm_UnAckDurationMs" },
         { "User1", "Severity" },
         { "TimeLCT", "EventTime" },
         { "TimeOAT", "EventTime" },
         { "TimeLCTOAT", "EventTime" },
      };

      public Column()
      {
      }

      public Column(string columnName, string displayName, ColumnType type, bool isVisible, int width, int order)
      {
         ColumnName = columnName;
         DisplayName = displayName;
         OriginalDisplayName = displayName;
         Type = type;
         IsVisible = isVisible;
         Width = width;
         Order = order;
      }

      public string ColumnName { get; set; }
      public string DisplayName { get; set; }
      public string OriginalDisplayName { get; set; }
      public ColumnType Type { get; set; }
      public bool IsVisible { get; set; }
      public int Width { get; set; }
      public int Order { get; set; }

      public Column Clone()
      {
         return (Column)MemberwiseClone();
      }

      public int CompareTo(Column other)
      {
         return Order.CompareTo(other.Order);
      }

      /// <summary>
      /// Name of the column in the alarm database view: Name is TagName there, and Group is quoted.
      /// </summary>
      public string GetSQlName()
      {
         string name = (ColumnName ?? string.Empty).Trim();
         if (string.Equals(name, "Name", StringComparison.OrdinalIgnoreCase))
            return "TagName";
         if (string.Equals(name, "Group", StringComparison.OrdinalIgnoreCase))
            return "[Group]";
         return name;
      }

      /// <summary>
      /// Name of the historian's event property for a grid column; columns with no mapping keep their name.
      /// </summary>
      public string GetODataColumnName(string columnName)
      {
         string mapped;
         return m_ODataColumnMap.TryGetValue(columnName, out mapped) ? mapped : columnName;
      }
   }
}
