/*
 * Loads an XML file of retrieval styles and an XSD schema, both from one folder under the common
 * application data directory, validates the file against the schema, and answers questions about
 * style names and retrieval parameters from the loaded document. All state is static. The static
 * constructor only builds the paths; LoadValidateAndSetLanguageFlags loads and validates unless
 * round-trip control mode is on, then sets the language flags. ServeStyleList, GetStyle and
 * GetParameterList query the document only after a successful load and otherwise fall back to the
 * Custom entry or return false. One lazily created namespace manager that binds the "aa" prefix is
 * shared by every XPath query.
 */
using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.IO;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
   /// <summary>
   /// Loads and serves data from retrieval styles definitions document.
   /// </summary>
   internal class aaRetrievalStyles
   {
      #region private data members
      /// <summary>
      /// Indicates that LoadAndValidate finished successfully and that
      /// the values in m_ValidationErrorList are valid.
      /// </summary>
      private static bool m_bValidStylesLoaded = false;

      /// <summary>
      /// Indicates that LoadAndValidate found no validation errors; when set to false
      /// appropriate error messages will be reported.
      /// </summary>
      private static bool m_bValidationSuccess = true;

      /// <summary>
      /// False until SetLanguageFlags runs with a loaded document; it then stays true only when the
      /// lists for the culture name and for its two-letter language each hold exactly one entry.
      /// </summary>
      private static bool m_bUsesFallbackLanguage = false;

      /// <summary>
      /// Set true alongside the fallback flag, and cleared only when the list for the full culture
      /// name holds more than one entry.
      /// </summary>
      private static bool m_bUsesNeutralStyleLanguage = false;

      /// <summary>
      /// Equals true when retrieval style xml file contains user defined style.
      /// </summary>
      public static bool UserDefinedStyleExists { get; set; }

      /// <summary>
      /// Holds the inner text of the last Custom retrieval node that UserDefinedQueryAvailable
      /// found, so with several such nodes the last one in document order wins; if none is found it
      /// keeps its previous value.
      /// </summary>
      public static string UserDefinedQuery { get; set; }

      /// <summary>
      /// list of validation errors
      /// </summary>
      private static ArrayList m_ValidationErrorList = null;

      /// <summary>
      /// schema document name
      /// </summary>
      private static string m_SchemaFileName;

      /// <summary>
      /// file name for the document to be validated
      /// </summary>
      private static string m_DocumentFileName;

      /// <summary>
      /// top node of the XML schema collection
      /// </summary>
      private static XmlSchema m_XmlSchema = null;

      /// <summary>
      /// the loaded XML document
      /// </summary>
      private static XmlDocument m_XmlDocument = null;

      /// <summary>
      /// XML namespace manager
      /// </summary>
      private static XmlNamespaceManager m_XmlNamespaceManager = null;

      // is set to true if Round-Trip style is selected.
      private static bool m_RTTrendControlMode = false;

      /// <summary>
      /// localizer for strings residing in aaTrend.
      /// </summary>
      private static aaLocalizer s_localizer =
               aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");

      /// <summary>
      /// GetStyles uses these to decide whether RoundTrip styles are offered: the trend item's tag
      /// server at item level, CurrentServer otherwise.
      /// </summary>
      private static IServerBase m_CurrentServer = null;
      private static aaTrendItem m_trendItem = null;
      #endregion

      #region private static methods
      /// <summary>
      /// Must be called before using any other public or private mehod in this class.
      /// </summary>
      static aaRetrievalStyles()
      {
         // Unrestricted file access is asserted only for reading the common application data path,
         // and reverted right after, so the assertion does not cover the rest of the constructor.
         new FileIOPermission(PermissionState.
             Unrestricted).Assert();

         string ProgramDataFolderPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);

         CodeAccessPermission.RevertAssert();

         // Only the path strings are built here; neither file is opened until LoadAndValidate
         // runs.
         string docs_path = ProgramDataFolderPath + @"\ArchestrA\ActiveFactory\Trend";

         m_SchemaFileName = docs_path + @"\RetrievalStyles.xsd";
         m_DocumentFileName = docs_path + @"\RetrievalStyles.xml";
         // With no schema, document or namespace manager, the query methods return early or fall
         // back to Custom until a load succeeds.
         m_XmlSchema = null;
         m_XmlDocument = null;
         m_XmlNamespaceManager = null;
      }

      /// <summary>
      /// Method can be called to load, validate and set language flags based on determination of the 
      /// current language.
      /// Caller can access values through various properties after this method is called.
      /// </summary>
      public static void LoadValidateAndSetLanguageFlags()
      {
         // In round-trip control mode nothing is loaded. Whatever earlier load state exists is
         // kept, ValidStyles stays false if there was none, and SetLanguageFlags works from that
         // state.
         if(RTTrendControlMode == false)
            LoadAndValidate();
         SetLanguageFlags();
      }

      /// <summary>
      /// Loads retrieval style xml file and xsd and memberbers parameters
      /// to local members.  Sets the static m_bValidStylesLoaded that
      /// indicates that loading the files worked.
      /// </summary>
      [PermissionSet(SecurityAction.Demand, Name = "Execution")]
      private static bool LoadAndValidate()
      {
         // Prepare for failure.
         m_bValidStylesLoaded = false;
         // The callback only ever sets this flag to false, so it must be reset before each load;
         // otherwise errors from an earlier run would fail this one.
         m_bValidationSuccess = true;

         // If first time into this method, construct the error list.
         // Otherwise, empty the errors that accumulated from last time.
         if (m_ValidationErrorList == null)
         {
            m_ValidationErrorList = new ArrayList();
         }
         else
         {
            // Clearing keeps messages from an earlier load out of this run's report, because
            // DisplayLoadErrors prints the whole list.
            m_ValidationErrorList.Clear();
         }

         // One handler serves schema reading, schema compiling and document validation, so all
         // three feed the same error list and the same success flag.
         ValidationEventHandler eventHandler = new ValidationEventHandler(ValidationCallback);
         if (eventHandler == null)
         {
            return (false);
         }

         // Should not need to check if stream is null because this is already covered
         // in XmlSchema.Read
         new FileIOPermission(FileIOPermissionAccess.Read,
             m_SchemaFileName).Assert();
         try
         {
            using (System.IO.Stream s = File.OpenRead(m_SchemaFileName))
            {
               // Read problems go to the callback. A null schema or any reported error ends the
               // load before the document is touched.
               m_XmlSchema = XmlSchema.Read(s, eventHandler);
               if (m_XmlSchema == null || m_bValidationSuccess == false)
               {
                  DisplayLoadErrors();
                  Diagnostics.Logger.LogTrace("Failed to read schema from disk file: "
                                              + m_SchemaFileName);
                  return (false);
               }
            }
         }
         catch (Exception readEx)
         {
            Diagnostics.Logger.LogError("Schema load from disk file "
                                        + m_SchemaFileName
                                        + " threw an exception: "
                                        + readEx.ToString());
            return (false);
         }
         finally
         {
            // Reverting in finally ends the read assertion whether reading succeeds, returns early
            // or throws.
            CodeAccessPermission.RevertAssert();
         }

         try
         {
            // Compile problems also go to the callback, and any one of them ends the load with the
            // collected errors reported.
            m_XmlSchema.Compile(eventHandler);
            if (m_bValidationSuccess == false)
            {
               // Errors were found, stop now
               DisplayLoadErrors();
               return (false);
            }
         }
         catch (Exception compileEx)
         {
            Diagnostics.Logger.LogError("Compilation of loaded schema threw an exception: "
                                        + compileEx.ToString());
            return (false);
         }

         // A separate assertion, limited to reading the document file, is reverted in the finally
         // block below.
         new FileIOPermission(FileIOPermissionAccess.Read,
             m_DocumentFileName).Assert();
         try
         {
            using (Stream s = File.OpenRead(m_DocumentFileName))
            {
               using (XmlValidatingReader reader = new XmlValidatingReader(new XmlTextReader(s)))
               {
                  if (reader == null)
                  {
                     return (false);
                  }
                  // Reading to the end is what runs validation against the compiled schema. Each
                  // violation reaches the handler instead of stopping the read, while malformed
                  // XML throws and is caught below.
                  reader.ValidationType = ValidationType.Schema;
                  // A resolver without permissions stops the reader from fetching external
                  // entities or DTDs referenced by the file (Mono's reader loses its schemas
                  // when the resolver is null).
                  reader.XmlResolver = new XmlSecureResolver(new XmlUrlResolver(), new PermissionSet(PermissionState.None));
                  reader.Schemas.Add(m_XmlSchema);
                  reader.ValidationEventHandler += eventHandler;

                  // Validate on read
                  while (reader.Read())
                     ;

                  // Checked only after the whole file has been read, so every validation message
                  // is collected before the report.
                  if (m_bValidationSuccess == false)
                  {
                     // Errors were found, stop now
                     DisplayLoadErrors();
                     Diagnostics.Logger.LogTrace(string.Format(CultureInfo.InvariantCulture,
                                                               "Document {0} is invalid",
                                                               m_DocumentFileName));
                     return (false);
                  }
               }
            }

            // The validated file is loaded a second time into a DOM document, because the
            // validating pass keeps no nodes and every later XPath query needs them.
            m_XmlDocument = new SecureXmlDocument();
            if (m_XmlDocument == null)
            {
               Diagnostics.Logger.LogTrace("Failed to create instance of class XmlDocument");
               return (false);
            }
            m_XmlDocument.Load(m_DocumentFileName);
         }
         catch (Exception validateEx)
         {
            Diagnostics.Logger.LogError("Exception caught during validation process: " + validateEx.ToString());
            return (false);
         }
         finally
         {
            CodeAccessPermission.RevertAssert();
         }
         // Everything is Okay!
         m_bValidStylesLoaded = true;
         // Only this path sets the loaded flag. Every earlier return leaves it false, and
         // GetStyles, GetStyle and GetParameterList check that flag before touching the document.
         return (true);
      }

      /// <summary>
      /// logs styles load errors
      /// </summary>
      private static void DisplayLoadErrors()
      {
         // Close the splash form
         aaSplashScreen.CloseForm();

         // The localized generic message is extended with a blank line and then one line per
         // collected error. With no collected errors, as when the schema comes back null, nothing
         // is logged.
         string errorMessage = s_localizer.GetString("aaTrend_InvalidRetrievalStyleDocument");
         string dlgTitle = s_localizer.GetString("aaTrend_RetrievalStyleLoad");

         if (m_ValidationErrorList.Count > 0)
         {
            errorMessage += "\n";
            foreach (string errorString in m_ValidationErrorList)
            {
               errorMessage += "\n" + errorString;
            }
            // Cleared once reported, so a later report does not repeat these messages.
            m_ValidationErrorList.Clear();
            // In round-trip control mode the message is built but not logged.
            if (!m_RTTrendControlMode)
               Diagnostics.Logger.LogError(string.Format("{0} : {1}", dlgTitle, errorMessage));
         }
      }

      /// <summary>
      /// Both flags start true, and then style lists are fetched for the current culture name and
      /// for its two-letter language. Each list from ServeStyleList without item level holds at
      /// least the Custom entry, so a length of 1 means the document has no styles for that locale.
      /// For example, en-US and en each giving only Custom keep both flags true. A culture list of
      /// 3 with a language list of 1 clears both flags. A culture list of 1 with a language list of
      /// 3 clears only the fallback flag.
      /// </summary>
      private static void SetLanguageFlags()
      {
         // Without a loaded document both flags keep their previous values, which are false on
         // first use.
         if (ValidStyles)
         {
            m_bUsesFallbackLanguage = true;
            m_bUsesNeutralStyleLanguage = true;

            // A value of 9 passes the minVersion > 8 test in GetStyles, so every enabled style is
            // listed whatever its minVersion attribute says.
            int ver = 9;
            aaStringObjectPair[] styleList = ServeStyleList(CultureInfo.CurrentCulture.Name, ver, false);
            aaStringObjectPair[] fallbackList = ServeStyleList(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, ver, false);

            // If language and its fallback i.e. en-US and en only have the custom style, it means that those styles don't exist.
            if (styleList.Length != 1 || fallbackList.Length != 1)
            {
               // For English language, style names don't exist in the xml doc, so the arrays will be empty irrespective of length
               // So finding that arrays are empty means that we shouldn't try to find english styles since they don't exist
               // So, we need to use the styles same as current culture but only with different language suffix i.e. fa-IR instead of en-US
               // For any other language we should check if fallback styles exist and use those
               m_bUsesFallbackLanguage = false;
               if (styleList.Length > 1)
                  m_bUsesNeutralStyleLanguage = false;
            }
         }
      }

      /// <summary>
      /// Reports whether any retrieval node has source Custom, and as a side effect stores the last
      /// such node's text in UserDefinedQuery. It reads m_XmlDocument directly, so its only caller
      /// checks that a document exists first.
      /// </summary>
      private static bool UserDefinedQueryAvailable()
      {
         if (m_XmlNamespaceManager == null)
         {
            m_XmlNamespaceManager = new XmlNamespaceManager(m_XmlDocument.NameTable);
            if (m_XmlNamespaceManager == null)
            {
               Diagnostics.Logger.LogTrace("Failed to create instance of class XmlNamespaceManager in GetUserDefinedStyle");
               return (false);
            }
            // The queries use the aa prefix, so it must map to the namespace the document's
            // elements are in, or every query selects nothing.
            m_XmlNamespaceManager.AddNamespace("aa", "urn:retrievalstyle-schema");
         }

         XmlNode root = m_XmlDocument.DocumentElement;
         string xpath = "//aa:retrieval[@source=\"Custom\"]";
         XmlNodeList qList = root.SelectNodes(xpath, m_XmlNamespaceManager);

         if (qList.Count > 0)
         {
            foreach (var item in qList)
            {
               UserDefinedQuery = (item as XmlNode).InnerText;
            }
         }

         return (qList.Count > 0);
      }

      /// <summary>
      /// Check if a custom style exists in the validated xml doc for given retrieval style.
      /// Custom style should be defined using parent of retrieval node.
      /// Returns false if style doesn't qualify, else true
      /// </summary>
      private static bool GetUserDefinedStyle(string currentRetrievalStyle)
      {
         // Walks the Custom retrieval nodes and compares the given style name, ignoring case under
         // current culture rules, with the text of the sibling just before each node's parent. The
         // first match returns true, and a node with no parent or no such sibling is skipped.
         try
         {
            if (m_XmlNamespaceManager == null)
            {
               m_XmlNamespaceManager = new XmlNamespaceManager(m_XmlDocument.NameTable);
               if (m_XmlNamespaceManager == null)
               {
                  Diagnostics.Logger.LogTrace("Failed to create instance of class XmlNamespaceManager in GetUserDefinedStyle");
                  return (false);
               }
               m_XmlNamespaceManager.AddNamespace("aa", "urn:retrievalstyle-schema");
            }

            XmlNode root = m_XmlDocument.DocumentElement;
            string xpath = "//aa:retrieval[@source=\"Custom\"]";
            XmlNodeList qList = root.SelectNodes(xpath, m_XmlNamespaceManager);

            foreach (object o in qList)
            {
               XmlNode q = (o as XmlNode);
               if (q != null)
               {
                  if (q.Attributes["source"].Value.Equals("Custom", StringComparison.CurrentCultureIgnoreCase)) // Custom query selected in XML file
                  {
                     // Check if a corresponding custom style is defined for current xml settings
                     if (q.ParentNode != null &&
                         q.ParentNode.PreviousSibling != null &&
                         currentRetrievalStyle.Equals(q.ParentNode.PreviousSibling.InnerText, StringComparison.CurrentCultureIgnoreCase) == true)
                     {
                        return (true);
                     }
                     continue;
                  }
                  return (false);
               }
            }
         }
         catch (XmlException ex)
         {
            // XML errors are logged and treated as no user-defined style for this name.
            Diagnostics.Logger.LogError("Error in GetUserDefinedStyle : " + ex.Message);
         }
         return (false);
      }

      /// <summary>
      /// Shows a modal warning when the document holds more than one Custom retrieval node, and
      /// does nothing with one or none. It reads m_XmlDocument directly, so a document must have
      /// been loaded first.
      /// </summary>
      internal static void AlertIfMultipleUDQPresent()
      {
         if (m_XmlNamespaceManager == null)
         {
            m_XmlNamespaceManager = new XmlNamespaceManager(m_XmlDocument.NameTable);
            if (m_XmlNamespaceManager == null)
            {
               Diagnostics.Logger.LogTrace("Failed to create instance of class XmlNamespaceManager in GetUserDefinedStyle");
            }
            m_XmlNamespaceManager.AddNamespace("aa", "urn:retrievalstyle-schema");
         }

         XmlNode root = m_XmlDocument.DocumentElement;
         string xpath = "//aa:retrieval[@source=\"Custom\"]";
         XmlNodeList qList = root.SelectNodes(xpath, m_XmlNamespaceManager);

         if (qList.Count > 1)
         {
            string msg = s_localizer.GetString("aaTrend_MultipleUDQAlert");
            aaSandBox.MessageBox(null, msg, "Trend", MessageBoxButtons.OK, MessageBoxIcon.Warning);
         }
      }

      /// <summary>
      /// Method used to fill in the method parameter 'styleList'
      /// with values which are localized. These values can be
      /// used in filling up a combo box in the retrieval style form.
      /// </summary>
      /// <param name="language"></param>
      /// <param name="minVersion"></param>
      /// <param name="styleList"></param>
      /// <param name="itemLevel"></param>
      /// <returns></returns>
      private static bool GetStyles(string language, int minVersion, ref ArrayList styleList, bool itemLevel)
      {
         // A null list returns false without touching anything. Otherwise the list is cleared
         // first, so every later false return hands back an empty list.
         if (styleList == null)
         {
            return (false);
         }

         styleList.Clear();

         if (ValidStyles == false)
         {
            return (false);
         }

         if (m_XmlDocument == null)
         {
            // A loaded flag with no document is treated as not loaded: the flag is reset, so later
            // calls stop at the ValidStyles check.
            m_bValidStylesLoaded = false;
            return (false);
         }

         if (m_XmlNamespaceManager == null)
         {
            m_XmlNamespaceManager = new XmlNamespaceManager(m_XmlDocument.NameTable);
            if (m_XmlNamespaceManager == null)
            {
               Diagnostics.Logger.LogTrace("Failed to create instance of class XmlNamespaceManager");
               return (false);
            }
            m_XmlNamespaceManager.AddNamespace("aa", "urn:retrievalstyle-schema");
         }

         XmlNode root = m_XmlDocument.DocumentElement;
         // The version attribute is matched as text, so minVersion 7 selects only
         // minVersion="7.0". Above 8 the version filter is dropped and every enabled style for the
         // locale is selected.
         string version = minVersion.ToString(CultureInfo.InvariantCulture) + ".0";
         string xpath = "//aa:retrievalStyle[@minVersion=\"" + version + "\"][@enabled=\"true\"]/aa:styleName[@locale=\"" + language + "\"]";
         if (minVersion > 8)
         {
            xpath = "//aa:retrievalStyle[@enabled=\"true\"]/aa:styleName[@locale=\"" + language + "\"]";
         }
         XmlNodeList list = root.SelectNodes(xpath, m_XmlNamespaceManager);

         // Styles whose text contains RoundTrip are kept only when the relevant server reports
         // version 10.2 or higher, and they are dropped when there is no item or server. Other
         // styles are tagged UserDefined when a matching Custom node exists and XMLDefined
         // otherwise.
         foreach (XmlNode q in list)
         {
            if (q.InnerText.Contains("RoundTrip"))
            {
               if (itemLevel == true)
               {
                  if (m_trendItem != null)
                  {
                     if(m_trendItem.Tag.Server != null && m_trendItem.Tag.Server.IsVersion10Pt2OrHigher)
                        styleList.Add(new aaStringObjectPair(q.InnerXml, aaRetrievalStyle.XMLDefined));
                  }
               }
               else
               {
                  if (CurrentServer != null && CurrentServer.IsVersion10Pt2OrHigher)
                     styleList.Add(new aaStringObjectPair(q.InnerXml, aaRetrievalStyle.XMLDefined));
               }
            }
            else
            { 
               if (UserDefinedStyleExists)
               {
                  if (GetUserDefinedStyle(q.InnerXml))
                  {
                     styleList.Add(new aaStringObjectPair(q.InnerXml, aaRetrievalStyle.UserDefined));
                  }
                  else
                     styleList.Add(new aaStringObjectPair(q.InnerXml, aaRetrievalStyle.XMLDefined));
               }
               else
                  styleList.Add(new aaStringObjectPair(q.InnerXml, aaRetrievalStyle.XMLDefined));
            }
         }

         // True means only that the document was queried; the list can still be empty if no
         // styleName matched the locale.
         return (true);
      }

      #endregion

      #region public properties
      private static bool ValidStyles
      {
         get
         {
            return (m_bValidStylesLoaded);
         }
      }

      public static bool UsesFallbackLanguage
      {
         get
         {
            return m_bUsesFallbackLanguage;
         }
      }

      public static aaTrendItem retrievalTrendItem
      {
         get
         {
            return m_trendItem;
         }
         set
         {
            m_trendItem = value;
         }
      }

      public static IServerBase CurrentServer
      {
         get 
         {
            return m_CurrentServer; 
         }
         set
         {
            m_CurrentServer = value; 
         }
      }

      /// <summary>
      /// When true, LoadValidateAndSetLanguageFlags skips loading and DisplayLoadErrors builds its
      /// message without logging it.
      /// </summary>
      public static bool RTTrendControlMode
      {
         get
         {
            return m_RTTrendControlMode;
         }
         set
         {
            m_RTTrendControlMode = value;
         }
      }

      public static bool UsesNeutralStyleLanguage
      {
         get
         {
            return m_bUsesNeutralStyleLanguage;
         }
      }

      /// <summary>
      /// Fixed to "en" regardless of the flags that SetLanguageFlags sets.
      /// </summary>
      public static string FallbackLanguage
      {
         get
         {
            return "en";
         }
      }
      #endregion

      #region public methods

      /// <summary>
      /// Method to update the 'styleName' for corresponding the new locale of language
      /// and also set the corresponding aaRetrievalStyle enum.
      /// </summary>
      /// <param name="oldLanguage"></param>
      /// <param name="newLanguage"></param>
      /// <param name="styleName"></param>
      /// <param name="styleEnum"></param>
      public static void GetStyle(string oldLanguage, string newLanguage, ref string styleName, ref aaRetrievalStyle styleEnum)
      {
         // Custom is the starting result. It survives for a null name, for the Custom name, for an
         // unloaded document and for an unmatched name, which is also emptied.
         styleEnum = aaRetrievalStyle.Custom;

         if (styleName == null)
            return;

         //Temporarily change the current UI culture
         CultureInfo saveCulture = CultureInfo.CurrentUICulture;
         CultureInfo currentOldCulture = null;
         try
         {
             currentOldCulture = new CultureInfo(oldLanguage);
         }
         catch (Exception ex)
         {
             Diagnostics.Logger.LogError("Creating new CultureInfo failed with message: " + ex.ToString());
             // An unknown old-language name falls back to the current UI culture, so the
             // comparisons below use the current strings.
             currentOldCulture = saveCulture;
         }
         // The UI culture is switched only around the two localizer lookups, so the Custom and App
         // names are fetched under the old language. It is restored before any comparison.
         System.Threading.Thread.CurrentThread.CurrentUICulture = currentOldCulture;

         //For custom and app retrieval style we don't get the style from xml, but from our resource file instead
         string CustomRetrievalStyle = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
         string AppRetrievalStyle = s_localizer.GetString("aaTrend_AppRetrievalStyle");

         System.Threading.Thread.CurrentThread.CurrentUICulture = saveCulture;

         //For custom and app retrieval style we don't get the style from xml, but from our resource file instead
         if (String.Compare(CustomRetrievalStyle, styleName, StringComparison.OrdinalIgnoreCase) == 0)
         {
            // A matched Custom or App name comes back as the string for the current UI culture.
            styleName = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
            return;
         }
         else if (String.Compare(AppRetrievalStyle, styleName, StringComparison.OrdinalIgnoreCase) == 0)
         {
            styleEnum = aaRetrievalStyle.AppSetting;
            styleName = s_localizer.GetString("aaTrend_AppRetrievalStyle");
            return;
         }

         if (ValidStyles == false)
         {
            // Without loaded styles, every name other than App degrades to Custom, in both the
            // name and the enum.
            styleName = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
            return;
         }

         if (m_XmlDocument == null)
         {
            // With no document the loaded flag is reset, the name is left unchanged and the enum
            // stays Custom.
            m_bValidStylesLoaded = false;
            return;
         }

         if (m_XmlNamespaceManager == null)
         {
            m_XmlNamespaceManager = new XmlNamespaceManager(m_XmlDocument.NameTable);
            if (m_XmlNamespaceManager == null)
            {
               Diagnostics.Logger.LogTrace("Failed to create instance of class XmlNamespaceManager");
               return;
            }
            m_XmlNamespaceManager.AddNamespace("aa", "urn:retrievalstyle-schema");
         }

         XmlElement root = m_XmlDocument.DocumentElement;
         string xpath = "//aa:styleName[@locale=\"" + oldLanguage + "\"]";

         foreach (XmlNode node in root.SelectNodes(xpath, m_XmlNamespaceManager))
         {
            if (String.Compare(styleName, node.InnerXml, StringComparison.OrdinalIgnoreCase) == 0)
            {
               foreach (XmlNode node2 in node.SelectNodes("../*", m_XmlNamespaceManager))
               {
                  if (String.Compare(node2.LocalName, "styleName", StringComparison.OrdinalIgnoreCase) == 0)
                  {
                     XmlAttributeCollection attributes = node2.Attributes;
                     if (attributes.Count > 0 && String.Compare(attributes["locale"].Value.ToString(), newLanguage, StringComparison.OrdinalIgnoreCase) == 0)
                     {
                        if (UserDefinedStyleExists)
                        {
                           if (GetUserDefinedStyle(node2.InnerXml))
                           {
                              styleEnum = aaRetrievalStyle.UserDefined;
                           }
                           else
                              styleEnum = aaRetrievalStyle.XMLDefined;
                        }
                        else
                           styleEnum = aaRetrievalStyle.XMLDefined;

                        styleName = node2.InnerXml;
                        return;
                     }
                  }
               }
            }
         }
         // With no translation found, the name is emptied and the enum stays Custom, so callers
         // can tell that the lookup missed.
         styleName = "";
      }

      /// <summary>
      /// Method used to get the localized styles from xml doc
      /// for a given language and server.
      /// </summary>
      /// <param name="language"></param>
      /// <param name="minVersion"></param>
      /// <param name="itemLevel"></param>
      /// <returns></returns>
      public static aaStringObjectPair[] ServeStyleList(string language, int minVersion, bool itemLevel)
      {
         ArrayList list = new ArrayList();
         string customString = "";
         string appString = "";

         try
         {
            // The localized Custom and App labels fall back to fixed English text when the
            // resource is empty or the lookup throws, so the list never gets an empty label from
            // them.
            customString = s_localizer.GetString("aaTrend_CustomRetrievalStyle");
            if (customString.Length == 0)
            {
               customString = "Custom";
            }
         }
         catch (Exception ex)
         {
            Diagnostics.Logger.LogError("Custom retrieval style string missing: " + ex.ToString());
            customString = "Custom";
         }

         appString = "";
         try
         {
            appString = s_localizer.GetString("aaTrend_AppRetrievalStyle");
            if (appString.Length == 0)
            {
               appString = "Style selected at option level";
            }
         }
         catch (Exception ex)
         {
            Diagnostics.Logger.LogError("Style selected at option level missing: " + ex.ToString());
            appString = "Style selected at option level";
         }

         // Refreshed on every call, and only when a document exists, so GetStyles tags styles
         // against the current document's Custom nodes and UserDefinedQuery is updated first.
         UserDefinedStyleExists = m_XmlDocument != null && UserDefinedQueryAvailable();
         if (GetStyles(language, minVersion, ref list, itemLevel))
         {
            // Check if the style list contains custom query strings already
            bool customFound = false;

            int cnt = 0;
            // At item level an App entry is appended unless a listed style already shows the same
            // text, compared ignoring case.
            if (itemLevel)
            {
               // Add the 'Setting selected at option level' style in item level for all versions of Server >= 2.0
               cnt = 0;
               while (cnt < list.Count && !customFound)
               {
                  if (String.Compare(((aaStringObjectPair)list[cnt]).DisplayString, appString, StringComparison.OrdinalIgnoreCase) == 0)
                  {
                     customFound = true;
                  }
                  ++cnt;
               }
               if (!customFound)
               {
                  list.Add(new aaStringObjectPair(appString, aaRetrievalStyle.AppSetting));
               }
            }

            // Next add the custom query parameter string
            cnt = 0;
            customFound = false;
            // The Custom entry is appended last unless a listed style already shows that text. For
            // example, styles [A, B] at item level become [A, B, App, Custom].
            while (cnt < list.Count && !customFound)
            {
               if (String.Compare(((aaStringObjectPair)list[cnt]).DisplayString, customString, StringComparison.OrdinalIgnoreCase) == 0)
               {
                  customFound = true;
               }
               ++cnt;
            }

            if (!customFound)
            {
               list.Add(new aaStringObjectPair(customString, aaRetrievalStyle.Custom));
            }
         }
         else
         {
            // When GetStyles returns false, the list is App (at item level only) followed by
            // Custom.
            if (itemLevel)
            {
               list.Add(new aaStringObjectPair(appString, aaRetrievalStyle.AppSetting));
            }
            list.Add(new aaStringObjectPair(customString, aaRetrievalStyle.Custom));
         }

         // We need to return values to the combobox, which
         // which are of array type.
         int count = list.Count;
         // Copied into a typed array for the combo box; the order is kept.
         aaStringObjectPair[] styles = new aaStringObjectPair[count];
         for (int i = 0; i < count; ++i)
         {
            aaStringObjectPair pair = (aaStringObjectPair)list[i];
            styles[i] = pair;
         }
         return (styles);
      }

      /// <summary>
      /// gets parameter list for a given style
      /// </summary>
      /// <param name="styleName">name of the style (localized)</param>
      /// <param name="language">localized language</param>
      /// <param name="minVersion">minimum version</param>
      /// <param name="querySpan">query span in seconds</param>
      /// <param name="parameterList">parameter list</param>
      /// <returns>returns true on success</returns>
      public static bool GetParameterList(string styleName,
                                          string language,
                                          int minVersion,
                                          TimeSpan querySpan,
                                          aaTagType tagType,
                                          ref ArrayList parameterList)
      {
         // A null list returns false. Otherwise the list is cleared first, so a false return
         // carries entries only when an exception stops the loop partway.
         if (parameterList == null)
         {
            return false;
         }

         parameterList.Clear();

         if (ValidStyles == false)
         {
            // Validation failed earlier
            return (false);
         }

         if (m_XmlDocument == null)
         {
            m_bValidStylesLoaded = false;
            return (false);
         }

         if (m_XmlNamespaceManager == null)
         {
            m_XmlNamespaceManager = new XmlNamespaceManager(m_XmlDocument.NameTable);
            if (m_XmlNamespaceManager == null)
            {
               Diagnostics.Logger.LogWarning("Failed to create instance of class XmlNamespaceManager");
               return (false);
            }
            m_XmlNamespaceManager.AddNamespace("aa", "urn:retrievalstyle-schema");
         }

         XmlNode root = m_XmlDocument.DocumentElement;
         string version = minVersion.ToString(CultureInfo.InvariantCulture) + ".0";
         // Uses the same locale and version selection as GetStyles, so only names that
         // ServeStyleList could list are matched here.
         string xpath = "//aa:retrievalStyle[@minVersion=\"" + version + "\"][@enabled=\"true\"]/aa:styleName[@locale=\"" + language + "\"]";
         if (minVersion > 8)
         {
            xpath = "//aa:retrievalStyle[@enabled=\"true\"]/aa:styleName[@locale=\"" + language + "\"]";
         }

         try
         {
            foreach (XmlNode styleName_Node in root.SelectNodes(xpath, m_XmlNamespaceManager))
            {
               // Case insensitive comparison. Return (0) if equal.
               if (String.Compare(styleName_Node.InnerXml, styleName, StringComparison.OrdinalIgnoreCase) == 0)
               {
                  xpath = "../aa:duration";
                  // Under the first styleName that matches, sibling durations are tried in
                  // document order, and the first whose minSpan is no larger than querySpan
                  // supplies every parameter set. For example, with minSpan 1 day and then 1 hour
                  // and a 3-hour span, the first is skipped and the second is used. If none
                  // qualifies, the method returns false.
                  foreach (XmlNode duration_node in styleName_Node.SelectNodes(xpath, m_XmlNamespaceManager))
                  {
                     XmlAttributeCollection attrib_coll = duration_node.Attributes;
                     if (attrib_coll.Count > 0)
                     {
                        // minSpan is an xsd:duration string such as PT1H, and a malformed value
                        // throws into the outer catch.
                        TimeSpan minSpan = XmlConvert.ToTimeSpan(attrib_coll["minSpan"].Value);
                        if (querySpan >= minSpan)
                        {
                           xpath = "./*";
                           foreach (object o in duration_node.SelectNodes(xpath, m_XmlNamespaceManager))
                           {
                              XmlAttributeCollection param_attrib_coll = ((XmlNode)o).Attributes;
                              if (param_attrib_coll.Count > 0)
                              {
                                 string tagType_Attrib = param_attrib_coll["tagType"].Value;
                                 // A child applies when its tagType is exactly All
                                 // (case-sensitive) or names the given tag type ignoring case.
                                 // Each child that applies adds one parameter set.
                                 if (tagType_Attrib.CompareTo("All") == 0 || String.Compare(tagType_Attrib, tagType.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                                 {
                                    // Summary is an exact, case-sensitive match; any other source
                                    // value means no summary.
                                    bool bSummary = param_attrib_coll["source"].Value.CompareTo("Summary") == 0;
                                    aaRetrievalMode enmRetrieval = aaRetrievalMode.aaRoundTrip;

                                    string retrieveModeChar = param_attrib_coll["retrievalMode"].Value;
                                    bool found = false;
                                    // Steps through aaRetrievalMode by integer value, starting at
                                    // aaRoundTrip, until a member name matches the attribute
                                    // ignoring case. If the compare fails at the end value (aaNone
                                    // above version 9, aaMinActualAvgMaxMin otherwise), the mode
                                    // is reset to aaRoundTrip, so an unknown name gives
                                    // aaRoundTrip.
                                    while (found == false)
                                    {
                                       if (String.Compare(retrieveModeChar, enmRetrieval.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                                          found = true;
                                       else
                                       {
                                          if (minVersion > 9)
                                          {
                                             if (enmRetrieval == aaRetrievalMode.aaNone)
                                             {
                                                enmRetrieval = aaRetrievalMode.aaRoundTrip;
                                                found = true;
                                             }
                                             else
                                                enmRetrieval = (aaRetrievalMode)(int)enmRetrieval + 1;
                                          }
                                          else
                                          {
                                             if (enmRetrieval == aaRetrievalMode.aaMinActualAvgMaxMin)
                                             {
                                                enmRetrieval = aaRetrievalMode.aaRoundTrip;
                                                found = true;
                                             }
                                             else
                                                enmRetrieval = (aaRetrievalMode)(int)enmRetrieval + 1;
                                          }
                                       }
                                    }

                                    aaStateCalculation enmState = aaStateCalculation.aaEnableChecking;
                                    // Above version 9, a mode of aaNone starts state checking as
                                    // disabled. The stateCalc search below starts from that value,
                                    // so only names at or after it in the enum can match.
                                    if (minVersion > 9 && enmRetrieval.Equals(aaRetrievalMode.aaNone))
                                       enmState = aaStateCalculation.aaDisableChecking;

                                    // Get StateCalc
                                    retrieveModeChar = param_attrib_coll["stateCalc"].Value;
                                    // Above version 9, "*" means disabled checking and an
                                    // unmatched name ends at aaNone. At 9 or below, "*" means
                                    // aaNotApplicable and an unmatched name ends there. Both
                                    // searches step upward from the starting value.
                                    if (minVersion > 9)
                                    {
                                       if (String.Compare(retrieveModeChar, "*", StringComparison.OrdinalIgnoreCase) == 0)
                                          enmState = aaStateCalculation.aaDisableChecking;
                                       else
                                       {
                                          found = false;
                                          while (found == false)
                                          {
                                             if (String.Compare(retrieveModeChar, enmState.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                                                found = true;
                                             else
                                             {
                                                if (enmState == aaStateCalculation.aaNone)
                                                   found = true;
                                                else
                                                   enmState = (aaStateCalculation)(int)enmState + 1;
                                             }
                                          }
                                       }
                                    }
                                    else
                                    {
                                       if (String.Compare(retrieveModeChar, "*", StringComparison.OrdinalIgnoreCase) == 0)
                                          enmState = aaStateCalculation.aaNotApplicable;
                                       else
                                       {
                                          found = false;
                                          while (found == false)
                                          {
                                             if (String.Compare(retrieveModeChar, enmState.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                                                found = true;
                                             else
                                             {
                                                if (enmState == aaStateCalculation.aaNotApplicable)
                                                   found = true;
                                                else
                                                   enmState = (aaStateCalculation)(int)enmState + 1;
                                             }
                                          }
                                       }
                                    }

                                    // resolution, pixels and movingAverageValues must be xsd
                                    // integers. A bad or missing attribute throws, and the catch
                                    // below logs it and returns false.
                                    int res = XmlConvert.ToInt32(param_attrib_coll["resolution"].Value);
                                    int pixels = XmlConvert.ToInt32(param_attrib_coll["pixels"].Value);
                                    int tSmoothingValues = XmlConvert.ToInt32(param_attrib_coll["movingAverageValues"].Value);

                                    aaRetrievalParameters aarp = new aaRetrievalParameters(bSummary,
                                                                                           enmRetrieval,
                                                                                           enmState,
                                                                                           res,
                                                                                           pixels,
                                                                                           tSmoothingValues);
                                    parameterList.Add(aarp);
                                 }
                              }
                           }
                           // A chosen duration that produces no parameter set for this tag type
                           // counts as failure.
                           if (parameterList.Count == 0)
                           {
                              return false;
                           }
                           return (true);
                        }
                     }
                  }
                  return (false);
               }
            }
         }
         catch (Exception ex)
         {
            Diagnostics.Logger.LogError(ex.ToString());
            return (false);
         }
         // Reached when no styleName matched: true is returned with an empty list.
         return (true);
      }
      #endregion

      #region private methods

      /// <summary>
      /// Runs for each schema read, compile or document validation problem during LoadAndValidate.
      /// It appends the message for DisplayLoadErrors and clears the flag that each load step
      /// checks.
      /// </summary>
      private static void ValidationCallback(Object sender, ValidationEventArgs e)
      {
         // Only records the error; the success flag is set back to true at the start of each
         // load.
         m_ValidationErrorList.Add(e.Message);
         m_bValidationSuccess = false;
      }
      #endregion
   }
}
