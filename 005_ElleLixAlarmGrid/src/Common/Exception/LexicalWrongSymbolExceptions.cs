using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// LexicalWrongSymbolExceptions
   /// </summary>
   public class LexicalWrongSymbolExceptions : UserException
   {
      /// <summary>
      /// field m_invalidchar
      /// </summary>
      private string m_invalidchar;

      /// <summary>
      /// constructor LexicalWrongSymbolExceptions
      /// </summary>
      /// <param name="invalidchar">string</param>
      public LexicalWrongSymbolExceptions(string invalidchar)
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
				 // Built on every read from the key and m_invalidchar. Nothing is passed to the
				 // base constructor, so the inherited stored message stays null.
				 return StringUtil.GetErrorMessage("Error_LexicalWrongSymbol", new object[] { m_invalidchar });
			}
		}
   }
}
