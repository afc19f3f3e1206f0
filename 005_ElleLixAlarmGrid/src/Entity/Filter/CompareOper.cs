using System;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Entity.Configuration;

namespace ElleLix.AlarmGrid.Entity.Filter
{
   /// <summary>
   /// The operator of a comparison node: column, operator, value.
   /// </summary>
   public class CompareOper : Oper
   {
      /// <summary>
      /// Format in which a time value is saved in a filter script.
      /// </summary>
      internal const string SAVE_TIME_FORMAT = "yyyy-MM-dd HH:mm:ss";

      public CompareOper(FilterOperator op)
         : base(op)
      {
      }

      /// <summary>
      /// The value as a script holds it: a time in the saved time format, anything else unchanged.
      /// </summary>
      protected string GetNodeValue(Column c, string v)
      {
         DateTime time;
         if (c != null && c.Type == ColumnType.Time && v != null && ElleLix.AlarmGrid.Common.Util.Util.GetCultureDate(v, out time))
            return time.ToString(SAVE_TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
         return v;
      }

      /// <summary>
      /// Copies the operator with its own type (NotEqualTo and NotLike keep their scripts).
      /// </summary>
      public override object Clone()
      {
         return MemberwiseClone();
      }
   }
}
