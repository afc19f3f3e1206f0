using System.Collections.Generic;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;

namespace ElleLix.AlarmGrid.Entity.Filter
{
   /// <summary>
   /// A node of a filter expression tree, shown as a tree node in the filter editor. The topmost
   /// node of an expression belongs to a FilterRootNode, which is not itself in the tree view.
   /// </summary>
   public class FilterNode : TreeNode
   {
      private Oper m_Oper;

      /// <summary>
      /// Root the node is the top expression of; null for every other node.
      /// </summary>
      internal FilterRootNode OwnerRoot { get; set; }

      public string NodeName
      {
         get { return Name; }
         set { Name = value; RefreshText(); }
      }

      /// <summary>
      /// Operator of the node; setting it (even to the same operator) refreshes the shown text.
      /// </summary>
      public Oper Oper
      {
         get { return m_Oper; }
         set { m_Oper = value; RefreshText(); }
      }

      /// <summary>
      /// The child expression nodes, in order.
      /// </summary>
      internal List<FilterNode> FilterChildren
      {
         get
         {
            List<FilterNode> list = new List<FilterNode>();
            foreach (TreeNode n in Nodes)
               list.Add((FilterNode)n);
            return list;
         }
      }

      protected virtual void RefreshText()
      {
         Text = NodeName;
      }

      /// <summary>
      /// True when node is below this node.
      /// </summary>
      public virtual bool ContainsNode(FilterNode node)
      {
         for (TreeNode n = node == null ? null : node.Parent; n != null; n = n.Parent)
         {
            if (n == this)
               return true;
         }
         return false;
      }

      /// <summary>
      /// Takes the node out of its expression. An And/Or node left with one child is replaced by that child.
      /// </summary>
      public void Delete()
      {
         FilterNode parent = Parent as FilterNode;
         if (parent == null)
         {
            if (OwnerRoot != null)
               OwnerRoot.ChildNode = null;
            OwnerRoot = null;
            Remove();
            return;
         }
         Remove();
         if (parent is FilterAndOrNode && parent.Nodes.Count == 1)
         {
            FilterNode last = (FilterNode)parent.Nodes[0];
            last.Remove();
            parent.ReplaceWith(last);
         }
      }

      /// <summary>
      /// Moves this node under target (see AddMergeChild) and gives the moved node.
      /// </summary>
      public FilterNode MoveTo(FilterNode target)
      {
         if (target == this || ContainsNode(target))
            throw new MoveNodeToChildException(this, target);
         Delete();
         return target.AddMergeChild(this);
      }

      /// <summary>
      /// Adds child below this node: an And/Or node takes it as one more operand; any other node is
      /// joined with it by a new And node in its place. Gives the added child.
      /// </summary>
      public virtual FilterNode AddMergeChild(FilterNode child)
      {
         FilterAndOrNode andNode = new FilterAndOrNode();
         andNode.Oper = new AndOrOper(FilterOperator.And);
         ReplaceWith(andNode);
         andNode.AddChild(this);
         andNode.AddChild(child);
         andNode.Expand();
         return child;
      }

      /// <summary>
      /// Puts other where this node is, in the tree and in the owning root.
      /// </summary>
      internal void ReplaceWith(FilterNode other)
      {
         TreeNode parent = Parent;
         if (parent != null)
         {
            int index = Index;
            Remove();
            parent.Nodes.Insert(index, other);
            return;
         }
         TreeView view = TreeView;
         FilterRootNode root = OwnerRoot;
         OwnerRoot = null;
         if (view != null)
         {
            int index = Index;
            Remove();
            view.Nodes.Insert(index, other);
         }
         if (root != null)
            root.ChildNode = other;
      }

      /// <summary>
      /// Copies the node and the nodes below it.
      /// </summary>
      public override object Clone()
      {
         FilterNode copy = CreateCopy();
         copy.Name = Name;
         copy.ImageIndex = ImageIndex;
         copy.SelectedImageIndex = SelectedImageIndex;
         copy.Oper = m_Oper == null ? null : (Oper)m_Oper.Clone();
         foreach (FilterNode child in FilterChildren)
            copy.Nodes.Add((FilterNode)child.Clone());
         return copy;
      }

      protected virtual FilterNode CreateCopy()
      {
         return new FilterNode();
      }

      /// <summary>
      /// Script of the node for a target: save, SQL, in-memory row filter, OData or display.
      /// </summary>
      internal virtual string GetScript(ScriptKind kind)
      {
         return string.Empty;
      }

      internal enum ScriptKind
      {
         Save,
         Sql,
         RowFilter,
         OData,
         Show
      }
   }
}
