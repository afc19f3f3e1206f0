using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Grid.Properties;

namespace ElleLix.AlarmGrid.Entity.Configuration
{
   /// <summary>
   /// A named query (IsFilter false) or filter (IsFilter true). FilterCriteria is its saved
   /// script; from it come the SQL text (FilterValue), the in-memory row filter (FilterScript) and
   /// the historian's OData filter (ODATAFilterCriteria). "&lt;name&gt;" placeholders in the
   /// criteria are references, replaced by their values in the derived scripts.
   /// </summary>
   public class Filter
   {
      private static readonly Regex s_Reference = new Regex("<([^<>]+)>");
      private string m_FilterCriteria;
      private string m_FilterName;
      private List<Column> m_Columns;

      public Filter(string name, string criteria, List<Column> columns, bool isFilter, bool isSelected)
      {
         FilterName = name;
         m_Columns = columns;
         IsFilter = isFilter;
         IsSelected = isSelected;
         FilterCriteria = criteria;
      }

      /// <summary>
      /// Name of the filter; setting it names the filter for display too.
      /// </summary>
      public string FilterName
      {
         get { return m_FilterName; }
         set { m_FilterName = DisplayName = value; }
      }

      public string DisplayName { get; set; }
      public bool IsFilter { get; set; }
      public bool IsSelected { get; set; }
      public string FilterValue { get; set; }
      public string FilterScript { get; set; }
      public string ODATAFilterCriteria { get; set; }

      public string FilterCriteria
      {
         get { return m_FilterCriteria; }
         set
         {
            m_FilterCriteria = value ?? string.Empty;
            BuildScripts(m_FilterCriteria);
         }
      }

      /// <summary>
      /// Columns the scripts refer to; the derived scripts are built again for them.
      /// </summary>
      internal List<Column> Columns
      {
         get { return m_Columns; }
         set
         {
            m_Columns = value;
            BuildScripts(m_FilterCriteria);
         }
      }

      public Filter Clone()
      {
         return (Filter)MemberwiseClone();
      }

      /// <summary>
      /// The tree of the criteria, named by the filter.
      /// </summary>
      public FilterRootNode GetFilterTree(List<Column> columns)
      {
         return new QueryFilterConverter(columns).ParseFilter(m_FilterCriteria, FilterName);
      }

      /// <summary>
      /// Names of the references in the criteria.
      /// </summary>
      public List<string> GetRefStrs()
      {
         List<string> list = new List<string>();
         foreach (Match m in s_Reference.Matches(m_FilterCriteria))
         {
            if (!list.Contains(m.Groups[1].Value))
               list.Add(m.Groups[1].Value);
         }
         return list;
      }

      public bool IsRelativeReference()
      {
         return s_Reference.IsMatch(m_FilterCriteria);
      }

      /// <summary>
      /// Builds the derived scripts with the references replaced by the values in the list.
      /// </summary>
      public void ReplaceSqlScript(List<ExpressionData> expressions)
      {
         BuildScripts(ReferenceManager.ResolveRelativeReferences(m_FilterCriteria, expressions));
      }

      /// <summary>
      /// Builds the derived scripts again when the criteria refer to the expression; true when they changed.
      /// </summary>
      public bool ReplaceSqlScriptExpression(ExpressionData expression)
      {
         if (expression == null || expression.Expression == null || !GetRefStrs().Exists(r => string.Equals(r, expression.Expression.ExpressionString, StringComparison.OrdinalIgnoreCase)))
            return false;
         string before = FilterValue + "\n" + FilterScript + "\n" + ODATAFilterCriteria;
         ReplaceSqlScript(new List<ExpressionData> { expression });
         return before != FilterValue + "\n" + FilterScript + "\n" + ODATAFilterCriteria;
      }

      private void BuildScripts(string criteria)
      {
         FilterValue = FilterScript = ODATAFilterCriteria = string.Empty;
         if (m_Columns == null || string.IsNullOrEmpty(criteria))
            return;
         try
         {
            FilterRootNode root = new QueryFilterConverter(m_Columns).ParseFilter(criteria, FilterName);
            FilterValue = root.GetScript(FilterNode.ScriptKind.Sql);
            FilterScript = root.GetScript(FilterNode.ScriptKind.RowFilter);
            ODATAFilterCriteria = root.GetScript(FilterNode.ScriptKind.OData);
         }
         catch (UserException)
         {
         }
         catch (FormatException)
         {
         }
      }
   }
}
