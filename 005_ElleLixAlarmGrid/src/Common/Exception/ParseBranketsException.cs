using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// BracketNotMatchException
   /// </summary>
   public class BracketNotMatchException : UserException
   {
      /// <summary>
      /// Show error message
      /// </summary>
      public override string Message
      {
         get
         {
            // Classes in this file carry no state. Message only maps to a fixed resource key, and
            // the base is given no text, so this lookup is the only message. Keys are kept as
            // written, e.g. "Brankets" here for BracketNotMatchException.
            return StringUtil.GetErrorMessage("Error_BranketsNotMatch");
         }
      }
   }

   /// <summary>
   /// UnParsableFilterException
   /// </summary>
   public class UnParsableFilterException : UserException
   {
      /// <summary>
      /// Show error message
      /// </summary>
      public override string Message
      {
         get
         {
            return StringUtil.GetErrorMessage("Error_StringNotParsable");
         }
      }
   }

   /// <summary>
   /// AndOrNotMatchException
   /// </summary>
   public class AndOrNotMatchException : UserException
   {
      /// <summary>
      /// Show error message
      /// </summary>
      public override string Message
      {
         get
         {
            return StringUtil.GetErrorMessage("Error_AndOrNotMatch");
         }
      }
   }

   /// <summary>
   /// ParseNoOperColumnException
   /// </summary>
   public class ParseNoOperColumnException : UserException
   {
      /// <summary>
      /// Show error
      /// </summary>
      public override string Message
      {
         get
         {
            return StringUtil.GetErrorMessage("Error_ParseNoOperColumn");
         }
      }
   }

   /// <summary>
   /// ParseNoOperException
   /// </summary>
   public class ParseNoOperException : UserException
   {
      /// <summary>
      /// Show error message
      /// </summary>
      public override string Message
      {
         get
         {
            return StringUtil.GetErrorMessage("Error_ParseNoOper");
         }
      }
   }

   /// <summary>
   /// ParseNoColumnException
   /// </summary>
   public class ParseNoColumnException : UserException
   {
      /// <summary>
      /// Show error message
      /// </summary>
      public override string Message
      {
         get
         {
            return StringUtil.GetErrorMessage("Error_ParseNoColumn");
         }
      }
   }

   /// <summary>
   /// ParseInvalidAndOrNodeException
   /// </summary>
   public class ParseInvalidAndOrNodeException : UserException
   {
      /// <summary>
      /// Show error message
      /// </summary>
      public override string Message
      {
         get
         {
            // The key name differs from the class name. Search by the key, not the class, to find
            // the text.
            return StringUtil.GetErrorMessage("Error_ParseLessChildAndOrNode");
         }
      }
   }

   /// <summary>
   /// ParseShortLeafNodeException
   /// </summary>
   public class ParseShortLeafNodeException : UserException
   {
      /// <summary>
      /// Show error message
      /// </summary>
      public override string Message
      {
         get
         {
            // The key lacks the "Parse" prefix that the class name has.
            return StringUtil.GetErrorMessage("Error_ShortLeafNode");
         }
      }
   }

   /// <summary>
   /// ParseShortAndOrNodeException
   /// </summary>
   public class ParseShortAndOrNodeException : UserException
   {
      /// <summary>
      /// Show error message
      /// </summary>
      public override string Message
      {
         get
         {
            // The key again drops "Parse"; keep it matching the resource entry, not the class
            // name.
            return StringUtil.GetErrorMessage("Error_ShortAndOrNode");
         }
      }
   }
}
