using System;
using System.Diagnostics;
using System.IO;

namespace ElleLix.AlarmGrid.Common.Localization
{
   /// <summary>
   /// Where the viewer's application and its ini files are.
   /// </summary>
   public static class AlmCmtLocalization
   {
      private const string INTOUCH_INI = "InTouch.ini";
      private static string m_InTouchAppPath;

      /// <summary>
      /// Folder of the running application; found once from the viewer's folder when not set.
      /// </summary>
      public static string InTouchAppPath
      {
         get
         {
            if (m_InTouchAppPath == null)
               m_InTouchAppPath = GetIntouchPath();
            return m_InTouchAppPath;
         }
         set { m_InTouchAppPath = value; }
      }

      /// <summary>
      /// Folder of the running program when it holds the viewer's ini file; empty otherwise.
      /// </summary>
      public static string GetIntouchPath()
      {
         try
         {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            if (!string.IsNullOrEmpty(dir) && File.Exists(Path.Combine(dir, INTOUCH_INI)))
               return dir;
         }
         catch (IOException)
         {
         }
         return string.Empty;
      }
   }
}
