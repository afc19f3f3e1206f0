using System;
using System.Collections;
using System.Drawing;
using System.Net;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml;
using ElleLix.Common.Util;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using IServerInterface = ElleLix.HistClient.Database.IServerInterface;
using System.IO;
using SecureXmlDocument = ElleLix.HistClient.Util.SecureXmlDocument;
using Logger = ElleLix.Diagnostics.Logger;

namespace ElleLix.HistClient.UI
{
	/// <summary>
	/// Represents a chart which displays data gathered from the underlying
	/// database. There are many optional features and configurable settings.
	/// </summary>
	public partial class aaChartControl:
		  System.Windows.Forms.UserControl
		, ISupportsEdit
		, IUndoRedo
		, IChartControl, IWatermarkControl
	{   
	    #region Class Public Methods and Properties
		/// <summary>
		/// Returns the trend items as a hashtable indexed by the server names.
		/// </summary>
		/// <returns>Hashtable</returns>
		internal Hashtable ItemsByServer()
		{
			Hashtable results = new Hashtable();
			foreach (aaTrendItem item in Items)
			{
				// Items with no tag or no server are left out of the result.
				if (item.Tag != null && item.Tag.Server != null)
				{
					ArrayList items = (ArrayList)results[item.Tag.Server];
					if (items == null)
					{
						items = new ArrayList();
						results.Add(item.Tag.Server, items);
					}
					items.Add(item);
				}
			}
			return results;
		}
		/// <summary>
		/// Returns the index of the given trend item as seen by the items
		/// list control. The item is searched for in the independent item
		/// list, in other words, the list of items which is always in its
		/// unsorted order.
		/// </summary>
		/// <param name="item">trend item to look for</param>
		/// <returns>index of tag or -1 if not found</returns>
		public int GetSortIndependentIndex(ITrendItemImpl item)
		{
			if (item != null)
			{
				ITrendItemImpl[] items = SortIndependentItems;
				// Yes, we're scanning for the index by reference on purpose. Now
				// the problem is that if the same tag appears twice in the chart,
				// well we're hosed.
				for (int i=0; i < items.Length; i++)
					if (item == items[i])
						return i;
			}
			return -1;
		}

		/// <summary>
		/// Checks if the given style name is valid or not.
		/// </summary>
		/// <param name="styleName">Style name to check for validity.</param>
		/// <param name="newerServer">Indicates if the supplied style name is
		/// for a new server.</param>
		/// <param name="itemLevel">Indicates whether style is being checked
		/// from item level or global style context. Please note that itemLevel
		/// may not be compatible with newerServer. Do not use if there style is
		/// unsupported in a specific version.</param>
		/// <returns>true if valid, false otherwise.</returns>
		public bool IsValidStyleName(string styleName, bool newerServer, bool itemLevel)
		{
			if (styleName == null)
				return false;

			// actual string to pass to the Style class
			string languageCode = "";

			//check for the fallback language -
			if(aaRetrievalStyles.UsesFallbackLanguage)
			{
				languageCode = aaRetrievalStyles.FallbackLanguage;
			}
			else if(!aaRetrievalStyles.UsesNeutralStyleLanguage)
			{
				// There's no neutral language but there is a regional setting...
				languageCode = System.Globalization.CultureInfo.CurrentCulture.Name;
			}
			else
			{
				// Normal neutral language case - just get two char language code
				// out of the current UI culture...
				languageCode = System.Globalization.CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
			}

			// Version 8 of the style list is used for older servers and version 9 for newer ones.
			// For example, newerServer = true asks ServeStyleList for version 9.
			int methodVersion = 8;
			if (newerServer)
			{
				methodVersion = 9;
			}

			aaStringObjectPair[] pairs = aaRetrievalStyles.ServeStyleList
				(languageCode, methodVersion, itemLevel);

			int pairCount = pairs.Length;
			bool isValidStyle = false;
			for (int i=0; (i < pairCount) && (isValidStyle == false); i++)
			{
				aaStringObjectPair pair = pairs[i];
				// The comparison is ordinal-style and case-sensitive against the localized display
				// string, so a style saved under one UI language may not match under another.
				if ((pair != null) && (styleName.CompareTo(pair.DisplayString) == 0))
				{
					isValidStyle = true;
				}
			}
			return isValidStyle;
		}
		#endregion Class Public Methods and Properties

		#region iUpdateTagRequester Members

		internal void FireItemsChanged(aaTrendItem trendItem)
		{
			if (ItemPropertiesChanged != null)
				ItemPropertiesChanged(trendItem);
		}

		#endregion

		#region Class Private Methods

		public bool Save(string file, out string errorStatus)
		{
			try
			{
				// The returned document is kept as the last saved state. A failure leaves
				// m_lastSaved unchanged and reports only the exception message.
				m_lastSaved = WriteToFile(file);
				errorStatus = "";
				return true;
			}
			catch (Exception e)
			{
				errorStatus = e.Message;
			}
			return false;
		}
		
		[PermissionSetAttribute(SecurityAction.Demand, Name="Execution")]
		private XmlDocument WriteToFile(string file)
		{
			// The asserted permission is undone in the finally block, so it covers only this
			// method's file access. A null file name means no file access, so nothing is asserted.
			if (file != null) new FileIOPermission(FileIOPermissionAccess.AllAccess, file).Assert();
			SecureXmlDocument doc = new SecureXmlDocument();
			try
			{
				if ((file != null) && System.IO.File.Exists(file))
					doc.Load(file);
				else
					doc.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><root/>");

				// Create a tag list element or if it already exists, remove old
				// entries in favor of this new one. Note that we will put the tag
				// list element directly under the root. Later, when wrapped
				// properly, we will have <root><Ellelix><trend><tagList>
				// which will be understood by both old and new software. Also,
				// at the end, we will restore that wrapped root element to be the
				// new document element to be saved to disk.
				XmlElement tagListElement = (XmlElement)doc.DocumentElement.SelectSingleNode("tagList");
				if (tagListElement != null)
				{
					tagListElement.RemoveAll();
				}
				else
				{
					tagListElement = doc.CreateElement("tagList");
					doc.DocumentElement.AppendChild(tagListElement);
				}
				using (aaXmlTools tagList = new aaXmlTools(doc, tagListElement))
				{
					tagList.AddNewAttribute("VERSION", "2");
                    tagList.AddNewAttribute("GRIDCOLUMNSTATE_VERSION", s_columnStateVersion);
					tagList.AddNewAttribute("DISPLAY_SINGLE_TAG", SingleTagMode);
					tagList.AddNewAttribute("STACK_TRACES", StackTraces);
					tagList.AddNewAttribute("SHOW_TAG_LIST", ItemsListVisible);
					tagList.AddNewAttribute("LIVE_MODE_REFRESH_INTERVAL", LiveModeIntervalMS);
					tagList.AddNewAttribute("LIVE_MODE", LiveMode);
					tagList.AddNewAttribute("LIVE_MODE_REFRESH_ENTIRE_CHART_INTERVAL_COUNT", LiveModeRefreshEntireChartIntervalCount);
					tagList.AddNewAttribute("VALUE_AXIS_LABEL", ValueAxisLabel);
					tagList.AddNewAttribute("ALLOW_GRID_EDITING", AllowGridEditing);
					tagList.AddNewAttribute("DURATION", Duration);

					// Outside of live updating, the current end time and span are saved.
					if (UpdateToCurrentTimeButtonState != 1)
					{
						tagList.AddNewAttribute("END_TIME", EndTime.Ticks);
						tagList.AddNewAttribute("TIME_SPAN", TimeSpan);
					}
                    //TAR 481210 -also save if user has given specific duration for stream data.
                    else if (Duration == aaTimeRangeEnumeration.CUR_SPECIFIC)
                    {
                        tagList.AddNewAttribute("END_TIME", EndTime.Ticks);
                        tagList.AddNewAttribute("TIME_SPAN", TimeSpan);
                    }
					tagList.AddNewAttribute("DATE_MODE", DateMode);  
					// TAR 323108: Store the reference time if one is being used
					if (IsRelativeDateMode)
						tagList.AddNewAttribute(
							"RELATIVE_DATE_MODE_REFERENCE_TIME", 
							this.TimeRangePicker.ReferenceTimeUTC.Ticks);

					tagList.AddNewAttribute("CHART_TYPE", ChartType);
					tagList.AddNewAttribute("FORCE_FULL", AlwaysUseFullForXYScatterPlots);
					tagList.AddNewAttribute("UTCT_STATE", UpdateToCurrentTimeButtonState);

					aaXmlTools retrievalOptions = tagList.AddChildTool("retreivalOptions");
					OptionsInternal.WriteToXml(retrievalOptions);

					aaXmlTools hierarchicalNameDisplay = tagList.AddChildTool("HierarchicalNameDisplay");
					hierarchicalNameDisplay.AddNewAttribute("ENABLE", HierarchicalNameSelected);

					aaXmlTools threeD = tagList.AddChildTool("threeD");
					threeD.AddNewAttribute("ENABLE", Enable3D);
					threeD.AddNewAttribute("POINT_DEPTH", PointDepth3D);
					threeD.AddNewAttribute("POINT_GAP_DEPTH", PointGapDepth3D);
					threeD.AddNewAttribute("ROTATION", Rotation3D);
					threeD.AddNewAttribute("ELEVATION", Elevation3D);
					threeD.AddNewAttribute("RIGHT_ANGLE_AXES", RightAngledAxes3D);
					threeD.AddNewAttribute("PERSPECTIVE", Perspective3D);

					aaXmlTools timeAxis = tagList.AddChildTool("timeAxis");
					timeAxis.AddNewAttribute("VALUES", NumTimeAxisValues);
					timeAxis.AddNewAttribute("SHOW_GRID", GridVertical);
					timeAxis.AddNewAttribute("GRID_LINES", NumTimeAxisGridPerValue);
					timeAxis.AddNewAttribute("PAN", PanPercentage);
					timeAxis.AddNewAttribute("ZOOM", TimeAxisZoomOutPercentage);
					timeAxis.AddNewAttribute("SHOW_CURSOR", GetTimeAxisCursorsValue());
					timeAxis.AddColorAttribute("LABEL_COLOR", TimeAxisLabelColor);
					timeAxis.AddColorAttribute("DELTA_COLOR", DeltaCursorColor);
					TimeAxisCursor1Pen.CreateXml(doc, timeAxis.AddChild("cursorPen"));
					TimeAxisCursor2Pen.CreateXml(doc, timeAxis.AddChild("cursorPen2"));

					aaXmlTools valueAxis = tagList.AddChildTool("valueAxis");
					valueAxis.AddNewAttribute("VALUES", NumValueAxisValues);
					valueAxis.AddNewAttribute("SHOW_GRID", GridHorizontal);
					valueAxis.AddNewAttribute("GRID_LINES", NumValueAxisGridPerValue);
					valueAxis.AddNewAttribute("SHOW_CURSOR", ShowValueAxisCursors);
					ValueAxisCursor1Pen.CreateXml(doc, valueAxis.AddChild("cursorPen"));
					ValueAxisCursor2Pen.CreateXml(doc, valueAxis.AddChild("cursorPen2"));

					aaXmlTools alarmsAndEvents = tagList.AddChildTool("AlarmsAndEvents");
					alarmsAndEvents.AddNewAttribute("ENABLE", Options.AlarmsEventsEnabled);

					aaXmlTools liveAutoScale = tagList.AddChildTool("EnableAutoScaling");
					liveAutoScale.AddNewAttribute("ENABLE", Options.EnableAutoScaling);

					aaXmlTools xValueAxis = tagList.AddChildTool("xValueAxis");
					xValueAxis.AddNewAttribute("VALUES", NumXValueAxisLabels);
					xValueAxis.AddNewAttribute("GRID_LINES", NumXValueAxisGridLinesPerLabel);

					aaXmlTools dataPointLabels = tagList.AddChildTool("dataPointLabels");
					dataPointLabels.AddNewAttribute("TYPE", DataPointLabelType);
					dataPointLabels.AddNewAttribute("NUMBER", NumDataPointLabels);
					dataPointLabels.AddNewAttribute("MARKER_SIZES", NumMarkerSizes);

					aaXmlTools traceGradient = tagList.AddChildTool("traceGradient");
					traceGradient.AddNewAttribute("TYPE", TraceGradientType);
					traceGradient.AddNewAttribute("STARTING_PERCENTAGE",
						TraceGradientStartingPercentage);
					traceGradient.AddNewAttribute("ENDING_PERCENTAGE",
						TraceGradientEndingPercentage);

					aaXmlTools background = tagList.AddChildTool("background");
					background.AddColorAttribute("COLOR", BackgroundColor);
					background.AddColorAttribute("GRADIENT_END_COLOR", BackGradientEndColor);
					background.AddNewAttribute("IMAGE", BackImage);
					background.AddNewAttribute("GRADIENT", BackGradient);

					aaXmlTools plotArea = tagList.AddChildTool("plotArea");
					plotArea.AddColorAttribute("COLOR", PlotColor);
					plotArea.AddColorAttribute("GRADIENT_END_COLOR", PlotGradientEndColor);
					plotArea.AddNewAttribute("IMAGE", PlotImage);
					plotArea.AddNewAttribute("GRADIENT", PlotGradient);

					aaPenProperties.AddAttributes(tagList.AddChildTool("borderPen"),
						BorderColor, BorderWidth, BorderStyle);
					aaPenProperties.AddAttributes(tagList.AddChildTool("gridPen"),
						GridColor, GridWidth, GridStyle);

					aaXmlTools highlight = tagList.AddChildTool("highlight");
					highlight.AddNewAttribute("ENABLED", HighlightCurrentTag);
					highlight.AddColorAttribute("COLOR", HighlightColor);
					highlight.AddNewAttribute("OFFSET", HighlightPenWidth);

					aaXmlTools limits = tagList.AddChildTool("limits");
					limits.AddNewAttribute("VISIBLE", LimitsVisible);
					HiHiLimit.CreateXml(limits, "hihi");
					HiLimit.CreateXml(limits, "hi");
					LoLimit.CreateXml(limits, "lo");
					LoLoLimit.CreateXml(limits, "lolo");

					aaXmlTools annotations = tagList.AddChildTool("annotations");
					annotations.AddNewAttribute("RETRIEVE", RetrieveAnnotations);
					annotations.AddNewAttribute("SHOW_FOR_ALL_TAGS", ShowAnnotationsForAllTags);
					annotations.AddNewAttribute("PUBLIC_VISIBLE", PublicAnnotationsVisible);
					annotations.AddNewAttribute("SHOW_FOR_ALL_USERS", ShowAnnotationsForAllUsers);

					aaXmlTools printing = tagList.AddChildTool("printing");
					printing.AddNewAttribute("TITLE", m_printTitle);
					printing.AddNewAttribute("TITLE_VISIBLE", PrintTitleVisible);
					printing.AddNewAttribute("PRINT_TAGLIST", PrintTrendItemsList);
						
					aaXmlTools trendChartFont = tagList.AddChildTool("TrendChartFont");
					trendChartFont.AddNewAttribute("Name", TrendFont.Name);
					trendChartFont.AddDoubleAttribute("Size", TrendFont.Size);

					aaXmlTools targetRegionsTool = tagList.AddChildTool("targetRegions");
					targetRegionsTool.AddNewAttribute("OPACITY", TargetRegionOpacity);
					targetRegionsTool.AddNewAttribute("EXCURSION_TYPE", TargetRegionExcursionType);
					targetRegionsTool.AddColorAttribute("XY_EXCURSION_COLOR", TargetRegionExcursionColor);

					aaXmlTools trendItemsListBox = tagList.AddChildTool("tagListEditor");
					// The list height is saved so that the editor pane size is restored on load.
					trendItemsListBox.AddNewAttribute("Height", this.trendItemsList.Height);

					// Column state information and height information
					aaXmlTools trendItemsLists = tagList.AddChildTool("trendItems");
					trendItemsLists.AddNewAttribute("GRIDCOLUMNSSTATE2",
						this.trendItemsList.ColumnsState);

					// Begin write out of all current tag items
					foreach (aaTrendItem curItem in Items)
						curItem.CreateXml(doc, trendItemsLists.AddChild("trendItem"));

					// Save the document itself
					if (file != null)
						doc.Save(file);
				}
			}
			finally
			{
				// RevertAssert must run even when building or saving the document throws.
				// Otherwise the file permission assert would stay active on this stack frame.
				CodeAccessPermission.RevertAssert();
			}

			return doc;
		}

        private bool GetTimeAxisCursorsValue()
        {
            bool result = false;
            int numberOfItems = Items.Length;

            // With no items, the saved cursor flag is the inverse of ShowTimeAxisCursors. With
            // items present, the current value is saved as is.
            if (numberOfItems != 0)
            {
                //tag is present
                result = this.ShowTimeAxisCursors;
            }
            else
            {
                if (!this.ShowTimeAxisCursors)
                {
                    //No tag is present
                    result = true;
                }
            }

            return result;
        }

		private bool Restore(string file, out string errorStatus)
		{
            try
			{
				m_lastState = ReadFromFile(file);
				// In live mode these steps are skipped, because the live refresh started by
				// ReadFromXml resets the annotations anyway.
				if (!LiveMode) // if in live mode, the refresh will wind up resetting the annotations
				{
					UpdateTrendItems();
					RefreshAnnotations();
				}
				errorStatus = "";
				// Dirty is cleared only when the whole read succeeds.
				Dirty = false;
				return true;
			}
			catch(Exception e)
			{
				errorStatus = e.Message;
			}
			return false;
		}

		[PermissionSetAttribute(SecurityAction.Demand, Name="Execution")]
		private XmlDocument ReadFromFile(string file)
		{
			// This check fails before any I/O, because every server named in the file must be
			// added to m_servers.
			if (m_servers == null)
				throw new ApplicationException("Missing Servers property.");
           
			SecureXmlDocument doc = new SecureXmlDocument();
			try
			{
				//TAR 582503- This will try reading from file locally -  if it is an URL it 
				//will go to the catch block and try to read from URL instead. If the FileIOPermission is not given to
				//Chart Trend URL will not be read.
				new FileIOPermission(FileIOPermissionAccess.Read, file).Assert();
				try
				{
					doc.Load(file);
				}
				finally
				{
					CodeAccessPermission.RevertAssert();
				}
			}
			catch (Exception e)
			{
				string protocol = string.Empty;
				//read from URL
				if (findHttp(file, out protocol))
				{ doc = GetResponseXMLFromURL(file, protocol);   }
				else
				{
				throw e;  //error reading file
				}
			}

			// Turn off the ability to add new UndoCommands. We don't allow those
			// for this file read operation. We only want to allow new undo commands
			// when the user is interacting with this apporach via the user interface
			m_allowUndoAdditions = false;
			try { ReadFromXml(doc); }
			finally { m_allowUndoAdditions = true; }

			return doc;
		}

      /// <summary>
      /// Method to get the response xml from a URL.
      /// </summary>
      private SecureXmlDocument GetResponseXMLFromURL(string SourceURL,string ProtocolType)
      {
         // Using URI to get the URL of the Source File
         SecureXmlDocument doc = new SecureXmlDocument();
         Stream myStream;
         int retryCount;         
         HttpWebRequest myReq;
         CookieContainer cookie;
         HttpWebResponse httpResponse;
         HttpStatusCode httpStatusCode;
         try
         {
            if (ProtocolType == "http")
            {
          
               HttpWebRequest request = (HttpWebRequest)WebRequest.Create(SourceURL);
               request.Method = "GET";
               request.MaximumAutomaticRedirections = 4;
               request.MaximumResponseHeadersLength = 4;
               request.Credentials = System.Net.CredentialCache.DefaultCredentials;
               HttpWebResponse response = (HttpWebResponse)request.GetResponse();
               myStream = response.GetResponseStream();
               if (myStream != null)
               {
                  doc.Load(myStream);
               }
               response.Close();

            }
            else if (ProtocolType == "https")
            {
               retryCount = 0;
               myReq = (HttpWebRequest)WebRequest.Create(SourceURL);
               myReq.MaximumAutomaticRedirections = 4;
               myReq.MaximumResponseHeadersLength = 4;
               myReq.Credentials = System.Net.CredentialCache.DefaultCredentials;
               cookie = new CookieContainer();
               myReq.CookieContainer = cookie;
               myReq.Method = "GET";
               //TAR 549215 fix array bounds exception by setting default verification callback here
               ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(AcceptAllCertificatePolicy);
               // A response that is not OK is retried, but on the second failure the empty
               // document is returned. In practice there are at most two attempts, not three.
               while (retryCount < 3)
               {
                  httpResponse = (HttpWebResponse)myReq.GetResponse();
                  httpStatusCode = httpResponse.StatusCode;
                  if (httpStatusCode.ToString().Equals("OK"))
                  {
                     ElleLix.Diagnostics.Logger.LogInfo(String.Format("url: {0} Found", SourceURL));
                     myStream = httpResponse.GetResponseStream();
                     if (myStream != null)
                     {
                        doc.Load(myStream);
                     }
                     httpResponse.Close();
                     break;
                  }
                  else
                  {
                     retryCount++;
                     //return empty xml if file is not found
                     if (retryCount == 2)
                     {
                        ElleLix.Diagnostics.Logger.LogInfo(String.Format("url: {0} Not Found", SourceURL));
                        // This returns an empty document with no root element, so the
                        // DocumentElement lookup in ReadFromXml will fail on it.
                        return doc;
                     }
                     continue;
                  }
               }
            }
            else if (ProtocolType == "local")
            {

                //Provided the support for aaTrend URL with local file protocol for testing aaTrend
                //using files kept locally.
                SecureXmlDocument doceLocal = new SecureXmlDocument();
                doceLocal.Load(SourceURL);
                string urlXML = doceLocal.InnerXml;
            }

         }
         catch (Exception ex)
         {
            ElleLix.Diagnostics.Logger.LogWarning(ex.Message);
            // Any network or parse error is logged and swallowed here, and the caller receives an
            // empty document.
            return doc;
         }
         return doc;
      }

      public bool AcceptAllCertificatePolicy(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
      {
         // This returns true only when the certificate has no policy errors, so certificate
         // checking still applies despite the method's name.
         return sslPolicyErrors == SslPolicyErrors.None;
      }

      /// <summary>
      /// method to find out if the supplied trend url has http/https access.
      /// </summary>
      /// <param name="url"></param>
      /// <returns></returns>
      private bool findHttp(string url, out string ProtocolType)
      {
         bool flag = false;
         ProtocolType = string.Empty;
         try
         {

            // Only the text before the first colon is compared, ignoring case. A path with no
            // colon yields false with an empty protocol.
            int indexofColon = url.IndexOf(":");
            if (indexofColon != -1)
            {
               string SplittedString = url.Substring(0, indexofColon);
               if (String.Compare(SplittedString, "http", true) == 0)
               {
                  ProtocolType = "http";
                  flag = true;
               }
               else if (String.Compare(SplittedString, "https", true) == 0)
               {
                  ProtocolType = "https";
                  flag = true;
               }

            }

         }
         catch (Exception ex)
         {
            throw ex;
         }
         return flag;
      }


      /// <summary>
		/// This is not called when reading from the file but when reading
		/// the undo/redo state from the state object which is another xml
		/// string. In that case, it has the additional tag list wrapper tag
		/// in there.
		/// </summary>
		/// <param name="doc">containing this element</param>
		private void ReadFromXml(XmlDocument doc)
		{
			XmlElement tagListElement = null;
			try
			{
				chartImplementation.BeginInit();

				// If the doc passed in has a tag list element, we're dealing with a
				// whole new document struct where the tagList is nested under
				// <Ellelix><Trend>. If not, fall back to a reader which will
				// still handle the tag list element by itself for backwards
				// compatibility where the assumption is it's a direct subchild of
				// root.
				tagListElement = (XmlElement)doc.DocumentElement.SelectSingleNode("tagList");
				// A document without tagList directly under the root is rejected before Initialize
				// runs, so the current chart is left untouched.
				if (tagListElement == null)
					throw new ApplicationException("Missing 'tagList' element.");

				// The chart is cleared before applying the file, except for the default file,
				// whose settings are layered over the current state.
				if (!m_defaultFileMode)
					Initialize(); // clear out if this is not default.aaTrend

				tagListElement = aaXmlTools.UnwrapElement(doc, doc.DocumentElement, tagListElement);
				using (aaXmlTools tagList = new aaXmlTools(tagListElement))
				{
					// Check file version first
					string version = tagList.StringAttribute("VERSION");
					// A file with no VERSION attribute is accepted without a version check.
					if (version != null)
					{
						if (!IsSupportedVersion(version))
							throw new ApplicationException(
								s_localizer.GetString("aaTrend_UnsupportedTrendFileVersion"));
					}

					string type = tagList.StringAttribute("CHART_TYPE");
					if (type != null)
					{
						// An unknown chart type name is ignored and the current chart type is
						// kept.
						try { ChartType = (aaChartType)Enum.Parse(typeof(aaChartType), type); }
						catch (ArgumentException) {}
					}
					AlwaysUseFullForXYScatterPlots =
						tagList.BoolAttribute("FORCE_FULL", AlwaysUseFullForXYScatterPlots);

					bool singleTagMode = tagList.BoolAttribute("DISPLAY_SINGLE_TAG", SingleTagMode);
					StackTraces = tagList.BoolAttribute("STACK_TRACES", StackTraces);
					ItemsListVisible = tagList.BoolAttribute("SHOW_TAG_LIST", ItemsListVisible);
					LiveModeIntervalMS = tagList.IntAttribute("LIVE_MODE_REFRESH_INTERVAL", LiveModeIntervalMS);

					// If it was live at last save, we'll bring it back live
					bool reopenLive = tagList.BoolAttribute("LIVE_MODE", this.LiveMode);
					LiveModeRefreshEntireChartIntervalCount = tagList.IntAttribute("LIVE_MODE_REFRESH_ENTIRE_CHART_INTERVAL_COUNT", LiveModeRefreshEntireChartIntervalCount);												 
					// The state value 1 means live, and any other value means replay. The mode
					// change event is raised from the stored value before the items exist.
					UpdateToCurrentTimeButtonState = tagList.IntAttribute("UTCT_STATE", UpdateToCurrentTimeButtonState);

					if (UpdateToCurrentTimeButtonState == 1)
						FireTrendModeChanged(aaTrendModeEnumeration.Live);
					else
						FireTrendModeChanged(aaTrendModeEnumeration.Replay);

					SelectShowValuesOnCursor(tagList);
					AllowGridEditing = tagList.BoolAttribute("ALLOW_GRID_EDITING", AllowGridEditing);

					// The Retrieval Options we can get this way only happens when
					// a user chooses to "Open" a properties file from the options
					// section of the main chart toolbar button. That user
					// experience is buried and isn't available in the product
					// release anyway. Irregardless, we'll leave the code enabled
					// in the event it is ever hitched back up in the product
					if(!m_defaultFileMode)
						SelectRetrievalOptionsElement(tagList);
					SelectHierarchicalNameDisplayElement(tagList);
					SelectThreeDElement(tagList);
					SelectTimeAxisElement(tagList);
					SelectDataPointLabelsElement(tagList);
					SelectTraceGradientElement(tagList);
					SelectAlarmsAndEventsElement(tagList);
					SelectEnableLiveAutoScale(tagList);
					SelectBackgroundElement(tagList);
					SelectTagListEditorElement(tagList);
					SelectPlotAreaElement(tagList);

					aaPenProperties pen = new aaPenProperties(
						BorderColor, BorderWidth, BorderStyle);
					pen.SetFromXml(tagList.SelectChildTool("borderPen"));
					BorderColor = pen.Color;
					BorderWidth = pen.Width;
					BorderStyle = pen.DashStyle;

					pen = new aaPenProperties(GridColor, GridWidth, GridStyle);
					pen.SetFromXml(tagList.SelectChildTool("gridPen"));
					GridColor = pen.Color;
					GridWidth = pen.Width;
					GridStyle = pen.DashStyle;

					SelectHighlightElement(tagList);
					SelectLimitsElement(tagList);
					SelectAnnotationsElement(tagList);
					SelectPrintingElement(tagList);
					SelectTrendChartFontElement(tagList);
					ApplyFont(TrendFont); // This will let us re-apply the user preferred font after XML render.
					SelectTargetRegionsElement(tagList);

					// Ultimately, we want to work with a bunch of TrendItems.
					XmlElement tagListElt = (XmlElement)tagListElement.SelectSingleNode("trendItems");
					if (tagListElt == null)
						throw new ApplicationException("Missing 'trendItems' element.");
					XmlNodeList tagItemNodeList = tagListElt.SelectNodes("trendItem");
					aaTrendItem[] newItems = new aaTrendItem[tagItemNodeList.Count];

					// Since we'll create tag items in batches organized by server
					// name, we'll extract server names first. Also extract the
					// http qualifier since that's also per-server.
					// Unique server names go into the uniqueServers hash along
					// with their http state.
					Hashtable uniqueServers = new Hashtable();
					Hashtable uniqueServerNames = new Hashtable();
                    Hashtable serverUsesHttp = new Hashtable();
					foreach (XmlNode node in tagItemNodeList)
					{
						using (aaXmlTools itemTool = new aaXmlTools((XmlElement)node))
						{
							string serverName = itemTool.StringAttribute("SERVER_NAME");
							bool usesHttp = itemTool.BoolAttribute("USE_HTTP", false);
							uniqueServers[serverName] = serverName;
							uniqueServerNames[serverName] = serverName;
                            serverUsesHttp[serverName] = usesHttp;
						}
					}

					// Alright, now let's make sure we have a Server object for
					// each server name and then process its XML for that tag
					// batch.
					bool connectionErrorRaised = false;
					string failedConnServerName = string.Empty;
					foreach (string serverName in uniqueServers.Keys)
					{
						// Each server is connected synchronously before any items are created, so
						// the items can bind to connected servers.
						IServerInterface server = m_servers.Add(serverName, (bool)serverUsesHttp[serverName]);

						// Synchronously connect to this server...
						bool success = AsyncConnect(server, true);
						if (!success)
						{
							// Only bring up one message box (possibly user asks for new
							// server name to be used). We'll use the last
							// non-successful server name we connected to in this
							// context.
							if (!connectionErrorRaised)
							{
								connectionErrorRaised = true;
								failedConnServerName = server.ServerName;
							}
							// Other connection failure raiseErrors will be swallowed.
						}
						// Check to see if we need to abort ASAP based on user request...
						if (MustKill)
						{
							throw new ApplicationException(s_localizer.GetString("aaTrend_DocumentLoadAborted"));
						}
					}

					// Now we have a list of server names that failed to connect
					// out of all the items in the chart. We can then do a batch
					// remapping of old and referenced server names to new entries.
					// However, let's avoid having to do anything this time around
					// if there were no failures. We don't want an
					// already-satisfactory document to get "dirtied" and start
					// prompting the end-user later.
					if (uniqueServers.Count > 0)
					{
						if (connectionErrorRaised)
						{
							if (MessageBox.Show(s_localizer.GetString("aaTrend_ChangeServerName"),
								"Server connection error",
								MessageBoxButtons.YesNo,
								MessageBoxIcon.Warning) == DialogResult.Yes)
							{
								using (aaServersConfigurator configurator = new aaServersConfigurator(true))
								{
									configurator.Servers = m_servers;

									IServerInterface failedServerIntf = m_servers.GetServer(failedConnServerName);
									configurator.ServerListConfigurator.SelectedServer = failedServerIntf;
									// Hide the grpBoxLGH
									configurator.ServerListConfigurator.HideGroupBoxLGHServer();
									configurator.Height = configurator.ServerListConfigurator.Height;
									configurator.ShowDialog(this);
									// After the dialog, the original-to-new name map comes from
									// the configurator. If the user answers No, each name still
									// maps to itself.
									uniqueServerNames = configurator.ServerListConfigurator.ServerNamesChanged;
								}
							}
						}
					}

					// Now we need to fire up specialized ctors for trend items
					// given that we have our server names again. It's a bit
					// unwieldy to have to attach tag names in one list and TCI
					// client ids in another, but this seems to be the only way.
					int newItemsIndex = -1;
					foreach (XmlNode node in tagItemNodeList)
					{
						using (aaXmlTools itemTool = new aaXmlTools((XmlElement)node))
						{
							string serverName = itemTool.StringAttribute("SERVER_NAME");

							// We'll use the remapped one if it was in the hashtable.
							// Otherwise we'll use the current global servers that
							// the loading process has gone out of its way to connect
							// with in the first place...
							string newServerName = (string)uniqueServerNames[serverName];
							// The lookup yields null for any server name the configurator did not
							// return, and then ToLower throws. A dialog result that omits an
							// original name therefore aborts the whole load.
							if (newServerName.ToLower().CompareTo(serverName.ToLower()) == 0)
								newServerName = "";

							// newItemsIndex starts at -1 and is incremented before use. Item order
							// therefore follows the trendItem element order in the file.
							newItems[++newItemsIndex] = aaTrendItem.CreateFromXml(this, (XmlElement)node, m_servers, newServerName, version);
							
							// Add Item color to Used Dimension color list only if
							// item color dimming mode is active
							if(newItems[newItemsIndex].Tag.ApplyDimensionColor)
								AddDimensionColorToUsedColorList(newItems[newItemsIndex].PenColor);
						}
					}

					DateTime now = DateUtil.GetLocalCurrentTime();
					AddRange(newItems);

					// What items was selected? Note if we set SelectedItem to null
					// after having changed an actual selection, we'll trigger
					// internal messes that will the current event to throw away
					// allocated item "request ids" and start over (doable because
					// we're at zero items) - but it's unnecessary and perhaps
					// not 100% safe. somehow.
					int selectionsLength = newItems.Length;
					bool sawSelection = false;
					// Only the first item flagged as selected becomes the chart's selection, and
					// the rest are ignored. With no flagged item, SelectedItem is never set, which
					// avoids the reset described above.
					for (int i=0; (i < selectionsLength) && (sawSelection == false); i++)
					{
						aaTrendItem item = (aaTrendItem)newItems[i];
						if (item.IsSelected)
						{
							item.Trend.SelectedItem = item;
							sawSelection = true;
						}
					}

					// Now, let's initialize axis objects and regions before
					// issuing a RefreshData call which probably will draw stuff on 
					// the chart.
					ReadTimeRangePickerFromXml(tagList);
					SelectValueAxisElement(tagList);
					SelectxValueAxisElement(tagList);

					// Set up tag list grid after items are added!
					using (aaXmlTools itemsTool = new aaXmlTools(tagListElt))
					{
						string colState = itemsTool.StringAttribute("GRIDCOLUMNSSTATE2");
						// Files that lack GRIDCOLUMNSSTATE2 fall back to the older
						// GRIDCOLUMNSSTATE value.
						if (colState == null)  // use older and smaller set
							colState = itemsTool.StringAttribute("GRIDCOLUMNSSTATE");

						if (colState != null)
						{
							// Add a check here to make sure number if Columns saved in the .aaTrend file matches with the number of Columns present in the ListView
							string trendColumnsStateVersion = tagList.StringAttribute("GRIDCOLUMNSTATE_VERSION");
							// Column state is applied only when the saved GRIDCOLUMNSTATE_VERSION
							// equals the current version, because the column count may differ.
							// Otherwise the default widths remain.
							if (trendColumnsStateVersion != null && trendColumnsStateVersion.Equals(s_columnStateVersion))
							{
								// Restore the tag list state
								trendItemsList.ColumnsState = colState;
							}
							else
							{
								Logger.LogInfo("Number of columns in .aaTrend file dosen't match with number of columns in UI. Applying default column width.");
							}
							
						}
					}

					// SingleTagMode is applied only here because it depends on the items that
					// AddRange has just added.
					SingleTagMode = singleTagMode; // has to be now that the trendItems are here!
					// RefreshData is what starts live updating, so it runs only when the file was
					// live when it was saved.
					if(reopenLive)
						RefreshData(); // this is what starts up the live mode and displays the data
					// LiveMode is set after RefreshData so that the chart refresh methods do not
					// stop live updating on their own.
					LiveMode = reopenLive; // make certain that the ChartRefresh methods do not auto stop!
				}
			}
			catch(Exception e)
			{
				throw e;
			}
			finally
			{
				// This cleanup runs whether or not the load succeeds. EndInit balances the
				// BeginInit at the start, and the display is marked for repaint.
				SetConnecting = false;
				SetMouseCursorBackToNormal();
				chartImplementation.EndInit();
				InvalidateDisplay = true;
				SetTrendItemHighlights();
			}
		}

		private void SelectShowValuesOnCursor(aaXmlTools xml)
		{
			bool isPropSelected = true;
			// Show value axis label on value cursor
			string type = xml.StringAttribute("VALUE_AXIS_LABEL");
			// A valid VALUE_AXIS_LABEL takes precedence. The deprecated SHOW_VALUES_AT_CURSORS is
			// read only when the label is absent or unparseable.
			if (type != null)
			{
				try
				{
					ValueAxisLabel = (aaValueAxisLabelEnumeration)Enum.Parse(
						typeof(aaValueAxisLabelEnumeration), type);
					isPropSelected = false;
				}
				catch (ArgumentException)
				{
					Logger.LogTrace(string.Format("{0} element is not found", type));
				}
			}

			// Check for depricated show value
			if (isPropSelected)
				// deprecated, just flag it in the undocumented life of this setting
				ShowValuesAtCursors = xml.BoolAttribute("SHOW_VALUES_AT_CURSORS", ShowValuesAtCursors);
		}

		private void SelectRetrievalOptionsElement(aaXmlTools xml)
		{
			aaXmlTools retrievalOptions = xml.SelectChildTool("retreivalOptions");
			if (retrievalOptions != null)
			{
				OptionsInternal.ReadFromXml(retrievalOptions.Element, IsUndoOrRedoing);			
			}
		}
		private void SelectxValueAxisElement(aaXmlTools xml)
		{
			aaXmlTools valueAxis = xml.SelectChildTool("xValueAxis");
			if (valueAxis != null)
			{
				NumXValueAxisLabels = valueAxis.IntAttribute("VALUES", NumXValueAxisLabels);
				NumXValueAxisGridLinesPerLabel = valueAxis.IntAttribute(
					"GRID_LINES", NumXValueAxisGridLinesPerLabel);
			}
		}

		private void SelectValueAxisElement(aaXmlTools xml)
		{
			aaXmlTools valueAxis = xml.SelectChildTool("valueAxis");
			if (valueAxis != null)
			{
				NumValueAxisValues = valueAxis.IntAttribute("VALUES", NumValueAxisValues);
				GridHorizontal = valueAxis.BoolAttribute("SHOW_GRID", GridHorizontal);
				NumValueAxisGridPerValue = valueAxis.IntAttribute(
					"GRID_LINES", NumValueAxisGridPerValue);
				// Show or hide value axis cursor
				ShowValueAxisCursors = valueAxis.BoolAttribute("SHOW_CURSOR", ShowValueAxisCursors);
				ValueAxisCursor1Pen = aaPenProperties.CreateFromXml(
					valueAxis.SelectChildTool("cursorPen"), ValueAxisCursor1Pen);
				ValueAxisCursor2Pen = aaPenProperties.CreateFromXml(
					valueAxis.SelectChildTool("cursorPen2"), ValueAxisCursor2Pen);
			}
		}
		#endregion Class Private Methods
	}
}
