using System;
using System.Windows.Forms;
using System.Drawing;
using Dundas.Charting.WinControl;


// HistoricalData object namespaces
using ElleLix.HistClient.Database;

using System.Collections.Generic;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// aaRTTrendItem - Item is data representation of a tag on the chart
    /// </summary>
    public class aaRTTrendItem
    {
        /// <summary>
        /// The pen-data constructor leaves both names null until they are set through the
        /// properties.
        /// </summary>
        private string m_PenName;
        private string m_RunTimeTagName;

        internal aaTrendItem item;
        internal RTPenData m_penData;          //Pen associated data
        internal aaTag m_hTag;           // Historical tag database object
        internal aaChartControl m_trend;

        public aaChartControl Trend
        {
            get
            {
                return m_trend;
            }
        }
        /// <summary>
        /// Property to get and set historical pen related tag database object.
        /// </summary>
        public aaTag HTag
        {
            get
            {
                return m_hTag;
            }
            set
            {
                m_hTag = value;
            }
        }

        /// <summary>
        /// Property to get and set historical pen related tag data.
        /// </summary>
        public RTPenData PenData
        {
            get
            {
                return m_penData;
            }
            set
            {
                m_penData = value;
            }
        }

        /// <summary>
        /// The PenName.
        /// </summary>
        public string PenName
	    {
		    get { return m_PenName;}
		    set { m_PenName = value;}
	    }

                /// <summary>
        /// Get Trend Item
        /// </summary>
        internal aaTrendItem TrendItem
        {
            get
            {
                return item;
            }
        }


        /// <summary>
        /// The Run Time Tag Name.
        /// </summary>
        public string RTTagName
        {
            get { return m_RunTimeTagName; }
            set { m_RunTimeTagName = value; }
        }

        /// <summary>
        /// This is a public mutable list that starts empty and is shared by reference with anyone
        /// who reads it.
        /// </summary>
        public List<RTDataRow> m_RTLiveDataRowList = new List<RTDataRow>();

        /// <summary>
        /// Constructor
        /// </summary>
        public aaRTTrendItem(aaChartControl trend,
                             aaTag tag,
                             aaPenProperties p,
                             int decimalPlaces,
                             aaTrendValueFormat format,
                             string penname,
                             string rttagname,
                             bool   ShowPen)
        {
            //Populate the TrendItem with default values
            item = new aaTrendItem(trend, tag, p, decimalPlaces, format, false);
            // The trend item is created with its last flag false, and its visibility then comes
            // only from ShowPen.
            item.Visible = ShowPen;

            //Add PenName & Run Time Tag Name
            m_PenName = penname;
            m_RunTimeTagName = rttagname;
        }


        /// <summary>
        /// Construct new aaRTTrendItem
        /// </summary>
        /// <param name="trend">
        /// The trend control to which this new item will belong
        /// </param>
        /// <param name="pen">
        /// The associated pen data
        /// </param>
        /// <param name="tag">
        /// Historical tag database object
        /// </param>
        public aaRTTrendItem(aaChartControl trend, RTPenData pen, aaTag tag, double low, double high)
        {
            // Checked first because the pen's color, units and description are read further down,
            // so a null pen would fail partway through building the item.
            if (pen == null)
            {
                throw new ArgumentNullException("pen");
            }

            //Populate the TrendItem with default values
            item = new aaTrendItem(trend, pen, tag);

            // These are stored only by this constructor; the other constructor leaves Trend,
            // PenData and HTag unset.
            m_trend = trend;
            m_penData = pen;
            m_hTag = tag;

            //Pen Values
            item.BottomY = low;
            // The low and high values set the display range as given; this code does not check or
            // swap them.
            item.TopY = high;
            item.PenColor = pen.PenColor;
            item.PenUnits = pen.Units;
            item.PenDescription = pen.Description;
        }

        public void Clear()
        {
            // Names are reset to empty strings, not null, so callers can still read them after a
            // Clear.
            m_PenName = string.Empty;
            m_RunTimeTagName = string.Empty;
            // Both the plotted data of the trend item and the buffered live rows are dropped, so
            // the item can be refilled from nothing.
            item.ResetData();
            m_RTLiveDataRowList.Clear();
        }
    }

    public class RTDataRow
    {
        private DateTime m_time;
        private string m_rtTagname;
        private double m_dbValue;
        /// <summary>
        /// For string tags the text value is kept here, alongside the numeric value.
        /// </summary>
        private string m_strValue;
        private int m_quality;
        private int m_InSQLQuality;
        private int m_qualityDetail;
        private int m_source;
        /// <summary>
        /// Held as an int rather than a bool, so any nonzero value passed in is kept exactly as
        /// given.
        /// </summary>
        private int m_isFirstRecord;

        public RTDataRow()
        {
            // A default row is stamped with the current UTC time, and its strings are set to
            // empty, so it never holds null text.
            m_time = DateTime.UtcNow;
            m_rtTagname = string.Empty;
            m_dbValue = 0;
            m_InSQLQuality = 0;
            m_quality = 0;
            m_source = 0;
            m_isFirstRecord = 0;
            m_strValue = string.Empty;
            m_qualityDetail = 0;
        }

        /// <summary>
        /// Argument order is quality, then insqlQuality, then qDetail, then source, then
        /// isFirstrec; swapping the adjacent int arguments still compiles.
        /// </summary>
        public RTDataRow(DateTime when, string tagname, double dValue, string strValue, int quality, int insqlQuality, int qDetail, int source, int isFirstrec)
        {
            m_time = when;
            m_rtTagname = tagname;
            m_dbValue = dValue;
            m_InSQLQuality = insqlQuality;
            m_quality = quality;
            m_source = source;
            m_isFirstRecord = isFirstrec;
            m_strValue = strValue;
            m_qualityDetail = qDetail;
        }

        /// <summary>
        /// The Time.
        /// </summary>
        public DateTime Time
        {
          get { return m_time; }
          set { m_time = value;}
        }

        /// <summary>
        /// The Run Time Tagname.
        /// </summary>
        public string RtTagname
        {
          get { return m_rtTagname; }
          set { m_rtTagname = value;}
        }

        /// <summary>
        /// The Database Value.
        /// </summary>
        public double DbValue
        {
          get { return m_dbValue; }
          set { m_dbValue = value;}
        }

        /// <summary>
        /// The String in case of String tag.
        /// </summary>
        public string StrValue
        {
            get { return m_strValue; }
            set { m_strValue = value; }
        }
        /// <summary>
        /// Quality.
        /// </summary>
        public int Quality
        {
            get { return m_quality; }
            set { m_quality = value; }
        }
        
        /// <summary>
        /// InSQL Quality.
        /// </summary>
        public int InSQLQuality
        {
          get { return m_InSQLQuality; }
          set { m_InSQLQuality = value;}
        }

        /// <summary>
        /// Quality Detail.
        /// </summary>
        public int QualityDetail
        {
            get { return m_qualityDetail; }
            set { m_qualityDetail = value; }
        }
        /// <summary>
        /// Source.
        /// </summary>
        public int Source
        {
          get { return m_source; }
          set { m_source = value;}
        }

        /// <summary>
        /// Is First Record flag.
        /// </summary>
        public int IsFirstRecord
        {
          get { return m_isFirstRecord; }
           set { m_isFirstRecord = value;}
        }
    }
}
