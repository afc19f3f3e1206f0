namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// ContextMenuException: user error raised by the configuration pages and the filter parser.
   /// </summary>
   public class ContextMenuException : UserException
   {
      public ContextMenuException(string msg)
         : base(msg)
      {
      }
   }
}
