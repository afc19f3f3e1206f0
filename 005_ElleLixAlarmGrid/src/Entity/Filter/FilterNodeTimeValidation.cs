using System;

namespace ElleLix.AlarmGrid.Entity.Filter
{
   /// <summary>
   /// Checks a time value: it must read as a date and time in the UI culture.
   /// </summary>
   public class FilterNodeTimeValidation
   {
      public bool Validate(string value)
      {
         DateTime time;
         return !string.IsNullOrEmpty(value) && ElleLix.AlarmGrid.Common.Util.Util.GetCultureDate(value.Trim(), out time);
      }
   }
}
