namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Time Format Constants which maintain the different time format in .NET, Galleto and DialogGenerator.
   /// </summary>
   internal class TimeFormatConst
   {
      /// <summary>
      /// Initializes a new instance of the <see cref="TimeFormatConst"/> class.
      /// </summary>
      public TimeFormatConst()
      {
      }

      /// <summary>
      /// Date format that .net supported.
      /// </summary>
      public static readonly string[] NETDateFormat = {
                                         string.Empty,
                                         "dd MMM yyyy",
                                         "dd MMM yy",
                                         "dd MMM",
                                         "MMM dd yyyy",
                                         "MMM dd",
                                         "yyyy MMM dd",
                                         "yy MMM dd",
                                         "dd MMMM yyyy",
                                         "dd MMMM yy",
                                         "dd MMMM" ,
                                         "MMMM dd" ,
                                         "yy MMMM dd",
                                         "yyyy MMMM dd",
                                         "dd-MM-yyyy",
                                         "dd-MM-yy",
                                         "dd.MM.yyyy",
                                         "dd.MM.yy",
                                         "MM-dd-yyyy",
                                         "MM-dd-yy",
                                         "yyyy-MM-dd",
                                         "yy-MM-dd"
                                     };

      /// <summary>
      /// Time format that .net supported.
      /// </summary>
      public static readonly string[] NETTimeFormat = {
                                         string.Empty,
                                         "HH:mm",
                                         "hh:mm tt",
                                         "HH:mm:ss",
                                         "hh:mm:ss tt",
                                         "HH:mm:ss.fff",
                                         "hh:mm:ss.fff tt"
                                    };

      /// <summary>
      /// Galleto .NET date format, suppose dd-MM-yyyy
      /// </summary>
      public static readonly string[] GalletoDateFormat = {
                                         string.Empty,
                                         "%d %b %Y",
                                         "%d %b %y",
                                         "%d %b",
                                         "%b %d %Y",
                                         "%b %d",
                                         "%Y %b %d",
                                         "%y %b %d",
                                         "%d %B %Y",
                                         "%d %B %y",
                                         "%d %B" ,
                                         "%B %d" ,
                                         "%y %B %d",
                                         "%Y %B %d",
                                         "%d-%m-%Y",
                                         "%d-%m-%y",
                                         "%d.%m.%Y",
                                         "%d.%m.%y",
                                         "%m-%d-%Y",
                                         "%m-%d-%y",
                                         "%Y-%m-%d",
                                         "%y-%m-%d"
                                     };

      /// <summary>
      /// Galleto .NET time format, suppose HH:mm:ss
      /// </summary>
      public static readonly string[] GalletoTimeFormat = {
                                         string.Empty,
                                         "%H:%M",
                                         "%I:%M %p",
                                         "%H:%M:%S",
                                         "%I:%M:%S %p",
                                         "%H:%M:%S.%s",
                                         "%I:%M:%S.%s %p"
                                    };

      /// <summary>
      /// Galleto .NET time format tag, if display tag is equal to one of these tag,<br/>
      /// it will be implemented by Galleto .NET. Otherwise it should be repaced by actually value.<br/>
      /// Such as for EventTime is 25 MAR 2008 08:45:45.<br/>
      /// %d %B %y %H:%M:%S %p: 25 MARCH 08 08:45:45 AM<br/>
      /// the unsupported tag are Year in days(DDD), second part of a week(ww), Two-digit permanent calendar year(KK)<br/>
      /// Two-digit successive journal year(FF), Quarter(q), Primary hour in 12-hours clock(g), Leap year flag(L),<br/>
      /// </summary>
      public static readonly string[] NETTimeFormatTag = {
                                         "MMMM",
                                         "MMM",
                                         "MM",
                                         "dd",
                                         "yyyy",
                                         "yy",
                                         "HH",
                                         "hh",
                                         "mm",
                                         "ss",
                                         "fff",
                                         "tt"
                                     };
   }
}
