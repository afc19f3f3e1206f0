/*
 * Declares three user32 calls. SendMessage waits for the target window to handle the message,
 * while PostMessage queues it and returns.
 */
using System;
using System.Runtime.InteropServices;

namespace ElleLix.AlarmGrid.UI.CommonControl
{
   /// <summary>
   /// Window messages exchanged with the viewer window.
   /// </summary>
   public static class Win32
   {
      /// <summary>
      /// CharSet.Unicode makes the call pass the string as UTF-16.
      /// </summary>
      [DllImport("user32.dll", CharSet = CharSet.Unicode)]
      public static extern uint RegisterWindowMessage(string lpString);

      [DllImport("user32.dll")]
      public static extern int SendMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

      [DllImport("user32.dll")]
      [return: MarshalAs(UnmanagedType.Bool)]
      public static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
   }
}
