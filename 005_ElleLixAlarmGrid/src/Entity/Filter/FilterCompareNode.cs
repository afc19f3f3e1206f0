/*
 * Represents one leaf comparison of a filter expression tree: a column, an operator and a value.
 * Setting the column, the value or (through the base) the operator refreshes the tree text.
 * GetScript hands the column and value to the operator to build the script for the requested
 * target.
 */
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Entity.Configuration;

namespace ElleLix.AlarmGrid.Entity.Filter
{
   /// <summary>
   /// A comparison of one column with a value. A node made for a column has an empty value and no
   /// operator yet (NotSet), and counts as incomplete until one is chosen.
   /// </summary>
   public class FilterCompareNode : FilterNode
   {
      /// <summary>
      /// CreateCopy writes these backing fields directly, so a copy does not refresh its text
      /// before Clone assigns the operator.
      /// </summary>
      private Column m_NodeColumn;
      private string m_NodeValue;

      public FilterCompareNode()
      {
      }

      public FilterCompareNode(Column column)
      {
         m_NodeColumn = column;
         m_NodeValue = string.Empty;
         // The operator is set last because the Oper setter calls RefreshText, which needs the
         // column already stored; the node then shows the column with the NotSet operator text.
         Oper = new CompareOper(FilterOperator.NotSet);
      }

      public Column NodeColumn
      {
         get { return m_NodeColumn; }
         set { m_NodeColumn = value; RefreshText(); }
      }

      public string NodeValue
      {
         get { return m_NodeValue; }
         set { m_NodeValue = value; RefreshText(); }
      }

      protected override void RefreshText()
      {
         // No text is built until a column exists, as in a node made by the parameterless
         // constructor.
         if (m_NodeColumn == null)
            return;
         Text = Oper == null ? m_NodeColumn.DisplayName : Oper.GetShowScript(m_NodeColumn, m_NodeValue);
      }

      /// <summary>
      /// Throws when the column or the operator is missing, or the node has operands.
      /// </summary>
      public void Validate()
      {
         // The checks run column, then operator, then children, so the first missing part decides
         // which exception is thrown.
         if (m_NodeColumn == null)
            throw new ParseNoColumnException();
         if (Oper == null || Oper.Operator == FilterOperator.NotSet || Oper is AndOrOper)
            throw new ParseNoOperException();
         if (Nodes.Count > 0)
            throw new InvalidFilterNodeChildCountException(this, Nodes.Count);
      }

      internal override string GetScript(ScriptKind kind)
      {
         string value = m_NodeValue;
         // Only saved scripts rewrite a time value. A value the culture parser accepts is written
         // in the invariant SAVE_TIME_FORMAT, an unparsable value is kept as typed, and other
         // targets get the raw value.
         if (m_NodeColumn != null && m_NodeColumn.Type == ColumnType.Time && kind == ScriptKind.Save)
         {
            System.DateTime time;
            if (ElleLix.AlarmGrid.Common.Util.Util.GetCultureDate(value, out time))
               value = time.ToString(CompareOper.SAVE_TIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
         }
         switch (kind)
         {
            case ScriptKind.Save:
               return Oper.GetSaveScript(m_NodeColumn, value);
            case ScriptKind.Sql:
               return Oper.GetSQLScript(m_NodeColumn, value);
            case ScriptKind.RowFilter:
               return Oper.GetScriptForFilter(m_NodeColumn, value);
            case ScriptKind.OData:
               return Oper.GetSaveODataScript(m_NodeColumn, value);
            // ScriptKind.Show, and any other kind, gets the display text.
            default:
               return Oper.GetShowScript(m_NodeColumn, value);
         }
      }

      protected override FilterNode CreateCopy()
      {
         return new FilterCompareNode { m_NodeColumn = m_NodeColumn, m_NodeValue = m_NodeValue };
      }
   }
}
