/*
 * Holds application-wide trend preferences: retrieval settings, default pen colours, display
 * flags, a time zone and limits on delta retrieval. The constructor seeds every setting with a
 * default and then, outside RT trend control mode, overwrites them from an XML file under the
 * application data path. Restore reads that file through ReadFromFile and ReadStyleFromXML. If the
 * stored retrieval style has to be remapped to the current language, m_bOptionsChangedOnLoad is
 * set and Restore writes the file straight back. WriteToXml and ReadFromXml exchange only the
 * retrieval subset with a trend document, asking the user before an import that changes the style.
 */
using System;
using System.Xml;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using System.Security.Permissions;
using System.Collections;
using System.Text;
using System.Resources;
using System.Globalization;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using ElleLix.Diagnostics;

namespace ElleLix.HistClient.UI
{
	/// <summary>
	/// Persists the options/preferences attached to a trend form.
	/// </summary>
	public class aaTrendOptions : ITrendOptions
	{
        /// <summary>
        /// The constructor never assigns this field, so it stays 70 unless ReadFromFile,
        /// ReadFromXml or the PredictiveOpacity setter changes it.
        /// </summary>
        private int m_iPredictiveOpacity = 70;
        /// <summary>
        /// Besides the setter, this is filled only when a stored or imported style resolves to
        /// aaRetrievalStyle.UserDefined. In that case ReadStyleFromXML or ReadFromXml copies it
        /// from aaRetrievalStyles.UserDefinedQuery.
        /// </summary>
        private string m_UserDefinedQuery = string.Empty;
		/// <summary>
		/// Chains with rttMode false, so Restore runs and any persisted options replace the
		/// defaults.
		/// </summary>
		public aaTrendOptions(IServersInterface servers) : this(servers, false)
        {
        }


		/// <summary>
		/// When rttMode is true, the persisted file is never read and m_persistenceFileName stays
		/// null, which also makes Save do nothing for this instance. Every default is assigned
		/// before Restore, so any attribute missing from the file keeps the value set here.
		/// </summary>
		public aaTrendOptions(IServersInterface servers, bool rttMode)
		{
            // This must be stored before it is copied to aaRetrievalStyles below and before the
            // Restore check at the end reads it.
            m_RTTrendControlMode = rttMode;
			m_servers = servers;
			m_playbackSpeed = new aaPlaybackSpeed(1.0);
			m_historySource = aaRetrievalSource.ManualAnalogHistory;
			m_enableDeltaRetrieval = false;
			// These defaults go straight into the fields and bypass the clamping setters. They
			// still lie inside the setter ranges: 10000 is within 0..1000000, and 15 is within
			// 0..10000 and 0..250000.
			m_maxSamplesPerTag = 10000;
			m_maxMinutesForDeltaDiscrete = 15;
			m_maxMinutesForDeltaAnalog = 15;
			// A null zone makes the TimeZone getter fall back to the servers' local zone or the
			// machine zone.
			m_timeZone = null;

			// While this flag is true, GetDefaultPen computes colours on demand. The 256-entry
			// array is still built so that WriteToFile and DefaultPens have pens to work with.
			m_useStandardDefaultPens = true;
			ProduceDefaultPens();

			// Misc defaults
			DataBetweenCursors      = false;
			RubberBandScaling       = false;
			ApplyRubberBandToAllTags= true;
			// One dashed gray pen, 1.2 wide, is created per instance and handed out by
			// RubberBandScalingPen; nothing in this class disposes it.
			m_rubberBandScalingPen  = new Pen(Color.Gray);
			m_rubberBandScalingPen.DashStyle = DashStyle.Dash;
			m_rubberBandScalingPen.Width = 1.2f;

			// Application Settings
			AlwaysOnTop					= false;
			DisplayAllTagTimeStamps		= false;
			DiscreteLogDisplay			= aaDiscreteLogEnum.AssociatedMessages;
			TrendValueFormat			= aaTrendValueFormat.Decimal;
			DecimalPlaces				= 0;
			AutoPrecision				= true;
			// s and rs are passed by ref to GetStyle, which may replace both. They start as
			// "BestFit-5" and Custom. If s comes back empty, the localized custom-style label
			// becomes the selection instead.
			String s = "BestFit-5";
			aaRetrievalStyle rs = aaRetrievalStyle.Custom;

			// UsesFallbackLanguage, UsesNeutralStyleLanguage and FallbackLanguage all read the
			// static aaRetrievalStyles state. That state must get the mode and load its language
			// flags before those properties are tested below.
			aaRetrievalStyles.RTTrendControlMode = m_RTTrendControlMode;
			aaRetrievalStyles.LoadValidateAndSetLanguageFlags();
			// The style language is chosen in order of priority. The fallback language is used
			// first if the catalogue asks for it. Otherwise the full culture name (for example
			// "fr-FR") is used when neutral languages are off, and the two-letter code ("fr") when
			// they are on.
			if (this.UsesFallbackLanguage)
			{
				this.StyleLanguage = this.FallbackLanguage;
				aaRetrievalStyles.GetStyle("en", this.StyleLanguage, ref s, ref rs);
				if(s.Length > 0)
					this.StyleSelection = s;
				else
					this.StyleSelection = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
			}
			else if (!this.UsesNeutralStyleLanguage)
			{
				this.StyleLanguage = CultureInfo.CurrentCulture.Name;
				aaRetrievalStyles.GetStyle("en", this.StyleLanguage, ref s, ref rs);
				if (s.Length > 0)
					this.StyleSelection = s;
				else
					this.StyleSelection = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
			}
			else
			{
				this.StyleLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
				aaRetrievalStyles.GetStyle("en", this.StyleLanguage, ref s, ref rs);
				if (s.Length > 0)
					this.StyleSelection = s;
				else
					this.StyleSelection = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
			}
			
			// These retrieval defaults apply until the file or a trend document supplies values:
			// auto cycles on with 100 cycles, resolution off, no row limit and no deadbands.
			this.RetrievalMode			= aaRetrievalMode.ManualAnalogRetrieval;
			this.RowLimit				= 0;
			this.UseAutoCycles			= true;
			this.UseResolution			= false;
			this.CycleCount				= 100;
			this.Resolution				= 1000;//1Second
			this.InterpolationType		= aaInterpolationType.QF_Current;
			this.TimeDeadband			= 0;
			this.ValueDeadband			= 0.0;//value deadband value
			this.HistoryVersion			= aaRetrievalVersion.Raw;//0=RAW
			this.TimeStampRule			= aaTimeStampRules.Local;//3=local
			this.QualityRule			= aaQualityRules.Extended;
			this.StateCalculation		= aaStateCalculation.Selected;
			this.State					= "";
			// The filter is kept as the enum member's name string, not the enum value.
			// ReadFromFile and ReadFromXml put the same string in place when ANALOG_FILTER is
			// absent.
			this.AnalogFilter			= aaFilterCalculation.NoFilter.ToString();
			this.OpenDocumentsOnStartup	= true;
			AlarmsEventsEnabled = true;
			// This is cleared before Restore so that only a change made while loading triggers the
			// immediate write-back.
			m_bOptionsChangedOnLoad = false;
			this.AskConfirmationToImportAppStyleInDoc = true;

            this.PhantomFilter			= true;

			// Any exception from Restore is swallowed. The object then keeps the defaults above,
			// except for fields ReadFromFile had already assigned before the failure, because that
			// method writes fields one attribute at a time.
			try
			{
				// Restore any data persisted from previously
                if (!m_RTTrendControlMode)
                {
                    Restore();
                }
			}
			catch
			{
				// Don't prevent the trend from being created in case of problems loading persisted data
			}
		}

		/// <summary>
		/// CopyTo writes into the existing 256-slot array starting at index 0. A collection with
		/// more than 256 items throws, and a shorter one leaves the remaining slots unchanged.
		/// m_useStandardDefaultPens is not touched, so GetDefaultPen uses the copied pens only
		/// while that flag is false.
		/// </summary>
		internal void SetDefaultPens(ICollection collection)
		{
			collection.CopyTo(m_defaultPens, 0);
		}


