/*
 * Signals a filter node holding the wrong number of children. The constructor keeps only the
 * node's runtime type and the child count. The Message getter then picks one of three localized
 * error texts by node type and fills in the count.
 */
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Filter;

namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// InvalidFilterNodeChildCountException
   /// </summary>
   public class InvalidFilterNodeChildCountException : UserException
   {
      /// <summary>
      /// field m_NodeType
      /// </summary>
      private System.Type m_NodeType;

      /// <summary>
      /// field m_CurrentChildCount
      /// </summary>
      private int m_CurrentChildCount;

      /// <summary>
      /// constructor InvalidFilterNodeChildCountException
      /// </summary>
      /// <param name="invalidNode">FilterNode</param>
      /// <param name="childcount">int</param>
      public InvalidFilterNodeChildCountException(FilterNode invalidNode, int childcount)
      {
         // Only the runtime type is kept, so the message cannot depend on the node's later state.
         m_NodeType = invalidNode.GetType();
         m_CurrentChildCount = childcount;
      }

      /// <summary>
      /// Get detail error message
      /// </summary>
      public override string Message
      {
         get
         {
            // The match is on the exact type, so a subclass does not count as a root node here.
            if (m_NodeType == typeof(FilterRootNode))
            {
               return StringUtil.GetErrorMessage("Error_RootNodeChildCount", new object[] { m_CurrentChildCount.ToString() });
            }
            else
            {
               if (m_NodeType == typeof(FilterAndOrNode))
               {
                  return StringUtil.GetErrorMessage("Error_AndOrNodeChildCount", new object[] { m_CurrentChildCount.ToString() });
               }
               else
               {
                  // Every other type lands here, so a child count of 3 is passed in as "3".
                  return StringUtil.GetErrorMessage("Error_CompareNodeChildCount", new object[] { m_CurrentChildCount.ToString() }); 
               }
			}
			
      }
		}
   }
 }
