using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// LexicalInvalidOperatorExceptions
   /// </summary>
   public class LexicalInvalidOperatorExceptions : UserException
   {
      /// <summary>
      /// field m_invalidchar
      /// </summary>
      private string m_invalidchar;

      /// <summary>
      /// constructor LexicalInvalidOperatorExceptions
      /// </summary>
      /// <param name="invalidchar">string</param>
      public LexicalInvalidOperatorExceptions(string invalidchar)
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
				 // Same pattern as the other lexical errors: the offending text is the only
				 // argument, and the base message stays null because nothing is passed to the base
				 // constructor.
				 return StringUtil.GetErrorMessage("Error_LexicalInvalidOperator", new object[] { m_invalidchar });
			 }
		 }
   }
}
