using System;
namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// UserException
   /// <para>
   /// User defined exception. if you want assign the user message, please call the constructor with message parameter.
   /// </para>
   /// <para>
   /// Please inherits the message and just return the expected message.
   /// </para>
   /// </summary>
   public class UserException : System.Exception
   {
      /// <summary>
      /// field m_msg
      /// </summary>
      private string m_msg;

      /// <summary>
      /// constructor UserException
      /// </summary>
      public UserException()
      {
      }

      /// <summary>
      /// constructor UserException
      /// </summary>
      /// <param name="msg">reason of the Exception</param>
      public UserException(string msg)
      {
         m_msg = msg;
      }

      /// <summary>
      /// override the Message.
      /// </summary>
      /// <returns>Exception message.</returns>
      public override string Message
      {
         get
         {
            // Returns only m_msg, never the base Exception text. After the parameterless
            // constructor it is null unless a subclass overrides Message, as the filter exceptions
            // do.
            return m_msg;
         }
      }
   }
}
