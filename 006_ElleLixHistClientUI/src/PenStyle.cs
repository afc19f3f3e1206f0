using System;
using System.Drawing.Drawing2D;

using ElleLix.HistClient.Util;
using ElleLix.HistClient.Database;

namespace ElleLix.HistClient.UI
{
   #region struct PenStyle
   /// <summary>
   /// struct to hold the information about the pen style
   /// </summary>
   public struct PenStyle
   {
      private int m_width;
      private DashStyle m_style;
      private int m_decimal;
      private aaTrendValueFormat m_format;
      /// <summary>
      /// Type and retrieval mode are stored as plain ints and are passed through without range
      /// checks.
      /// </summary>
      private int m_type;
      private int m_retrievalMode;

      /// <summary>
      /// Gets the width of the pen
      /// </summary>
      public int Width
      {
         get
         {
            return m_width;
         }
      }

      /// <summary>
      /// Gets the dash style of the pen
      /// </summary>
      public DashStyle Style
      {
         get
         {
            return m_style;
         }
      }

      /// <summary>
      /// Gets the decimal
      /// </summary>
      public int Decimal
      {
         get
         {
            return m_decimal;
         }
      }

      /// <summary>
      /// Gets the format of the value
      /// </summary>
      public aaTrendValueFormat Format
      {
         get
         {
            return m_format;
         }
      }

      /// <summary>
      /// Gets the type of the pen
      /// </summary>
      public int Type
      {
         get
         {
            return m_type;
         }
      }

      public int RetrievalMode
      {
         get
         {
            return m_retrievalMode;
         }
      }

      /// <summary>
      /// No validation is done; width, decimals and type are kept as given, including zero or
      /// negative values.
      /// </summary>
      public PenStyle(int width, DashStyle style, int dec, aaTrendValueFormat format, int type, int retmode)
      {
         m_width = width;
         m_style = style;
         m_decimal = dec;
         m_format = format;
         m_type = type;
         m_retrievalMode = retmode;
      }
   };
   #endregion
}
