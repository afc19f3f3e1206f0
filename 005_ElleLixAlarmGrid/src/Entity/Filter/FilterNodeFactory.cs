using System;
using System.Collections.Generic;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Entity.Configuration;

namespace ElleLix.AlarmGrid.Entity.Filter
{
   /// <summary>
   /// Makes the operators and nodes of a filter tree from their texts.
   /// </summary>
   public class FilterNodeFactory
   {
      private static readonly FilterNodeFactory s_Instance = new FilterNodeFactory();

      private FilterNodeFactory()
      {
      }

      public static FilterNodeFactory CreateInstance()
      {
         return s_Instance;
      }

      /// <summary>
      /// The operator for an operator text ("AND", "OR", "=", "!=", "&lt;&gt;", "&gt;", "&gt;=",
      /// "&lt;", "&lt;=", "Like", "Not Like"), ignoring case and extra blanks.
      /// </summary>
      public Oper BuildOper(string text)
      {
         string op = string.Join(" ", (text ?? string.Empty).Trim().ToUpperInvariant().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
         switch (op)
         {
            case "AND": return new AndOrOper(FilterOperator.And);
            case "OR": return new AndOrOper(FilterOperator.Or);
            case "!=":
            case "<>": return BuildCompareOper(FilterOperator.NotEqualTo);
            case "NOT LIKE": return BuildCompareOper(FilterOperator.NotLike);
            case "=": return BuildCompareOper(FilterOperator.EqualTo);
            case ">": return BuildCompareOper(FilterOperator.LargeThan);
            case ">=": return BuildCompareOper(FilterOperator.LargeOrEqualTo);
            case "<": return BuildCompareOper(FilterOperator.SmallThan);
            case "<=": return BuildCompareOper(FilterOperator.SmallOrEqualTo);
            case "LIKE": return BuildCompareOper(FilterOperator.Like);
         }
         throw new LexicalInvalidOperatorExceptions(text);
      }

      /// <summary>
      /// The column with the given name (ignoring case); null when there is none.
      /// </summary>
      public Column GetColumn(List<Column> columns, string name)
      {
         if (columns == null || name == null)
            return null;
         return columns.Find(c => string.Equals(c.ColumnName, name.Trim(), StringComparison.OrdinalIgnoreCase));
      }

      /// <summary>
      /// Gives node the operator and value.
      /// </summary>
      public FilterCompareNode GetFilterCompareNode(FilterCompareNode node, FilterOperator op, string value)
      {
         node.NodeValue = value;
         node.Oper = BuildCompareOper(op);
         return node;
      }

      private static Oper BuildCompareOper(FilterOperator op)
      {
         if (op == FilterOperator.NotEqualTo)
            return new NotEqualToOper();
         if (op == FilterOperator.NotLike)
            return new NotLikeOper();
         return new CompareOper(op);
      }
   }
}
