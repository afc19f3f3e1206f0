using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Filter;

namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// MoveNodeToChildException
   /// </summary>
   public class MoveNodeToChildException : UserException
   {
      /// <summary>
      /// field m_movedNode
      /// </summary>
      private FilterNode m_movedNode;
      
      /// <summary>
      /// field m_toNode
      /// </summary>
      private FilterNode m_toNode;

      /// <summary>
      /// constructor MoveNodeToChildException
      /// </summary>
      /// <param name="movedNode">FilterNode</param>
      /// <param name="toNode">FilterNode</param>
      public MoveNodeToChildException(FilterNode movedNode, FilterNode toNode)
      {
         m_movedNode = movedNode;
         m_toNode = toNode;  
      }

      /// <summary>
      /// Return real message
      /// </summary>
      public override string Message
      {
         get
         {
            // Both node names are read each time Message is read, not at construction, so a
            // renamed node shows its current name. A null node throws here.
            return StringUtil.GetErrorMessage("Error_MoveNodeToChild", new object[] { m_movedNode.NodeName, m_toNode.NodeName });
         }
      }
   }
}
