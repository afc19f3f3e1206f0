using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.Common.Exception
{ 
   /// <summary>
   /// LexicalWrongNumberExceptions
   /// </summary>
   public class LexicalWrongNumberExceptions : UserException
   {
      /// <summary>
      /// field m_invalidchar
      /// </summary>
      private string m_invalidchar;

      /// <summary>
      /// constructor LexicalWrongNumberExceptions
      /// </summary>
      /// <param name="invalidchar">string</param>
      public LexicalWrongNumberExceptions(string invalidchar)
      {
         m_invalidchar = invalidchar;
      }

      /// <summary>
      /// base message is not correct in Swedish language, since it will return
      /// correct message through assign message, so just override it.
      /// </summary>
      public override string Message
		{
			get
			{
				// The message text comes only from this key lookup. m_invalidchar is the sole
				// argument, and the inherited stored message is never set.
				return StringUtil.GetErrorMessage("Error_LexicalWrongNumber", new object[] { m_invalidchar});
			}
		}
   }
}
