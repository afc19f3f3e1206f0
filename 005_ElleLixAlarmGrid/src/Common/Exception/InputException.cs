namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// Input Exception
   /// </summary>
   public class InputException : UserException
   {
      /// <summary>
      /// constructing
      /// </summary>
      /// <param name="message">error message</param>
      public InputException(string message)
         : base(message)
      {
      }
   }
}
