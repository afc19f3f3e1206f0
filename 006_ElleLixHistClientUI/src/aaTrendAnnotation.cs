using System;
using System.Data;

using Dundas.Charting.WinControl;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
	/// <summary>
	/// An annotation on a trend
	/// </summary>
	internal class aaTrendAnnotation : DataPoint, IComparable
	{
		/// <summary>
		/// Creates a new annotations object
		/// </summary>
		/// <param name="server">The server the annotation is on</param>
		/// <param name="row">The row from the annotations table in the historian 
		/// representing this annotation</param>
        internal aaTrendAnnotation(aaChartControl trend, aaTrendItem trendItem, IServerBase server, DataRowView row)
		{
			m_trend = trend;
			m_trendItem = trendItem;
			// The direct casts throw InvalidCastException if a column holds DBNull. The row must
			// supply every column read here.
			m_key = (int) row["AnnotationKey"];
			m_tag = new aaTag((string) row["TagName"], server);
			// FillIn runs once for every annotation built.
			m_tag.FillIn();
			m_when = (DateTime) row["DateTime"];
			m_dateTimeCreated = (DateTime) row["DateCreated"];
			m_text = (string) row["Content"];
			// Any nonzero UserKey marks the annotation as private.
			m_bPrivate = ((int) row["UserKey"]) != 0;
			m_user = (string) row["UserName"];
		}

		/// <summary>
		/// Implements IComparable.CompareTo.  Only compares to another aaTrendAnnotation.
		/// </summary>
		/// <param name="obj">The object to compare this to</param>
		/// <returns>The result</returns>
		public int CompareTo( object obj )
		{
			// Ordering uses the tag only, so annotations on one tag are not ordered by time. Null
			// and any other type throw ArgumentException.
			if( obj is aaTrendAnnotation )
			{
				aaTrendAnnotation tc = (aaTrendAnnotation) obj;
				return this.Tag.CompareTo(tc.Tag);
			}
			else
			{
				throw new ArgumentException( s_localizer.GetString(
					"aaTrendAnnotation_CompareTo" ));
			}
		}

        /// <summary>
        /// The trend this annotation belongs to
        /// </summary>
        protected aaChartControl Trend 
        {
            get { return m_trend; }
        }

		/// <summary>
        /// The Windows user associated with this annotation
		/// </summary>
		public string User 
		{ 
			get
			{ 
				return m_user; 
			}
		}
        /// <summary>
        /// The time the annotation was created
        /// </summary>
        public DateTime WhenCreated
        {
            get { return m_dateTimeCreated; }
        }

		/// <summary>
		/// Get/set the contents of the annotation
		/// </summary>
		public string Text
		{
			get { return m_text; }
			set 
			{ 
				m_text = value;
			}
		}

		/// <summary>
		/// Get/set the tag that the annotation is associated with
		/// </summary>
		public aaTag Tag
		{
			get { return m_tag; }
			set { m_tag = value; }
		}

  		/// <summary>
		/// Get/set the trend item that the annotation is associated with
		/// </summary>
		public aaTrendItem TrendItem
		{
			get { return m_trendItem; }
			set { m_trendItem = value; }
		}
                
		/// <summary>
		/// Get/set whether this annotation is private (user-specific) or not
		/// </summary>
		public bool IsPrivate 
		{ 
			get
			{ 
				return m_bPrivate; 
			}
			set
			{
				m_bPrivate = value;
			}
		}

		/// <summary>
		/// Get/set the time the annotation occurred at
		/// </summary>
		public DateTime When
		{
			get { return m_when; }
			set { m_when = value; }
		}


        /// <summary>Gets the simple name of the tag (as opposed to the fully qualified name)</summary>
        public string Name { get { return aaTrendItem.TagToIdentifier(Tag.Name, Tag.Server.Name); } }

        /// <summary>Gets the time-offset for the tag associated with this annotation</summary>
        internal TimeSpan TimeOffset
        {
            get
            {
                // The item's offset applies only while its series is enabled. Otherwise the
                // annotation is placed at its own time.
                if (m_trendItem != null && m_trendItem.Series.Enabled) 
                    return m_trendItem.TimeOffset;
                else
                    return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// Gets the unique key representing this annotation on this trend
        /// </summary>
        internal virtual string Key 
        {
            get 
            { 
                // Appending the item's UniqueID keeps one server annotation distinct on each trend
                // item that shows it.
                if (m_trendItem != null) 
                    return m_key.ToString() + m_trendItem.UniqueID;
                else
                    return m_key.ToString();
            }
        }


		/// <summary>
		/// Gets text representation of this annotation
		/// </summary>
		/// <returns>The text representation of this annotation</returns>
		public override string ToString()
		{
			return this.Tag.Name;
		}

		public string GetToolTip(aaTimeZone timeZone)
		{
            // The hierarchical name is used only when the trend selects it and the tag has one,
            // otherwise the plain tag name is used. When is held in UTC and shown in the given
            // zone.
            if (m_trend.HierarchicalNameSelected)
            {
                if (String.IsNullOrEmpty(m_tag.HierarchicalName))
                    return s_localizer.Format("aaTrendAnnotation_ToolTip", 
                                              aaTrendItem.TagToIdentifier(m_tag.Name, m_tag.Server.Name),
						                      Text,
						                      timeZone.FromUtc(When).ToString(aaFormatUtilities.NominalDateTimeFormatMillisecondPrecision),
						                      User); 
                else
                    return s_localizer.Format("aaTrendAnnotation_ToolTip", 
                                              aaTrendItem.TagToIdentifier(m_tag.HierarchicalName, m_tag.Server.Name),
						                      Text,
						                      timeZone.FromUtc(When).ToString(aaFormatUtilities.NominalDateTimeFormatMillisecondPrecision),
						                      User); 
            }
            else
    			return s_localizer.Format("aaTrendAnnotation_ToolTip", 
                                          aaTrendItem.TagToIdentifier(m_tag.Name, m_tag.Server.Name),
						                  Text,
						                  timeZone.FromUtc(When).ToString(aaFormatUtilities.NominalDateTimeFormatMillisecondPrecision),
						                  User); 
		}
				
		/// <summary>
		/// Places this on the chart, if it is to be displayed
		/// </summary>
		internal virtual void Rescale()
		{
            // These are placeholder heights for annotations not tied to an enabled series. The
            // value is 2000 when only tags on the trend show annotations, and 1000 otherwise.
            if (Trend.ShowAnnotationsForTagsOnTrendOnly)
                YValues[0] = 2000;
            else
                YValues[0] = 1000;

            // With an enabled series the marker sits on the curve at that time, on the item's time
            // base. Otherwise it uses the trend's time base.
            if (TrendItem != null && TrendItem.Series.Enabled)
            {
                this.YValues[0] = TrendItem.NormalizedValueAtTime(this.When);
                this.XValue = TrendItem.ToNormalizedTime(this.When);
            }
            else
            {
                this.XValue = Trend.ToNormalizedTime(this.When);
            }
		}

		/// <summary>
		/// Updates the annotation with which it is associated with
		/// </summary>
		/// <param name="errorMessage">If an exception occurs, this will contain the error message 
		/// text</param>
		/// <returns>true if the update succeeded</returns>
		internal bool UpdateOnServer(ref string errorMessage)
		{
			// The server call takes a public flag, which is the inverse of IsPrivate.
			try
			{
				// You can't drag and drop an annotation site to another server, so the tag should always
				// be on the right server.
                Tag.Server.UpdateAnnotation(m_key, Tag, When, !IsPrivate, Text);
				return true;
			}
			catch(Exception ex)
			{
				// errorMessage is written only on failure. On success it keeps the caller's value.
				errorMessage = ex.Message;
			}
			return false;
		}

		/// <summary>
		/// Removes the annotation from its server
		/// </summary>
		/// <param name="errorMessage">If an exception occurs, this will contain the error message 
		/// text</param>
		/// <returns>true if the removal succeeded</returns>
		internal bool RemoveFromServer(ref string errorMessage)
		{
			try
			{
                // Removal uses the annotation key alone.
                Tag.Server.RemoveAnnotation(m_key);
				return true;
			}
			catch(Exception ex)
			{
				errorMessage = ex.Message;
			}
			return false;

		}

		/// <summary>
		/// Adds an annotation to a server
		/// </summary>
		/// <param name="tag">The tag to add the annotation to</param>
		/// <param name="when">The time to add the tag at</param>
		/// <param name="bPrivate">Whether the tag is private or not</param>
        /// <param name="text">The contents of the anntation</param>
        /// <param name="errorMessage">If an exception occurs, this will contain the error message 
		/// text</param>
		/// <returns>true if the annotation was added</returns>
        internal static bool AddToServer(aaTag tag, DateTime when, bool bPrivate, string text, ref string errorMessage)
		{
			try
			{
                // This is negated as in UpdateOnServer, because the call takes public rather than
                // private.
                tag.Server.AddAnnotation(tag, when, !bPrivate, text);
				return true;
			}
			catch (Exception ex)
			{
				errorMessage = ex.Message;
			}
			return false;

		}

		private int m_key;
		private aaTag m_tag;		
		private aaTrendItem m_trendItem;
		private string m_text;
		private bool m_bPrivate;
		private string m_user;
		private DateTime m_dateTimeCreated;
		private DateTime m_when;
		private aaChartControl m_trend;          

        private static aaLocalizer s_localizer =
            aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");
	}
}