		/// <summary>
		/// With standard pens, the pen is computed from the index, so changes to m_defaultPens are
		/// ignored. Otherwise the index wraps over the array: for example, index 300 in a 256-entry
		/// array returns m_defaultPens[44]. The index must be non-negative, because C# % keeps the
		/// sign and a negative remainder indexes out of range.
		/// </summary>
		internal aaPenProperties GetDefaultPen(int index)
		{
			if (m_useStandardDefaultPens)
			{
				return ProduceDefaultPen(index);
			}

			// Wrap, using the defined default pens
			return m_defaultPens[index % m_defaultPens.Length];
		}

		/// <summary>
		/// Display the editing dialog allowing to update this trend options.
		/// </summary>
		/// <param name="owner">The parent windows.</param>
		public void Edit(IWin32Window owner)
		{
			// The dialog receives this instance and is disposed when it closes. OnOptionsEdited is
			// raised only when ShowDialog returns OK. This method itself does not call Save, so
			// persisting the edit is up to the event handlers or other callers.
			using (aaTrendOptionsForm dialog = new aaTrendOptionsForm(this))
			{
				if (DialogResult.OK == dialog.ShowDialog(owner))
				{
					if (OnOptionsEdited != null)
					{
						// Notify options changed
						OnOptionsEdited(this, new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// Indicate that the options where edited and confirmed by the user.
		/// </summary>
		public event EventHandler OnOptionsEdited;
		

		/// <summary>
		/// Assigning the file name here is what makes Save able to write later. An exception from
		/// ReadFromFile propagates to the constructor's catch, which skips the write-back. During
		/// this read, only ReadStyleFromXML sets m_bOptionsChangedOnLoad.
		/// </summary>
		private void Restore()
		{
            m_persistenceFileName = aaXmlTools.ApplicationDataPath("Trend", "trend.xml");
            m_bOptionsChangedOnLoad = false;
			ReadFromFile();
            if (m_bOptionsChangedOnLoad)
            {
                Save();
            }
		}
		/// <summary>
		/// Save does nothing until Restore has set the path, so instances in RT trend control mode
		/// never write. Any failure during the write is swallowed, so callers get no signal that
		/// nothing was saved.
		/// </summary>
		public void Save()
		{
            if (m_persistenceFileName != null)
            {
                try
                {
                    WriteToFile();
                }
                catch
                {
                    // Don't prevent Historian stuff to proceed if we're unable to persist data.
                }
            }
		}

        /// <summary>
        /// Read access is asserted for the persistence file only and reverted in the finally block,
        /// so the assert does not outlast this method.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        private void ReadFromFile()
        {
            FileIOPermission x = new FileIOPermission(FileIOPermissionAccess.Read, m_persistenceFileName);
            x.Assert();
            try
            {
                // A missing file or malformed XML makes Load throw before any field changes. The
                // file's root must hold a direct child named trendOptions; if it does not, nothing
                // is read and all defaults stay.
                SecureXmlDocument xmlDocument = new SecureXmlDocument();
                xmlDocument.Load(m_persistenceFileName);
                XmlElement element = (XmlElement)xmlDocument.DocumentElement.SelectSingleNode("trendOptions");

                if (element != null)
                {
                    // The element that is read is the one UnwrapElement returns. This matches the
                    // xml.Wrap() call WriteToFile makes just before saving.
                    element = ElleLix.HistClient.Util.aaXmlTools.UnwrapElement(xmlDocument, xmlDocument.DocumentElement, element);
                    aaXmlTools xml = new aaXmlTools(element);

                    // History source
                    string val = xml.StringAttribute("HISTORY_VERSION");
                    if (val != null)
                    {
                        try
                        {
                            m_HistoryVersion = (aaRetrievalVersion)Enum.Parse(typeof(aaRetrievalVersion), val);
                        }
                        catch (ArgumentException) { }
                    }

                    string dummy = xml.StringAttribute("HISTORY_SOURCE");
                    if (dummy != null)
                    {
                        try
                        {
                            m_historySource = (aaRetrievalSource)Enum.Parse(typeof(aaRetrievalSource), dummy);
                        }
                        catch (ArgumentException) { }
                    }

                    // These integers are written straight into the fields and bypass the
                    // MaxSamplesPerTag and MaxMinutes setters, so values from the file are not
                    // clamped to the setter ranges.
                    xml.BoolAttribute("ENABLE_DELTA_RETRIEVAL", ref m_enableDeltaRetrieval);
                    xml.IntAttribute("MAX_SAMPLES_PER_TAG", ref m_maxSamplesPerTag);
                    xml.IntAttribute("MAX_MINUTES_FOR_DELTA_DISCRETE", ref m_maxMinutesForDeltaDiscrete);
                    xml.IntAttribute("MAX_MINUTES_FOR_DELTA_ANALOG", ref m_maxMinutesForDeltaAnalog);

                    // Whatever GetTimeZoneByRegistryName returns replaces m_timeZone. If the
                    // servers interface given to the constructor is null, this line throws and no
                    // later attribute is read.
                    dummy = xml.StringAttribute("TIME_ZONE");
                    if (dummy != null)
                    {
                        m_timeZone = Servers.TimeZones.GetTimeZoneByRegistryName(dummy);
                    }

                    // Default pens
                    xml.BoolAttribute("USE_STANDARD_DEFAULT_PENS", ref m_useStandardDefaultPens);
                    XmlElement penElement = (XmlElement)element.SelectSingleNode("defaultPens");
                    // Pens are read from the defaultPens child into the existing m_defaultPens
                    // array. The array was already filled by ProduceDefaultPens, so entries the
                    // XML does not cover keep their computed colours.
                    aaPenProperties.PopulateFromXml((XmlElement)element.SelectSingleNode("defaultPens"), "defaultPen", m_defaultPens);

                    // Application settings
                    xml.BoolAttribute("ALWAYS_ON_TOP", ref m_bAlwaysOnTop);
                    xml.BoolAttribute("DISPLAY_ALL_TAG_TIME_STAMPS", ref m_bDisplayAllTagTimeStampsInAllDataLogs);
                    dummy = xml.StringAttribute("DISCRETE_LOG_DISPLAY");
                    if (dummy != null)
                    {
                        try
                        {
                            m_discreteLogDisplay = (aaDiscreteLogEnum)Enum.Parse(typeof(aaDiscreteLogEnum), dummy);
                        }
                        catch (ArgumentException) { }
                    }
                    // Decimal places and value format are independent attributes; either may be
                    // missing without affecting the other.
                    xml.IntAttribute("TREND_VALUE_DECIMAL_PLACES", ref m_decimalPlaces);
                    dummy = xml.StringAttribute("TREND_VALUE_FORMAT");
                    if (dummy != null)
                    {
                        try
                        {
                            m_trendValueFormat = (aaTrendValueFormat)Enum.Parse(typeof(aaTrendValueFormat), dummy);
                        }
                        catch (ArgumentException) { }
                    }

                    xml.BoolAttribute("DATA_FROM_BETWEEN_CURSORS", ref m_dataBetweenCursors);

                    {
                        // Last retrieval Style
                        ReadStyleFromXML(xml);

                        dummy = xml.StringAttribute("RETRIEVAL_MODE");

                        if (dummy != null)
                        {
                            try
                            {
                                m_RetrievalMode = (aaRetrievalMode)Enum.Parse(typeof(aaRetrievalMode), dummy);
                            }
                            catch (ArgumentException) { }
                        }

                        // Row limit, cycle count and resolution are taken as stored, with no range
                        // checks.
                        xml.IntAttribute("QUERY_ROW_LIMIT", ref m_iRowLimit);
                        xml.BoolAttribute("USE_AUTO_CYCLES", ref m_bUseAutoCycles);
                        xml.BoolAttribute("USE_RESOLUTION", ref m_bUseResolution);
                        xml.IntAttribute("CYCLE_COUNT", ref m_iCycleCount);
                        xml.IntAttribute("RESOLUTION", ref m_iResolution);
                        xml.IntAttribute("PREDICTIVE_OPACITY", ref m_iPredictiveOpacity);
                       
                        {
                            xml.BoolAttribute("OPTION_AUTO_PRECISION", ref m_bAutoPrecision);
                            dummy = xml.StringAttribute("INTERPOLATION_TYPE");

                            if (dummy != null)
                            {
                                try
                                {
                                    m_InterpolationType = (aaInterpolationType)Enum.Parse(typeof(aaInterpolationType), dummy);
                                }
                                catch (ArgumentException) { }
                            }

                            xml.IntAttribute("TIME_DEADBAND", ref m_iTimeDeadband);
                            xml.DoubleAttribute("VALUE_DEADBAND", ref m_dValueDeadband);
                            dummy = xml.StringAttribute("TIMESTAMP_RULE");

                            if (dummy != null)
                            {
                                try
                                {
                                    m_TimeStampRule = (aaTimeStampRules)Enum.Parse(typeof(aaTimeStampRules), dummy);
                                }
                                catch (ArgumentException) { }
                            }

                            dummy = xml.StringAttribute("QUALITY_RULE");

                            if (dummy != null)
                            {
                                try
                                {
                                    m_QualityRule = (aaQualityRules)Enum.Parse(typeof(aaQualityRules), dummy);
                                }
                                catch (ArgumentException) { }
                            }

                            dummy = xml.StringAttribute("STATE_CALCULATION");
                            if (dummy != null)
                            {
                                try
                                {
                                    m_StateCalculation = (aaStateCalculation)Enum.Parse(typeof(aaStateCalculation), dummy);
                                }
                                catch (ArgumentException) { }
                            }

                            // STATE and ANALOG_FILTER are plain strings. A missing attribute
                            // becomes an empty string or the NoFilter name, so later code never
                            // sees null in either field.
                            m_State = xml.StringAttribute("STATE");
                            if (m_State == null)
                            {
                                m_State = string.Empty;
                            }

                            m_AnalogFilter = xml.StringAttribute("ANALOG_FILTER");

                            if (m_AnalogFilter == null)
                            {
                                m_AnalogFilter = aaFilterCalculation.NoFilter.ToString(); // "NoFilter";
                            }
                            xml.BoolAttribute("PHANTOM_FILTER", ref m_PhantomFilter);

                            // Restore value for alarm and event 
                            xml.BoolAttribute("ALARM_AND_EVENTS_ENABLED", ref alarmEventsEnabled);
                            xml.BoolAttribute("ASK_CONFIRMATION_ON_STYLE_IMPORT", ref m_bAskConfirmationToImportStyle);
                            xml.BoolAttribute("LOAD_DOCS_ON_STARTUP", ref m_bOpenDocumentsOnStartup);
                        }
                    }
                }
            }
            finally
            {
                // RevertAssert runs even when Load or an attribute read throws, so the read
                // permission never stays asserted.
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Applies the stored style name first. If a stored language exists, the method then checks
        /// it against the language the current setup requires (fallback, two-letter code or full
        /// culture name). On a mismatch it translates the name through GetStyle, uses the localized
        /// custom label when translation returns empty, adopts the new language and flags the
        /// options for saving. For example, stored "de" when "fr" is required calls GetStyle("de",
        /// "fr", ...) and then sets StyleLanguage to "fr".
        /// </summary>
        private void ReadStyleFromXML(aaXmlTools xml)
        {
            // Last retrieval Style
            string val = xml.StringAttribute("RETRIEVAL_STYLE_OPTION");
             
            if (val != null)
            {
                this.StyleSelection = val;
            }

            // Without a stored language, only the style name above is applied; no translation,
            // user-defined query lookup or save flag happens.
            string lang = xml.StringAttribute("RETRIEVAL_STYLE_LANGUAGE");
            if (lang != null)
            {
                aaRetrievalStyle rs = aaRetrievalStyle.Custom;
                // The user-defined query is copied only when the catalogue reports that such a
                // style exists and the stored name resolves to UserDefined under its own language.
                if (aaRetrievalStyles.UserDefinedStyleExists)
                {
                    aaRetrievalStyles.GetStyle(lang, lang, ref val, ref rs);
                    if (rs == aaRetrievalStyle.UserDefined)
                    {
                        m_UserDefinedQuery = aaRetrievalStyles.UserDefinedQuery;
                    }
                }

                // The stored language is adopted first so that the comparisons below test the
                // file's language against the one now required.
                this.StyleLanguage = lang;
                // A copy of the name is passed by ref so that GetStyle can rewrite it.
                // StyleSelection changes only after the empty check decides between the translated
                // name and the custom label.
                string currentSelectedStyleInApplicationOption = this.StyleSelection;
                if (this.UsesFallbackLanguage) // en
                {
                    string ns = this.FallbackLanguage;
                    // The comparison is ordinal and ignores case, so "EN" and "en" count as the
                    // same language and trigger no rewrite or save.
                    if (string.Compare(lang, ns, StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        aaRetrievalStyles.GetStyle(lang, ns, ref currentSelectedStyleInApplicationOption, ref rs);

                        if (currentSelectedStyleInApplicationOption.Length == 0)
                        {
                            this.StyleSelection = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
                        }
                        else
                        {
                            this.StyleSelection = currentSelectedStyleInApplicationOption;
                        }
                        this.StyleLanguage = ns;

                        // The trend needs to be saved after loading
                        m_bOptionsChangedOnLoad = true;
                    }
                }
                else
                {
                    string ns = "";
                    if (this.UsesNeutralStyleLanguage)
                    {
                        ns = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

                        if (string.Compare(this.StyleLanguage, ns, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            aaRetrievalStyles.GetStyle(this.StyleLanguage, ns, ref currentSelectedStyleInApplicationOption, ref rs);

                            if (currentSelectedStyleInApplicationOption.Length == 0)
                            {
                                this.StyleSelection = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
                            }
                            else
                            {
                                this.StyleSelection= currentSelectedStyleInApplicationOption;
                            }
                            this.StyleLanguage = ns;

                            // The trend needs to be saved after loading
                            m_bOptionsChangedOnLoad = true;
                        }
                    }
                    else
                    {
                        ns = CultureInfo.CurrentCulture.Name;

                        if (string.Compare(this.StyleLanguage, ns, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            aaRetrievalStyles.GetStyle(this.StyleLanguage, ns, ref currentSelectedStyleInApplicationOption, ref rs);

                            if (currentSelectedStyleInApplicationOption.Length == 0)
                            {
                                this.StyleSelection = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
                            }
                            else
                            {
                                this.StyleSelection = currentSelectedStyleInApplicationOption;
                            }
                            this.StyleLanguage = ns;

                            // The trend needs to be saved after loading
                            m_bOptionsChangedOnLoad = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Full access is asserted because the file is read first and then overwritten. The assert
        /// is reverted in the finally block.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "Execution")]
        private void WriteToFile()
        {
            FileIOPermission x = new FileIOPermission(FileIOPermissionAccess.AllAccess, m_persistenceFileName);
            x.Assert();
            try
            {
                SecureXmlDocument xmlDocument = new SecureXmlDocument();
                // Loading the existing file keeps any other content under the root. If loading
                // fails for any reason, a fresh document with an empty root is used, and the prior
                // content is replaced when the file is saved.
                try
                {
                    xmlDocument.Load(m_persistenceFileName);
                }
                catch
                {
                    xmlDocument.LoadXml("<?xml version=\"1.0\" encoding=\"utf-8\"?><root/>");
                }

                XmlElement element = (XmlElement)xmlDocument.DocumentElement.SelectSingleNode("trendOptions");

                if (element == null)
                {
                    // first time we save the options
                    element = xmlDocument.CreateElement("trendOptions");
                    xmlDocument.DocumentElement.AppendChild(element);
                }
                else
                {
                    // RemoveAll clears both the attributes and the children of the existing
                    // element, so no stale attribute from an older run survives the rewrite.
                    element.RemoveAll();
                }

                aaXmlTools xml = new aaXmlTools(xmlDocument, element);

                xml.AddNewAttribute("HISTORY_VERSION", this.m_HistoryVersion);
                xml.AddNewAttribute("HISTORY_SOURCE", this.m_historySource);
                xml.AddNewAttribute("ENABLE_DELTA_RETRIEVAL", this.m_enableDeltaRetrieval);
                xml.AddNewAttribute("MAX_SAMPLES_PER_TAG", this.m_maxSamplesPerTag);
                xml.AddNewAttribute("MAX_MINUTES_FOR_DELTA_DISCRETE", this.m_maxMinutesForDeltaDiscrete);
                xml.AddNewAttribute("MAX_MINUTES_FOR_DELTA_ANALOG", this.m_maxMinutesForDeltaAnalog);
                // A null selected zone is stored as an empty attribute rather than left out.
                xml.AddNewAttribute("TIME_ZONE", m_timeZone != null ? m_timeZone.RegistryName : "");
                xml.AddNewAttribute("USE_STANDARD_DEFAULT_PENS", this.m_useStandardDefaultPens);

                // Save the default pens
                XmlElement penElement = (XmlElement)element.SelectSingleNode("defaultPens");
                if (penElement == null)
                {
                    // first time we save the default pens
                    penElement = xmlDocument.CreateElement("defaultPens");
                    element.AppendChild(penElement);
                }
                else
                {
                    penElement.RemoveAll();
                }
                // All entries of m_defaultPens are written as defaultPen children, whether or not
                // the standard pens are in use.
                aaPenProperties.CreateXml(xmlDocument, penElement, "defaultPen", this.m_defaultPens);

                // Save application settings - common for all documents
                xml.AddNewAttribute("ALWAYS_ON_TOP", this.m_bAlwaysOnTop);
                xml.AddNewAttribute("DISPLAY_ALL_TAG_TIME_STAMPS", this.m_bDisplayAllTagTimeStampsInAllDataLogs);
                xml.AddNewAttribute("DISCRETE_LOG_DISPLAY", this.m_discreteLogDisplay);
                xml.AddNewAttribute("TREND_VALUE_DECIMAL_PLACES", this.m_decimalPlaces);
                xml.AddNewAttribute("TREND_VALUE_FORMAT", this.m_trendValueFormat);

                xml.AddNewAttribute("DATA_FROM_BETWEEN_CURSORS", this.m_dataBetweenCursors);

                // Save application style selection - common for all documents
                {
                    // This block holds the same retrieval attributes WriteToXml emits, plus the
                    // alarm, style-import and startup flags. A new setting has to be added here,
                    // in WriteToXml, in ReadFromFile and in ReadFromXml to round-trip.
                    xml.AddNewAttribute("RETRIEVAL_STYLE_OPTION", this.m_StyleSelection);
                    xml.AddNewAttribute("RETRIEVAL_STYLE_LANGUAGE", this.m_LastStyleLanguage);
                    xml.AddNewAttribute("RETRIEVAL_MODE", this.m_RetrievalMode);
                    xml.AddNewAttribute("QUERY_ROW_LIMIT", this.m_iRowLimit);
                    xml.AddNewAttribute("USE_AUTO_CYCLES", this.m_bUseAutoCycles);
                    xml.AddNewAttribute("USE_RESOLUTION", this.m_bUseResolution);
                    xml.AddNewAttribute("CYCLE_COUNT", this.m_iCycleCount);
                    xml.AddNewAttribute("RESOLUTION", this.m_iResolution);
                    xml.AddNewAttribute("INTERPOLATION_TYPE", this.m_InterpolationType);
                    xml.AddNewAttribute("TIME_DEADBAND", this.m_iTimeDeadband);
                    xml.AddNewAttribute("VALUE_DEADBAND", this.m_dValueDeadband);
                    xml.AddNewAttribute("TIMESTAMP_RULE", this.m_TimeStampRule);
                    xml.AddNewAttribute("QUALITY_RULE", this.m_QualityRule);
                    xml.AddNewAttribute("STATE_CALCULATION", this.m_StateCalculation);
                    xml.AddNewAttribute("STATE", this.m_State);
                    xml.AddNewAttribute("ANALOG_FILTER", this.m_AnalogFilter);
                    xml.AddNewAttribute("PHANTOM_FILTER", this.m_PhantomFilter);
                    
                    xml.AddNewAttribute("ASK_CONFIRMATION_ON_STYLE_IMPORT", this.m_bAskConfirmationToImportStyle);
                    
                    xml.AddNewAttribute("ALARM_AND_EVENTS_ENABLED", this.alarmEventsEnabled);
                    xml.AddNewAttribute("LOAD_DOCS_ON_STARTUP", this.m_bOpenDocumentsOnStartup);

                    xml.AddNewAttribute("PREDICTIVE_OPACITY", this.m_iPredictiveOpacity);
                }
                

                // Save the application setting to the predefined section .

                xml.AddNewAttribute("OPTION_AUTO_PRECISION", this.m_bAutoPrecision);

                // Wrap runs after every attribute is added and before Save; ReadFromFile relies on
                // UnwrapElement to read the result back.
                xml.Wrap();
                xmlDocument.Save(m_persistenceFileName);
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        //Write the trend options to XML
        internal void WriteToXml(aaXmlTools xml)
        {
            try
            {
                // Only the retrieval subset is written into the caller's element. History source,
                // pens, time zone and the application flags stay in the per-user file. An
                // exception is logged rather than thrown, so the element may be left with only the
                // attributes written before the failure.
                xml.AddNewAttribute("RETRIEVAL_STYLE_OPTION", this.m_StyleSelection);
                xml.AddNewAttribute("RETRIEVAL_STYLE_LANGUAGE", this.m_LastStyleLanguage);
                xml.AddNewAttribute("RETRIEVAL_MODE", this.m_RetrievalMode);
                xml.AddNewAttribute("QUERY_ROW_LIMIT", this.m_iRowLimit);
                xml.AddNewAttribute("USE_AUTO_CYCLES", this.m_bUseAutoCycles);
                xml.AddNewAttribute("USE_RESOLUTION", this.m_bUseResolution);
                xml.AddNewAttribute("CYCLE_COUNT", this.m_iCycleCount);
                xml.AddNewAttribute("RESOLUTION", this.m_iResolution);
                xml.AddNewAttribute("INTERPOLATION_TYPE", this.m_InterpolationType);
                xml.AddNewAttribute("TIME_DEADBAND", this.m_iTimeDeadband);
                xml.AddNewAttribute("VALUE_DEADBAND", this.m_dValueDeadband);
                xml.AddNewAttribute("TIMESTAMP_RULE", this.m_TimeStampRule);
                xml.AddNewAttribute("QUALITY_RULE", this.m_QualityRule);
                xml.AddNewAttribute("STATE_CALCULATION", this.m_StateCalculation);
                xml.AddNewAttribute("STATE", this.m_State);
                xml.AddNewAttribute("ANALOG_FILTER", this.m_AnalogFilter);
                xml.AddNewAttribute("PHANTOM_FILTER", this.m_PhantomFilter);

                xml.AddNewAttribute("PREDICTIVE_OPACITY", this.m_iPredictiveOpacity);
                xml.AddNewAttribute("OPTION_AUTO_PRECISION", this.m_bAutoPrecision);
            }
            catch (Exception ex)
            {
                Logger.LogError("Error writing application setting in .aaTrend file. Error :-" + ex.ToString());
            }
        }

        /// <summary>
        /// this function restore the application setting from the xml element contained in .aaTrend file.
        /// If  the application settings in the file and in opened trend do not mactch , display a message box
        /// and ask the user for an input .
        /// </summary>
        /// <param name="element"></param>
        internal void ReadFromXml(XmlElement element,bool bSuppressAlert)
        {
            try
            {
                // A null element leaves every option unchanged.
                if (element != null)
                {
                    aaXmlTools xml = new aaXmlTools(element);
                    string RetrievalStyleFromFile = xml.StringAttribute("RETRIEVAL_STYLE_OPTION");
                    string LanguageFromFile = xml.StringAttribute("RETRIEVAL_STYLE_LANGUAGE");
                    aaRetrievalStyle retrievalStyleFile = aaRetrievalStyle.Custom;
                    // This flag is set when the user accepts a style change to a Custom style. It
                    // suppresses the second Custom-settings prompt further down, so the user is
                    // not asked twice.
                    bool bUserHasSelectedYesForStyleMismatch = false;

                    // Both the style name and the style language must be present in the document;
                    // otherwise the method logs and returns with the current options untouched.
                    if (LanguageFromFile != null & RetrievalStyleFromFile != null)
                    {
                        string nl = "";

                        // The document's language is checked against the one the current setup
                        // requires. On a mismatch, the style name is translated with GetStyle and
                        // StyleLanguage is switched. If the languages match, the name is used as
                        // is and retrievalStyleFile stays Custom.
                        if (this.UsesFallbackLanguage) // en
                        {
                            if (string.Compare(LanguageFromFile, this.FallbackLanguage, StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                nl = this.FallbackLanguage;
                                aaRetrievalStyles.GetStyle(LanguageFromFile, nl, ref RetrievalStyleFromFile, ref retrievalStyleFile);
                                this.StyleLanguage = this.FallbackLanguage;
                            }
                        }
                        else if (this.UsesNeutralStyleLanguage) //  2 Letter iSO Language name.
                        {
                            nl = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
                            if (string.Compare(LanguageFromFile, nl, StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                aaRetrievalStyles.GetStyle(LanguageFromFile, nl, ref RetrievalStyleFromFile, ref retrievalStyleFile);
                                this.StyleLanguage = nl;
                            }
                        }
                        else
                        {
                            nl = CultureInfo.CurrentCulture.Name;
                            if (string.Compare(LanguageFromFile,nl, StringComparison.OrdinalIgnoreCase) != 0)
                            {
                                aaRetrievalStyles.GetStyle(LanguageFromFile, nl, ref RetrievalStyleFromFile, ref retrievalStyleFile);
                                this.StyleLanguage = nl;
                            }
                        }

                        // An empty name after translation means no equivalent style was found. The
                        // user is told about it only when confirmation prompts are on and alerts
                        // are not suppressed, and the current options are kept in every case.
                        if (RetrievalStyleFromFile.Length == 0)//StyleNotFound)
                        {
                            string temp = s_localizer.Format("aaTrendFile_StyleNotFound", RetrievalStyleFromFile, this.StyleSelection);//AppName
                            if (this.AskConfirmationToImportAppStyleInDoc && !bSuppressAlert)
                                MessageBox.Show(temp, s_localizer.GetString("ControlAbout_lbl_programname"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;  //use the current setting
                        }
                        else if (string.Compare(this.StyleSelection, RetrievalStyleFromFile, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            string temp = s_localizer.Format("aaTrendFile_StyleMismatched", RetrievalStyleFromFile, this.StyleSelection);//AppName
                            if (this.AskConfirmationToImportAppStyleInDoc && !bSuppressAlert)
                            {
                                if (MessageBox.Show(temp, s_localizer.GetString("aaTrend_ConfirmationWarning"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                                    return; // use the current setting
                            }
                            this.StyleSelection = RetrievalStyleFromFile;
                            if (retrievalStyleFile.Equals(aaRetrievalStyle.Custom))
                            {
                                bUserHasSelectedYesForStyleMismatch = true;
                            }
                            // The trend needs to be saved after loading
                            m_bOptionsChangedOnLoad = true;
                        }
                        else
                        {
                            Logger.LogTrace("Application style in file and trend is same.");
                        }
                    }
                    else
                    {
                        Logger.LogTrace("either style language or style name element in the doc is not present. returning from function.");
                        return; // either language or style of the file is not present, so return from here.
                    }

                    // A second lookup resolves the kind of the now-selected style into
                    // retrievalStyleFile. That kind decides whether the document's detailed
                    // retrieval attributes are imported.
                    string AppStyleFromOptions = this.StyleSelection; // style name from application setting

                    // retrieve the user defined query, analog filter selection and phantom filter flags of the selected style.
                    aaRetrievalStyles.GetStyle(this.StyleLanguage, LanguageFromFile, ref AppStyleFromOptions, ref retrievalStyleFile);

                    // Only Custom and UserDefined styles go on to import the detailed attributes.
                    // For Custom, the user may still decline, in which case the options are
                    // flagged for saving and the method returns. UserDefined copies the
                    // catalogue's query and imports without a prompt; any other style returns and
                    // keeps its own settings.
                    if (retrievalStyleFile.Equals(aaRetrievalStyle.Custom))
                    {
                        Logger.LogTrace("Both Application setting and saved file has Custome style selected, so other options will be considered, and will be sets");
                        if (this.AskConfirmationToImportAppStyleInDoc && !bUserHasSelectedYesForStyleMismatch && !bSuppressAlert)
                        {
                            // style is Custom in the file and applciation setting.
                            if (MessageBox.Show(s_localizer.Format("aaTrendFile_CustomeStyleSettingsConfirmation", this.StyleSelection), s_localizer.GetString("aaTrend_ConfirmationWarning"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                // The trend needs to be saved after loading
                                m_bOptionsChangedOnLoad = true;

                                Logger.LogTrace("User has selected no to import settings. Other custome settings wont be imported.");
                                return;
                            }
                        }
                    }
                    else if (retrievalStyleFile.Equals(aaRetrievalStyle.UserDefined)) // user defined style.
                    {
                        m_UserDefinedQuery = aaRetrievalStyles.UserDefinedQuery;
                    }
                    else
                    {
                        Logger.LogTrace("Its not Custome style, so other options wont be considered. I am returning from here.");
                        return; // if Style not custome return from here.
                    }

                    // dummy is typed object, so every Enum.Parse call below casts it back to
                    // string.
                    object dummy;

                    dummy = xml.StringAttribute("RETRIEVAL_MODE");

                    if (dummy != null)
                    {
                        try
                        {
                            m_RetrievalMode = (aaRetrievalMode)Enum.Parse(typeof(aaRetrievalMode), (string)dummy);
                        }
                        catch (ArgumentException) { }

                    }
                    // The same field-by-field import as ReadFromFile follows. Integers go straight
                    // into the fields with no range checks, and a missing attribute keeps the
                    // current value.
                    xml.IntAttribute("QUERY_ROW_LIMIT", ref m_iRowLimit);
                    xml.BoolAttribute("USE_AUTO_CYCLES", ref m_bUseAutoCycles);
                    xml.BoolAttribute("USE_RESOLUTION", ref m_bUseResolution);
                    xml.IntAttribute("CYCLE_COUNT", ref m_iCycleCount);
                    xml.IntAttribute("RESOLUTION", ref m_iResolution);
                    xml.IntAttribute("PREDICTIVE_OPACITY", ref m_iPredictiveOpacity);

                    {
                        xml.BoolAttribute("OPTION_AUTO_PRECISION", ref m_bAutoPrecision);
                        dummy = xml.StringAttribute("INTERPOLATION_TYPE");

                        if (dummy != null)
                        {
                            try
                            {
                                m_InterpolationType = (aaInterpolationType)Enum.Parse(typeof(aaInterpolationType), (string)dummy);
                            }
                            catch (ArgumentException) { }
                        }

                        xml.IntAttribute("TIME_DEADBAND", ref m_iTimeDeadband);
                        xml.DoubleAttribute("VALUE_DEADBAND", ref m_dValueDeadband);

                        dummy = xml.StringAttribute("TIMESTAMP_RULE");

                        if (dummy != null)
                        {
                            try
                            {
                                m_TimeStampRule = (aaTimeStampRules)Enum.Parse(typeof(aaTimeStampRules), (string)dummy);
                            }
                            catch (ArgumentException) { }
                        }

                        dummy = xml.StringAttribute("QUALITY_RULE");

                        if (dummy != null)
                        {
                            try
                            {
                                m_QualityRule = (aaQualityRules)Enum.Parse(typeof(aaQualityRules), (string)dummy);
                            }
                            catch (ArgumentException) { }
                        }

                        dummy = xml.StringAttribute("STATE_CALCULATION");
                        if (dummy != null)
                        {
                            try
                            {
                                m_StateCalculation = (aaStateCalculation)Enum.Parse(typeof(aaStateCalculation), (string)dummy);
                            }
                            catch (ArgumentException) { }
                        }

                        // As in ReadFromFile, a missing STATE becomes an empty string and a
                        // missing ANALOG_FILTER becomes the NoFilter name.
                        m_State = xml.StringAttribute("STATE");
                        if (m_State == null)
                        {
                            m_State = string.Empty;
                        }

                        m_AnalogFilter = xml.StringAttribute("ANALOG_FILTER");

                        if (m_AnalogFilter == null)
                        {
                            m_AnalogFilter = aaFilterCalculation.NoFilter.ToString();
                        }
                        xml.BoolAttribute("PHANTOM_FILTER", ref m_PhantomFilter);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, not rethrown. Fields assigned before the failure keep
                // their new values, so the options can end up partly imported.
                Logger.LogError("Error while trying to restore application setting from .aaTrend file. Error :-" + ex.ToString());
            }
        }

        /// <summary>
        /// Called from the constructor before Restore, so pens read from the persisted file
        /// overwrite the computed ones.
        /// </summary>
        private void ProduceDefaultPens()
        {
			m_defaultPens = new aaPenProperties[256]; //Histclient pens are limited to 256

            for (int z = 0; z < m_defaultPens.Length; z++)
            {
                m_defaultPens[z] = ProduceDefaultPen(z);
            }
        }


        /// <summary>
        /// Index 3 gets RGB(0, 128, 192) instead of the palette's fourth colour, Gray. Every other
        /// index cycles through s_colors by modulo: index 0 gives Blue and index 4 gives Brown.
        /// Only index 3 itself is special; 3 plus the palette length wraps to Gray.
        /// </summary>
        private aaPenProperties ProduceDefaultPen(int index)
        {
            aaPenProperties result;

            if (index == 3)
            {
                result = new aaPenProperties(Color.FromArgb((int)(0), (int)(128), (int)(192)), 1, DashStyle.Solid);
            }
            else
            {
                result = new aaPenProperties(
                    (Color)(s_colors[index % s_colors.Length]),
                    1,
                    DashStyle.Solid);
            }
            return result;
        }


		#region ITrendOptions Members
		public string StyleSelection
		{
			get { return m_StyleSelection; }
			set { m_StyleSelection = value; }
		}

		public string StyleLanguage
		{
			get { return m_LastStyleLanguage; }
			set { m_LastStyleLanguage = value; }
		}

		/// <summary>
		/// These three properties read static aaRetrievalStyles state shared by every instance.
		/// That state is set when the constructor calls LoadValidateAndSetLanguageFlags.
		/// </summary>
		public bool UsesNeutralStyleLanguage
		{
			get { return aaRetrievalStyles.UsesNeutralStyleLanguage; }
		}
		public bool UsesFallbackLanguage
		{
			get { return aaRetrievalStyles.UsesFallbackLanguage; }
		}
		public string FallbackLanguage
		{
			get { return aaRetrievalStyles.FallbackLanguage; }
		}
		
        public aaRetrievalMode RetrievalMode
		{
			get { return m_RetrievalMode; }
			set { m_RetrievalMode = value; }
		}

		public int RowLimit
		{
			get { return m_iRowLimit; }
			set { m_iRowLimit = value; }
		}

		public bool UseAutoCycles
		{
			get { return m_bUseAutoCycles; }
			set { m_bUseAutoCycles = value; }
		}

		public bool UseResolution
		{
			get { return m_bUseResolution; }
			set { m_bUseResolution = value; }
		}

		public int CycleCount
		{
			get { return m_iCycleCount; }
			set { m_iCycleCount = value; }
		}

		public int PredictiveOpacity
		{
			get { return m_iPredictiveOpacity; }
			set { m_iPredictiveOpacity = value; }
		}

		public int Resolution
		{
			get { return m_iResolution; }
			set { m_iResolution = value; }
		}

		public aaInterpolationType InterpolationType
		{
			get { return m_InterpolationType; }
			set { m_InterpolationType = value; }
		}

		public int TimeDeadband
		{
			get { return m_iTimeDeadband; }
			set { m_iTimeDeadband = value; }
		}

		public double ValueDeadband
		{
			get { return m_dValueDeadband;}
			set { m_dValueDeadband = value; }
		}

		public aaRetrievalVersion HistoryVersion
		{
			get { return m_HistoryVersion; }
			set { m_HistoryVersion = value; }
		}

		public aaTimeStampRules TimeStampRule
		{
			get { return m_TimeStampRule; }
			set{ m_TimeStampRule = value; }
		}

		public aaQualityRules QualityRule
		{
			get { return m_QualityRule; }
			set { m_QualityRule = value; }
		}

		public aaStateCalculation StateCalculation
		{
			get { return m_StateCalculation; }
			set { m_StateCalculation = value; }
		}

		public string State
		{
			get { return m_State; }
			set { m_State = value; }
		}

        public bool OpenDocumentsOnStartup
		{
			get { return m_bOpenDocumentsOnStartup;}
			set { m_bOpenDocumentsOnStartup = value;}
		}

        public bool AskConfirmationToImportAppStyleInDoc
        {
            get { return m_bAskConfirmationToImportStyle; }
            set { m_bAskConfirmationToImportStyle = value; }
        }

		public string AnalogFilter
		{
			get { return m_AnalogFilter; }
			set { m_AnalogFilter = value; }
		}

		public bool PhantomFilter
		{
			get { return m_PhantomFilter; }
			set { m_PhantomFilter = value; }
		}
		#endregion

		/// <summary>
		/// Access the current server connection info
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IServersInterface Servers
		{
			get { return m_servers; }
		}

		/// <summary>
		/// Access the current server connection info
		/// </summary>
		public IServerBase CurrentServer
		{
			get { return m_CurrentServer; }

			// The setter also pushes the server into the static aaRetrievalStyles.CurrentServer,
			// so the most recent assignment from any instance is the one style lookups use.
			set
			{
				m_CurrentServer = value;
				aaRetrievalStyles.CurrentServer = value;
			}
		}

		/// <summary>
		/// The source for delta & analog history.
		/// This is only meaningful if we're in a server client mode.
		/// </summary>
		public aaRetrievalSource HistorySource
		{
			get { return m_historySource; }
			set { m_historySource = value; }
		}

		/// <summary>
		/// If delta retrieval is allowed. Only meaningful if we're in a server client mode.
		/// </summary>
        public bool EnableDeltaRetrieval
		{
			get { return m_enableDeltaRetrieval; }
			set { m_enableDeltaRetrieval = value; }
		}

        /// <summary>
        /// The maximum # of samples per tag that can be retrieved/displayed/saved.
        /// This setting is intended to prevent out-of-memory errors when someone enters non-sensical values such
        /// as a 24 day period with resolution of every 1s ;)
        /// 0 = no maximum
        /// </summary>
		public int MaxSamplesPerTag
		{
			get { return m_maxSamplesPerTag; }
			// Values are clamped to 0..1000000: -5 becomes 0 and 2,000,000 becomes 1,000,000.
			// Loads from XML bypass this clamp.
			set { m_maxSamplesPerTag = Math.Min(1000000, Math.Max(0, value)); }
		}

        /// <summary>
        /// The maximum length in minutes to extend discrete signals offscreen (if delta retrieval prerequisites are met) before cutting them off.
        /// This is to limit the potential data to retrieve which could choke the network and grind the trend to a halt.
        /// 0 = no maximum
        /// </summary>
        public int MaxMinutesForDeltaDiscrete
		{
			get { return m_maxMinutesForDeltaDiscrete; }
			// The upper limit is 10000 minutes; negative values become 0.
			set { m_maxMinutesForDeltaDiscrete = Math.Min(10000, Math.Max(0, value)); }
		}

        /// <summary>
        /// The maximum length in minutes to extend analog signals offscreen (if delta retrieval prerequisites are met) before cutting them off.
        /// This is to limit the potential data to retrieve which could choke the network and grind the trend to a halt.
        /// 0 = no maximum
        /// </summary>
        public int MaxMinutesForDeltaAnalog
		{
			get { return m_maxMinutesForDeltaAnalog; }
			// The upper limit is 250000 minutes; negative values become 0.
			set { m_maxMinutesForDeltaAnalog = Math.Min(250000, Math.Max(0, value)); }
		}


        /// <summary>
        /// The selected timezone.  If this is null then the server's timezone is used.
        /// This is only meaningful if we're in a server client mode.
        /// </summary>
        public aaTimeZone SelectedTimeZone
		{
			get { return m_timeZone; }
			set { m_timeZone = value; }
		}

		public aaTimeZone TimeZone
		{
			// The zone is resolved in order: the selected zone, then the servers' LocalTimeZone
			// when the servers interface and its TimeZones are non-null, then a new aaTimeZone
			// built from the machine's standard zone name. A null comes back only if LocalTimeZone
			// itself is null.
			get
			{
                aaTimeZone tZone = null;

                if (m_timeZone != null)
                {
                    tZone = m_timeZone;
                }
                else if ((m_servers != null) && (m_servers.TimeZones != null))
                {
					tZone = m_servers.TimeZones.LocalTimeZone;
                }
                else
                {
                    tZone = new aaTimeZone(System.TimeZone.CurrentTimeZone.StandardName);
                }
				return tZone;
			}
		}

		/// <summary>
		/// Controls the speed of replaying history via new data points.
		/// </summary>
		public IPlaybackSpeed PlaybackSpeed
		{
			// The playback speed is created at 1.0 in the constructor. It is read-only here and is
			// not persisted.
			get { return m_playbackSpeed; }
		}

		public bool UseStandardDefaultPens
		{
			// Only this flag is persisted. Changing it does not rebuild m_defaultPens; it only
			// switches GetDefaultPen between computed and stored pens.
			get { return m_useStandardDefaultPens; }
			set { m_useStandardDefaultPens = value; }
		}

		/// <summary>
		/// Which default colours new pens take: the standard pens, dimension colours or custom ones.
		/// </summary>
		public aaColorsEnum SelectedColorsType { get; set; }

		/// <summary>
		/// Live mode rescales the value axis of each pen to the data shown (saved in the trend file).
		/// </summary>
		public bool EnableAutoScaling { get; set; }

		/// <summary>
		/// Any data logs should have on-top behavior (still allowing pop-under)
		/// Note that this only really synchronizes with the current options while the dialog is active.
		/// </summary>
		public bool AlwaysOnTop
		{
			get { return m_bAlwaysOnTop; }
			set { m_bAlwaysOnTop = value; }
		}

        /// <summary>
        /// Alarm and Events Enabled over the plugin state. 
        /// </summary>
        public bool AlarmsEventsEnabled
        {
            get { return alarmEventsEnabled; }
            set { alarmEventsEnabled = value; }
        }

		public bool DisplayAllTagTimeStamps
		{
			get { return m_bDisplayAllTagTimeStampsInAllDataLogs; }
			set { m_bDisplayAllTagTimeStampsInAllDataLogs = value; }
		}

		public aaDiscreteLogEnum DiscreteLogDisplay
		{
			get { return m_discreteLogDisplay; }
			set { m_discreteLogDisplay = value; }
		}

        public int DecimalPlaces
        {
            get { return m_decimalPlaces; }
            set { m_decimalPlaces = value; }
        }

        public bool AutoPrecision
        {
            get { return m_bAutoPrecision; }
            set { m_bAutoPrecision = value; }
        }

		public aaTrendValueFormat TrendValueFormat
		{
			get { return m_trendValueFormat; }
			set { m_trendValueFormat = value; }
		}

		public bool DataBetweenCursors
		{
			get { return m_dataBetweenCursors; }
			set { m_dataBetweenCursors = value; }
		}

		public bool RubberBandScaling
		{
			get { return m_bRubberBandScaling; }
			set { m_bRubberBandScaling = value; }
		}

		public bool ApplyRubberBandToAllTags
		{
			get { return m_bApplyRubberBandToAllTags; }
			set { m_bApplyRubberBandToAllTags = value; }
		}

		internal Pen RubberBandScalingPen
		{
			// Every call returns the same Pen instance that the constructor created.
			get { return m_rubberBandScalingPen; }
		}

        /// <summary>
        /// Make a copy of our default pens (so caller cannot modify through this array anyway)
        /// </summary>
		public aaPenProperties[] DefaultPens
		{
			// Each read calls CopyArray, so looping over DefaultPens[i] builds a new array on
			// every access.
			get { return aaPenProperties.CopyArray(m_defaultPens); }
		}

        public string UserDefinedQuery
        {
            get { return m_UserDefinedQuery; }
            set { m_UserDefinedQuery = value; }
        }


        private bool disposed;
		public void Dispose()
		{
			// Disposal only detaches OnOptionsEdited subscribers. The rubber-band pen and the
			// persisted file are left untouched.
			Dispose(true);
			// Use SupressFinalize in case a subclass
			// of this type implements a finalizer.
			GC.SuppressFinalize(this);
		}
 
		/// <summary>
		/// The disposed flag makes a second call a no-op. With disposing false, as from the
		/// finalizer, only the flag is set.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			// Check to see if Dispose has already been called.
			if (disposed) return;

			// If disposing equals true, release the event subscribers.
			if (disposing)
			{
                OnOptionsEdited = null;
			}

			// Note disposing has been done.
			disposed = true;
		}

		~aaTrendOptions()
		{
			// The finalizer passes false, so event subscribers are not cleared from the finalizer
			// thread.
			Dispose(false);
		}

		/// <summary>
		/// Colors to use for pens by default
		/// </summary>
		private static Color[] s_colors = new Color[]
		{
			Color.FromKnownColor(KnownColor.Blue),
			Color.FromKnownColor(KnownColor.DarkRed),
			Color.FromKnownColor(KnownColor.Green),
			Color.FromKnownColor(KnownColor.Gray),
			Color.FromKnownColor(KnownColor.Brown),
			Color.FromKnownColor(KnownColor.Orange),
			Color.FromKnownColor(KnownColor.BlueViolet),
			Color.FromKnownColor(KnownColor.BurlyWood),
			Color.FromKnownColor(KnownColor.CadetBlue),
			Color.FromKnownColor(KnownColor.DarkGray),
			Color.FromKnownColor(KnownColor.DarkMagenta),
			Color.FromKnownColor(KnownColor.LightGreen),
			Color.FromKnownColor(KnownColor.DarkCyan), 
			Color.FromKnownColor(KnownColor.LightSalmon),
			Color.FromKnownColor(KnownColor.Chartreuse),
			Color.FromKnownColor(KnownColor.Purple),
			Color.FromKnownColor(KnownColor.Red),
			Color.FromKnownColor(KnownColor.Chocolate),
			Color.FromKnownColor(KnownColor.Coral),
			Color.FromKnownColor(KnownColor.DarkGoldenrod),
			Color.FromKnownColor(KnownColor.DarkGreen),
			Color.FromKnownColor(KnownColor.DarkKhaki), 
			Color.FromKnownColor(KnownColor.Aquamarine), 
			Color.FromKnownColor(KnownColor.DeepSkyBlue), 
			Color.FromKnownColor(KnownColor.DimGray), 
			Color.FromKnownColor(KnownColor.Firebrick), 
			Color.FromKnownColor(KnownColor.DarkSlateGray), 
			Color.FromKnownColor(KnownColor.DarkTurquoise), 
			Color.FromKnownColor(KnownColor.DarkGoldenrod), 
			Color.FromKnownColor(KnownColor.DarkMagenta), 
			Color.FromKnownColor(KnownColor.DarkOliveGreen), 
			Color.FromKnownColor(KnownColor.DarkOrange), 
			Color.FromKnownColor(KnownColor.DarkBlue), 
			Color.FromKnownColor(KnownColor.DarkGoldenrod), 
			Color.FromKnownColor(KnownColor.DarkGray), 
			Color.FromKnownColor(KnownColor.OrangeRed), 
			Color.FromKnownColor(KnownColor.SaddleBrown), 
			Color.FromKnownColor(KnownColor.Orchid), 
			Color.FromKnownColor(KnownColor.SaddleBrown), 
			Color.FromKnownColor(KnownColor.DarkGreen), 
			Color.FromKnownColor(KnownColor.DarkMagenta), 
			Color.FromKnownColor(KnownColor.DarkKhaki), 
			Color.FromKnownColor(KnownColor.DarkRed), 
			Color.FromKnownColor(KnownColor.DarkSalmon), 
			Color.FromKnownColor(KnownColor.DarkSeaGreen), 
			Color.FromKnownColor(KnownColor.DarkSlateBlue), 
			Color.FromKnownColor(KnownColor.Aqua), 
			Color.FromKnownColor(KnownColor.DarkSlateGray), 
			Color.FromKnownColor(KnownColor.DarkTurquoise), 
			Color.FromKnownColor(KnownColor.CornflowerBlue), 
			Color.FromKnownColor(KnownColor.Cyan), 
			Color.FromKnownColor(KnownColor.DarkViolet), 
			Color.FromKnownColor(KnownColor.ForestGreen), 
			Color.FromKnownColor(KnownColor.Fuchsia), 
			Color.FromKnownColor(KnownColor.Gainsboro), 
			Color.FromKnownColor(KnownColor.Gold), 
			Color.FromKnownColor(KnownColor.Goldenrod), 
			Color.FromKnownColor(KnownColor.Black), 
			Color.FromKnownColor(KnownColor.DarkGray), 
			Color.FromKnownColor(KnownColor.IndianRed), 
			Color.FromKnownColor(KnownColor.Indigo), 
			Color.FromKnownColor(KnownColor.DarkKhaki), 
			Color.FromKnownColor(KnownColor.DarkSeaGreen), 
			Color.FromKnownColor(KnownColor.DarkSlateBlue), 
			Color.FromKnownColor(KnownColor.DarkSlateGray), 
			Color.FromKnownColor(KnownColor.Khaki), 
			Color.FromKnownColor(KnownColor.LawnGreen), 
			Color.FromKnownColor(KnownColor.LightSeaGreen), 
			Color.FromKnownColor(KnownColor.LightSkyBlue), 
			Color.FromKnownColor(KnownColor.Teal), 
			Color.FromKnownColor(KnownColor.Thistle), 
			Color.FromKnownColor(KnownColor.LightSlateGray), 
			Color.FromKnownColor(KnownColor.LightSteelBlue), 
			Color.FromKnownColor(KnownColor.Lime), 
			Color.FromKnownColor(KnownColor.LimeGreen), 
			Color.FromKnownColor(KnownColor.Magenta), 
			Color.FromKnownColor(KnownColor.Maroon), 
			Color.FromKnownColor(KnownColor.MediumAquamarine), 
			Color.FromKnownColor(KnownColor.MediumBlue), 
			Color.FromKnownColor(KnownColor.MediumOrchid), 
			Color.FromKnownColor(KnownColor.DarkOrange), 
			Color.FromKnownColor(KnownColor.DarkOrchid), 
			Color.FromKnownColor(KnownColor.MediumSlateBlue), 
			Color.FromKnownColor(KnownColor.MediumTurquoise), 
			Color.FromKnownColor(KnownColor.MediumVioletRed), 
			Color.FromKnownColor(KnownColor.MidnightBlue), 
			Color.FromKnownColor(KnownColor.DarkSalmon), 
			Color.FromKnownColor(KnownColor.Moccasin), 
			Color.FromKnownColor(KnownColor.Navy), 
			Color.FromKnownColor(KnownColor.Olive), 
			Color.FromKnownColor(KnownColor.OliveDrab), 
			Color.FromKnownColor(KnownColor.PaleGoldenrod), 
			Color.FromKnownColor(KnownColor.PaleGreen), 
			Color.FromKnownColor(KnownColor.PaleTurquoise), 
			Color.FromKnownColor(KnownColor.PaleVioletRed), 
			Color.FromKnownColor(KnownColor.Peru), 
			Color.FromKnownColor(KnownColor.Pink), 
			Color.FromKnownColor(KnownColor.Plum), 
			Color.FromKnownColor(KnownColor.RoyalBlue), 
			Color.FromKnownColor(KnownColor.Salmon), 
			Color.FromKnownColor(KnownColor.SandyBrown), 
			Color.FromKnownColor(KnownColor.SkyBlue), 
			Color.FromKnownColor(KnownColor.SeaGreen), 
			Color.FromKnownColor(KnownColor.Sienna), 
			Color.FromKnownColor(KnownColor.SlateBlue), 
			Color.FromKnownColor(KnownColor.SlateGray),
			Color.FromKnownColor(KnownColor.SpringGreen), 
			Color.FromKnownColor(KnownColor.SteelBlue), 
			Color.FromKnownColor(KnownColor.Tan), 
			Color.FromKnownColor(KnownColor.Tomato), 
			Color.FromKnownColor(KnownColor.DarkSalmon), 
			Color.FromKnownColor(KnownColor.DarkSeaGreen), 
			Color.FromKnownColor(KnownColor.DarkSlateBlue), 
			Color.FromKnownColor(KnownColor.Turquoise), 
			Color.FromKnownColor(KnownColor.Violet), 
			Color.FromKnownColor(KnownColor.Wheat) 
		};

		/// <summary>
		/// This stays null until Restore sets it, and Save checks it before writing.
		/// </summary>
		private string m_persistenceFileName;


        private ElleLix.HistClient.Database.IServersInterface m_servers;
        private ElleLix.HistClient.Database.IServerBase m_CurrentServer;
		private aaPlaybackSpeed m_playbackSpeed;
        private aaRetrievalSource m_historySource;
		private bool m_enableDeltaRetrieval;
		private int m_maxSamplesPerTag;
		private int m_maxMinutesForDeltaDiscrete;
		private int m_maxMinutesForDeltaAnalog;
        private aaTimeZone m_timeZone;

		private bool m_useStandardDefaultPens;
		/// <summary>
		/// This holds 256 entries after ProduceDefaultPens. SetDefaultPens and PopulateFromXml fill
		/// this same array in place rather than replacing it.
		/// </summary>
		private aaPenProperties[] m_defaultPens;

		private bool m_bAlwaysOnTop;
		private bool m_bAutoPrecision;
        private bool alarmEventsEnabled;
		private bool m_bDisplayAllTagTimeStampsInAllDataLogs;
		private aaDiscreteLogEnum m_discreteLogDisplay;
		private int m_decimalPlaces;
		private aaTrendValueFormat m_trendValueFormat;

		private bool m_dataBetweenCursors;
		private bool m_bRubberBandScaling;
		private bool m_bApplyRubberBandToAllTags;
		/// <summary>
		/// This pen is created by the constructor and is exposed only through RubberBandScalingPen.
		/// </summary>
		private Pen m_rubberBandScalingPen;

		private string m_StyleSelection;
		private string m_LastStyleLanguage;
		private aaRetrievalMode m_RetrievalMode;
		private int m_iRowLimit;     //Rowlimit
		private bool m_bUseAutoCycles;     // cycles
		private bool m_bUseResolution;     // resolution
		private int m_iCycleCount; // cyclecount
		private int m_iResolution; // resolution
		private aaInterpolationType m_InterpolationType;
		private int m_iTimeDeadband;  // time deadband
		private double m_dValueDeadband; 
        private aaRetrievalVersion m_HistoryVersion;
		private aaTimeStampRules    m_TimeStampRule;
		private aaQualityRules      m_QualityRule;
		private aaStateCalculation  m_StateCalculation;
		private string m_State;
        

        private bool m_bOpenDocumentsOnStartup;
        private bool m_bAskConfirmationToImportStyle;
		private string m_AnalogFilter;
		private bool m_PhantomFilter;
        /// <summary>
        /// Set while loading when the style or its language has to be rewritten; Restore then saves
        /// the file immediately.
        /// </summary>
        private bool m_bOptionsChangedOnLoad;

        private bool m_RTTrendControlMode;

        /// <summary>
        /// One localizer is shared by all instances; it supplies the custom-style label and the
        /// message-box texts.
        /// </summary>
        private static ElleLix.HistClient.Util.aaLocalizer s_localizer = ElleLix.HistClient.Util.aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");

	}
}
