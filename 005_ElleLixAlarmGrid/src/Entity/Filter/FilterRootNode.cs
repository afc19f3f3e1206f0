using ElleLix.AlarmGrid.Common.Exception;

namespace ElleLix.AlarmGrid.Entity.Filter
{
   /// <summary>
   /// Root of a filter: its name (NodeName) and its one top expression (ChildNode), which may be empty.
   /// </summary>
   public class FilterRootNode : FilterNode
   {
      private FilterNode m_ChildNode;

      public FilterNode ChildNode
      {
         get { return m_ChildNode; }
         set
         {
            m_ChildNode = value;
            if (value != null)
               value.OwnerRoot = this;
         }
      }

      /// <summary>
      /// Adds a comparison: it becomes the expression, or joins it (by And, unless the expression
      /// is already an And/Or).
      /// </summary>
      public void AddChild(FilterCompareNode node)
      {
         if (m_ChildNode == null)
            ChildNode = node;
         else
            m_ChildNode.AddMergeChild(node);
      }

      public override bool ContainsNode(FilterNode node)
      {
         return node != null && m_ChildNode != null && (node == m_ChildNode || m_ChildNode.ContainsNode(node));
      }

      /// <summary>
      /// False when a node of the expression is incomplete; an empty expression is valid.
      /// </summary>
      public bool Validate()
      {
         try
         {
            if (m_ChildNode is FilterAndOrNode)
               ((FilterAndOrNode)m_ChildNode).Validate();
            else if (m_ChildNode != null)
               ((FilterCompareNode)m_ChildNode).Validate();
            return true;
         }
         catch (UserException)
         {
            return false;
         }
      }

      /// <summary>
      /// The expression as it is saved in a filter.
      /// </summary>
      public string GetScriptForSave()
      {
         return GetScript(ScriptKind.Save);
      }

      internal override string GetScript(ScriptKind kind)
      {
         return m_ChildNode == null ? string.Empty : m_ChildNode.GetScript(kind);
      }

      public override object Clone()
      {
         FilterRootNode copy = new FilterRootNode();
         copy.Name = Name;
         if (m_ChildNode != null)
            copy.ChildNode = (FilterNode)m_ChildNode.Clone();
         return copy;
      }
   }
}
