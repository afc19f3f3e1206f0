using System.Collections.Generic;
using System.Text;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.Entity.Filter
{
   /// <summary>
   /// An And or Or of two or more expressions.
   /// </summary>
   public class FilterAndOrNode : FilterNode
   {
      private const int IMAGE_AND = 1;
      private const int IMAGE_OR = 2;

      public List<FilterNode> ChildNodes
      {
         get { return FilterChildren; }
      }

      public void AddChild(FilterNode node)
      {
         Nodes.Add(node);
      }

      /// <summary>
      /// Adds child as one more operand.
      /// </summary>
      public override FilterNode AddMergeChild(FilterNode child)
      {
         AddChild(child);
         Expand();
         return child;
      }

      protected override void RefreshText()
      {
         if (Oper == null)
            return;
         Text = EnumDescriptionAttribute.GetEnumNameValue(Oper.Operator).Description;
         ImageIndex = SelectedImageIndex = Oper.Operator == FilterOperator.Or ? IMAGE_OR : IMAGE_AND;
      }

      /// <summary>
      /// Throws when the node has fewer than two operands, no And/Or operator, or an incomplete operand.
      /// </summary>
      internal void Validate()
      {
         if (Nodes.Count < 2)
            throw new InvalidFilterNodeChildCountException(this, Nodes.Count);
         if (Oper == null || (Oper.Operator != FilterOperator.And && Oper.Operator != FilterOperator.Or))
            throw new ParseNoOperException();
         foreach (FilterNode child in FilterChildren)
         {
            if (child is FilterAndOrNode)
               ((FilterAndOrNode)child).Validate();
            else
               ((FilterCompareNode)child).Validate();
         }
      }

      /// <summary>
      /// The operands' scripts joined by the operator, in brackets. An operand giving no text sets no
      /// condition: it is left out of an AND, and makes an OR set none either.
      /// </summary>
      internal override string GetScript(ScriptKind kind)
      {
         bool and = Oper == null || Oper.Operator == FilterOperator.And;
         string op = and ? "AND" : "OR";
         if (kind == ScriptKind.OData)
            op = op.ToLowerInvariant();
         List<string> parts = new List<string>();
         foreach (FilterNode child in FilterChildren)
         {
            string s = child.GetScript(kind);
            if (!string.IsNullOrEmpty(s) && s.Trim().Length > 0)
               parts.Add(s.Trim());
            else if (!and)
               return string.Empty;
         }
         if (parts.Count == 0)
            return string.Empty;
         if (parts.Count == 1)
            return parts[0];
         return "(" + string.Join(" " + op + " ", parts) + ")";
      }

      protected override FilterNode CreateCopy()
      {
         return new FilterAndOrNode();
      }
   }
}
