using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// LexicalInvalidCharExceptions
   /// </summary>
   public class LexicalInvalidCharExceptions : UserException
   {
      /// <summary>
      /// field m_invalidchar
      /// </summary>
      private string m_invalidchar;

      /// <summary>
      /// constructor LexicalInvalidCharExceptions
      /// </summary>
      /// <param name="invalidchar">string</param>
      public LexicalInvalidCharExceptions(string invalidchar)
      {
         m_invalidchar = invalidchar;
      }

      /// <summary>
      /// base message is not correct in Swedish language, since it will return
      /// right message through assign message, so just override it.
      /// </summary>
      public override string Message
      {
         get
         {
            // The text is fetched by resource key on each read. The parameterless base constructor
            // leaves the stored message null, so this override is the only source of text.
            return StringUtil.GetErrorMessage("Error_LexicalInvalidCharactor", new object[] { m_invalidchar });
         }
      }
   }
}
