/*
 * GetLog hands out a new AALogger on each call, and Logger itself cannot be instantiated.
 */
namespace ElleLix.AlarmGrid.Common.Log
{
    public class Logger
    {

        private Logger()
        {
        }
        public static ILog GetLog()
        {
            return new AALogger();
        }
    }
}
