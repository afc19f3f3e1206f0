using System;
using System.Runtime.InteropServices;

namespace ElleLix.AlarmGrid.UI.Shared.Util
{
   /// <summary>
   /// The image list drag functions that draw a dragged tree node.
   /// </summary>
   public static class DragHelper
   {
      [DllImport("comctl32.dll")]
      public static extern bool ImageList_DragEnter(IntPtr hwndLock, int x, int y);

      [DllImport("comctl32.dll")]
      public static extern bool ImageList_DragLeave(IntPtr hwndLock);

      [DllImport("comctl32.dll")]
      public static extern bool ImageList_DragShowNolock(bool fShow);
   }
}
