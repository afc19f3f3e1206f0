/*
 * Value types for window geometry: a point, a rectangle kept as four edges with location and size
 * derived from them, and a window-position record whose text form names its flags.
 */
using System;
using System.Drawing;

namespace ElleLix.AlarmGrid.UI.CommonControl
{
   public struct POINT
   {
      public int x;
      public int y;

      public POINT( int x, int y )
      {
         this.x = x;
         this.y = y;
      }

      public POINT( Point point )
      {
         this.x = point.X;
         this.y = point.Y;
      }
   }

   public struct RECT
   {
      public uint left;
      public uint top;
      public uint right;
      public uint bottom;

      public POINT Location
      {
         get
         {
            return new POINT( (int)this.left, (int)this.top );
         }

         set
         {
            // Shifts the far edges by the same offset as left and top so the size is kept; e.g.
            // left 10, right 30, new x 4: right becomes 24, width stays 20.
            this.right -= this.left - (uint)value.x;
            this.bottom -= this.top - (uint)value.y;

            this.left = (uint)value.x;
            this.top = (uint)value.y;
         }
      }

      public uint Width
      {
         get
         {
            return this.right - this.left;
         }

         set
         {
            // Keeps the left edge fixed and moves only the right edge.
            this.right = this.left + value;
         }
      }

      public uint Height
      {
         get
         {
            return this.bottom - this.top;
         }

         set
         {
            this.bottom = this.top + value;
         }
      }

      public override string ToString()
      {
         return this.left + ":" + this.top + ":" + this.right + ":" + this.bottom;
      }
   }


   public struct WINDOWPOS
   {
      public IntPtr hwnd;
      public IntPtr hwndAfter;
      public int x;
      public int y;
      public int cx;
      public int cy;
      public uint flags;

      public override string ToString()
      {
         // The flags print as SWP_Flags names rather than a raw number.
         return this.x + ":" + this.y + ":" + this.cx + ":" + this.cy + ":" + ((SWP_Flags)this.flags).ToString();
      }
   }
}
