using System.Text.RegularExpressions;

namespace ElleLix.AlarmGrid.Entity.Filter
{
   /// <summary>
   /// Checks a duration value "ddd hh:mm:ss fff" (days, time, milliseconds).
   /// </summary>
   public class FilterNodeDurationValidation
   {
      private static readonly Regex s_Duration = new Regex(@"^\d{1,3} ([01]?\d|2[0-3]):[0-5]?\d:[0-5]?\d \d{1,3}$");

      public bool Validate(string value)
      {
         return value != null && s_Duration.IsMatch(value.Trim());
      }
   }
}
