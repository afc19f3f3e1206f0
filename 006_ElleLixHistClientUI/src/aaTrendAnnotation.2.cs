/*
 * Wraps one annotation row from a historian as a chart DataPoint, holding its tag, time, text,
 * author and private flag. The constructor copies fields out of a DataRowView and resolves the tag
 * against the given server. Add, update and remove go through the tag's server and report failure
 * as a false return plus an error message rather than an exception. Rescale places the point on
 * the chart, following the owning trend item's curve when that item's series is enabled and
 * otherwise using the trend's own time scale.
 */
using System;
using System.Data;
using Dundas.Charting.WinControl;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
/// <summary>
	/// Summary description for aaTrendAnnotation.
	/// </summary>
	internal class aaTrendAnnotation: DataPoint, IComparable
	{
        #region Fields

        private bool m_bPrivate;
        private string m_text;
        private ElleLix.HistClient.Database.aaTag m_tag;
        private aaChartControl m_trend;
        private System.DateTime m_dateTimeCreated;
        private aaTrendItem m_trendItem;
        private int m_key;
        private System.DateTime m_when;
        private string m_user;

        #endregion Fields 

        #region Constructors

        /// <summary>
        /// Every named column must be present and hold the cast type; a DBNull or mismatched value
        /// throws here. The annotation counts as private when UserKey is nonzero, and the tag is
        /// filled in from the server immediately.
        /// </summary>
        internal aaTrendAnnotation (aaChartControl trend, aaTrendItem trendItem, ElleLix.HistClient.Database.IServerBase server, DataRowView row)
        {
            m_trend = trend;
            m_trendItem = trendItem;
            m_key = (int) row["AnnotationKey"];
            m_tag = new ElleLix.HistClient.Database.aaTag((string)row["TagName"], server);
            m_tag.FillIn();
            m_when = (System.DateTime) row["DateTime"];
            m_dateTimeCreated = (System.DateTime) row["DateCreated"];
            m_text = (string) row["Content"];
            m_bPrivate = (int) row["UserKey"] != 0;
            m_user = (string) row["UserName"];
        }

        #endregion Constructors 

        #region Methods

        /// <summary>
        /// Shared by all instances; supplies the tooltip format and the CompareTo error text.
        /// </summary>
        private static ElleLix.HistClient.Util.aaLocalizer s_localizer =
        ElleLix.HistClient.Util.aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");

        /// <summary>
        /// Static so an annotation can be created before an instance exists. The server receives
        /// the inverse of bPrivate. Any exception is caught, its message stored in errorMessage,
        /// and false returned.
        /// </summary>
        internal static bool AddToServer(ElleLix.HistClient.Database.aaTag tag, System.DateTime when, bool bPrivate, string text, ref string errorMessage)
        {
            try
            {
                tag.Server.AddAnnotation(tag, when, !bPrivate, text);
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return false;
        }

        public string GetToolTip (aaTimeZone timeZone)
        {
            System.String strToFormat;

    	    // Uses the hierarchical name only when the trend asks for it and the tag has a
    	    // non-empty one; every other case falls back to the plain tag name. When is passed
    	    // through FromUtc before formatting, so it is converted from UTC into the given zone.
    	    if (m_trend.HierarchicalNameSelected == true) // Hier
    	    {
	    	    if( m_tag.HierarchicalName == null || m_tag.HierarchicalName.Length == 0) // Hier
	    	    {
		            // There is no hier name for the tag so just display the tag name.
                    strToFormat = s_localizer.Format("aaTrendAnnotation_ToolTip"
                                                    ,aaTrendItem.TagToIdentifier (m_tag.Name, m_tag.Server.Name)
                                                    ,Text
                                                    ,timeZone.FromUtc (When).ToString(aaFormatUtilities.NominalDateTimeFormatMillisecondPrecision)
                                                    ,User
                                                    );
                }
	    	    else
	    	    {
		            // There is a hier name for the tag so display the hier name.
                    strToFormat = s_localizer.Format("aaTrendAnnotation_ToolTip"
                                                    ,aaTrendItem.TagToIdentifier (m_tag.HierarchicalName, m_tag.Server.Name)
                                                    ,Text
                                                    ,timeZone.FromUtc (When).ToString(aaFormatUtilities.NominalDateTimeFormatMillisecondPrecision)
                                                    ,User
                                                    );
                }

            }
            else
            {
                strToFormat = s_localizer.Format("aaTrendAnnotation_ToolTip"
	                                            ,aaTrendItem.TagToIdentifier (m_tag.Name, m_tag.Server.Name)
	                                            ,Text
	                                            ,timeZone.FromUtc (When).ToString(aaFormatUtilities.NominalDateTimeFormatMillisecondPrecision)
	                                            ,User
	                                            );
            }

            return strToFormat;
        }

        /// <summary>
        /// Removal is by the stored AnnotationKey alone. Errors follow the same pattern as
        /// AddToServer: message into errorMessage, result false.
        /// </summary>
        internal bool RemoveFromServer(ref string errorMessage)
        {
            try
            {
                Tag.Server.RemoveAnnotation(m_key);
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return false;
        }

        internal virtual void Rescale ()
        {
            // These fixed Y values apply only when there is no enabled trend item; otherwise they
            // are overwritten below.
            if (Trend.ShowAnnotationsForTagsOnTrendOnly)
            {
                YValues[0] = 2000;
            }
            else
            {
                YValues[0] = 1000;
            }

            // With an enabled series, both coordinates come from the item, so its own time scaling
            // applies; otherwise X comes from the trend and Y keeps the fixed value.
            if (TrendItem != null && TrendItem.Series.Enabled)
            {
                YValues[0] = TrendItem.NormalizedValueAtTime (When);
                XValue = TrendItem.ToNormalizedTime (When);
            }
            else
            {
                XValue = Trend.ToNormalizedTime (When);
            }

        }

      
        /// <summary>
        /// Sends the current Tag, When, Text and inverted IsPrivate under the existing key, so
        /// property edits reach the server only through this call.
        /// </summary>
        internal bool UpdateOnServer(ref string errorMessage)
        {
            try
            {
                Tag.Server.UpdateAnnotation(m_key, Tag, When, !IsPrivate, Text);
                return true;
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
            return false;
        }

        /// <summary>
        /// Orders by Tag only, so two annotations on the same tag compare as equal. Null or any
        /// other type throws ArgumentException.
        /// </summary>
        public int CompareTo (object obj)
        {
            if (obj is aaTrendAnnotation)
            {
                aaTrendAnnotation annotation = (aaTrendAnnotation) obj;
                return Tag.CompareTo (annotation.Tag);
            }

            throw new ArgumentException(s_localizer.GetString("aaTrendAnnotation_CompareTo"));
        }

        public override string ToString ()
        {
            return Tag.Name;
        }
        #endregion Methods 

        #region Properties

        protected aaChartControl Trend
        {
            get {return m_trend;}
        }

        public string User
        {
            get {return m_user;}
        }

        public DateTime WhenCreated
        {
            get {return m_dateTimeCreated;}
        }

        public string Text 
        {
            get {return m_text;}
            set {m_text = value;}
        }

        public ElleLix.HistClient.Database.aaTag Tag
        {
            get {return m_tag;}
            set {m_tag = value;}
        }

        public aaTrendItem TrendItem
        {
            get {return m_trendItem;}
            set {m_trendItem = value;}
        }

        public bool IsPrivate
        {
            get {return m_bPrivate;}
            set {m_bPrivate = value;}
        }

        public DateTime When
        {
            get {return m_when;}
            set {m_when = value;}
        }

        public string Name
        {
            get {return aaTrendItem.TagToIdentifier (Tag.Name, Tag.Server.Name);}
        }

        /// <summary>
        /// Zero unless a trend item is attached and its series is enabled, matching the condition
        /// Rescale uses.
        /// </summary>
        internal TimeSpan TimeOffset
        {
            get
            {
                if (m_trendItem != null && m_trendItem.Series.Enabled)
                {
                    return m_trendItem.TimeOffset;
                }
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Appends the trend item's UniqueID when one is attached, so the same server annotation
        /// can get distinct keys per trend item; with key 42 and no item the result is "42".
        /// </summary>
        internal virtual string Key
        {
            get
            {
                if (m_trendItem != null)
                {
                    return m_key.ToString() + m_trendItem.UniqueID;
                }
                return m_key.ToString();
            }
        }

        #endregion Properties 
    }
}
