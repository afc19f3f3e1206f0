using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// LexicalWrongStringExceptions
   /// </summary>
   public class LexicalWrongStringExceptions : UserException
   {
      /// <summary>
      /// field m_invalidchar
      /// </summary>
      private string m_invalidchar;

      /// <summary>
      /// constructor LexicalWrongStringExceptions
      /// </summary>
      /// <param name="invalidchar">string</param>
      public LexicalWrongStringExceptions(string invalidchar)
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
				// The key says "IncompleteString" while the class says "WrongString". Search by
				// this key, not by the class name, when changing the text.
				return StringUtil.GetErrorMessage("Error_LexicalIncompleteString", new object[] { m_invalidchar });
			}
		}
   }
}
