/*
 * Holds the tag, display and style settings for one pen of a live trend. The main constructor
 * fills every field from its arguments plus fixed defaults, and most properties can then be read
 * or changed by callers. Server name, pen style, show flag, creation date and IO address have no
 * setters, so they can only come from that constructor. The parameterless constructor leaves every
 * field at its default: null strings, false flags, an empty Color and a zeroed PenStyle.
 */
using System.Drawing;

using ElleLix.HistClient.Util;
using ElleLix.HistClient.Database;

namespace ElleLix.HistClient.UI
{
   /// <summary>
   /// RTPenData
   /// </summary>
   public class RTPenData
   {
      #region Private Data Members

      private bool m_bShow;

      private string m_penName;

      private string m_rtTagName;
      private string m_tagDesc;
      private string m_histTag;
      private Color m_penColor;

      private string m_histSource;
      private string m_units;

      private PenStyle m_penStyle;

      private string m_servername;

      private string m_penID;
      /// <summary>
      /// Set to false by the main constructor; within this class it changes only through the
      /// IsDataUpdated setter.
      /// </summary>
      private bool m_isDataUpdated;

      private string m_datecreated;
      private string m_maxraw;
      private string m_minraw;
      private string m_IOAdd;
      #endregion

      #region Public Properties

      public string PenID
      {
         get
         {
            return m_penID;
         }
         set
         {
            m_penID = value;
         }
      }

      public bool IsDataUpdated
      {
         get
         {
            return m_isDataUpdated;
         }
         set
         {
            m_isDataUpdated = value;
         }
      }

      public string Servername
      {
         get
         {
            return m_servername;
         }
      }

      /// <summary>
      /// Returns History for every instance, whatever tag names are stored; no field affects it.
      /// </summary>
      public aaTagType TagType
      {
         get
         {
            return (aaTagType.History);
         }
      }

      /// <summary>
      /// Gets the value indicating showing the featuer.
      /// </summary>
      public bool Show
      {
         get
         {
            return m_bShow;
         }
      }

      public string PenName
      {
         get
         {
            return m_penName;
         }
         set
         {
            m_penName = value;
         }
      }

      public string Description
      {
         get
         {
            return (m_tagDesc);
         }
         set
         {
            m_tagDesc = value;
         }
      }

      public string RTTagName
      {
         get
         {
            return (m_rtTagName);
         }
         set
         {
            m_rtTagName = value;
         }
      }

      public string HistTag
      {
         get
         {
            return (m_histTag);
         }
         set
         {
            m_histTag = value;
         }
      }

      public string HistSource
      {
         get
         {
            return (m_histSource);
         }
         set
         {
            m_histSource = value;
         }
      }

      public Color PenColor
      {
         get
         {
            return (m_penColor);
         }
         set
         {
            m_penColor = value;
         }
      }

      public PenStyle PenStyle
      {
         get
         {
            return (m_penStyle);
         }
      }

      public string Units
      {
         get
         {
            return (m_units);
         }
         set
         {
            m_units = value;
         }
      }

      public string DateCreated
      {
         get
         {
            return m_datecreated;
         }
      }

      public string MaxRaw
      {
         get
         {
            return m_maxraw;
         }
         set
         {
            m_maxraw = value;
         }
      }

      public string MinRaw
      {
         get
         {
            return m_minraw;
         }
         set
         {
            m_minraw = value;
         }
      }

      public string IOAddress
      {
         get
         {
            return m_IOAdd;
         }
      }

      #endregion

      public RTPenData(bool bShow,
            string penname,
            string rtTagname,
            string tagdesc,
            string histtag,
            Color pencolor,
            string histsource,
            string units,
            PenStyle penstyle,
            string penID)
      {
         m_bShow = bShow;
         m_penName = penname;
         m_rtTagName = rtTagname;
         m_tagDesc = tagdesc;
         m_histTag = histtag;
         m_penColor = pencolor;
         m_histSource = histsource;
         m_units = units;
         m_penStyle = penstyle;
         // Every pen built here gets the server name "Live". Raw limits and IO address get empty
         // strings instead of null, and the creation date gets a single space rather than an empty
         // string, so an emptiness test on it fails.
         m_servername = "Live";
         m_minraw = "";
         m_maxraw = "";
         m_datecreated = " ";
         m_IOAdd = "";
         m_isDataUpdated = false;
         m_penID = penID;
      }

      /// <summary>
      /// Nothing is assigned here, so Servername, MinRaw, MaxRaw, DateCreated and IOAddress return
      /// null instead of the placeholder strings the other constructor sets.
      /// </summary>
      public RTPenData()
      {
      }
   }
}
