using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.Common.Exception
{
   /// <summary>
   /// Logic error exception
   /// </summary>
   public class LogicException : UserException
   {
   }
}
