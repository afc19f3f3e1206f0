/*
 * Declares Unicode kernel32 imports that read integer and string keys from ini files by section,
 * key and file path.
 */
using System.Runtime.InteropServices;
using System.Text;

namespace ElleLix.AlarmGrid.UI.Grid
{
   /// <summary>
   /// Reads of the viewer's ini files.
   /// </summary>
   internal static class NativeMethods
   {
      [DllImport("kernel32", CharSet = CharSet.Unicode)]
      internal static extern uint GetPrivateProfileInt(string appName, string keyName, int defaultValue, string fileName);

      /// <summary>
      /// size must not exceed the StringBuilder's capacity in characters, and the return value
      /// counts the characters copied.
      /// </summary>
      [DllImport("kernel32", CharSet = CharSet.Unicode)]
      internal static extern uint GetPrivateProfileString(string appName, string keyName, string defaultValue, StringBuilder returnedString, int size, string fileName);
   }
}
