using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ElleLix.AlarmGrid.UI.Grid.Properties;

namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
   /// <summary>
   /// References in queries and filters: "&lt;name&gt;" stands for the value of the host
   /// expression name.
   /// </summary>
   public static class ReferenceManager
   {
      private const string NODATA = "nodata";
      private static readonly Regex s_Reference = new Regex("<([^<>]+)>");

      public static bool IsStringContainRef(string s)
      {
         return !string.IsNullOrEmpty(s) && s_Reference.IsMatch(s);
      }

      /// <summary>
      /// The name of the first reference in s; empty when there is none.
      /// </summary>
      public static string GetRefString(string s)
      {
         Match m = string.IsNullOrEmpty(s) ? Match.Empty : s_Reference.Match(s);
         return m.Success ? m.Groups[1].Value : string.Empty;
      }

      /// <summary>
      /// s with each reference replaced by the value of the "ref" expression of that name; a
      /// reference without a value (empty or "nodata") stays as it is.
      /// </summary>
      public static string ResolveRelativeReferences(string s, List<ExpressionData> list)
      {
         if (string.IsNullOrEmpty(s) || list == null)
            return s;
         return s_Reference.Replace(s, m =>
         {
            foreach (ExpressionData data in list)
            {
               if (data != null && data.Expression != null && string.Equals(data.ProviderName, "ref", StringComparison.OrdinalIgnoreCase)
                  && string.Equals(data.Expression.ExpressionString, m.Groups[1].Value, StringComparison.OrdinalIgnoreCase)
                  && !string.IsNullOrEmpty(data.Value) && !string.Equals(data.Value, NODATA, StringComparison.OrdinalIgnoreCase))
                  return data.Value;
            }
            return m.Value;
         });
      }
   }
}
