/*
 * Persists the alarm grid's configuration to XML and loads it back, and handles the host's
 * lifecycle and undo/redo callbacks. Save builds one root element with sections for alarm mode,
 * colors, columns and sorting, query filters, time settings and runtime behavior, then appends it
 * to the host's node. Load finds that root and passes each section that is present to its own
 * loader; a missing section leaves the current values unchanged. OnStartup creates subscriptions.
 * OnHide suspends them and sets a flag, and OnShow reactivates them, running the startup query
 * only if no hide has happened yet. Undo/redo picks a property setter by a key string.
 */
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Log;
using ElleLix.AlarmGrid.UI.UnredoEntity;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.Visualization.GraphicLibraryPublic;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Configuration;

namespace ElleLix.AlarmGrid.UI.Grid
{
    /// <summary>
    /// Alarm grid control
    /// </summary>
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo
    {
        #region Save and Load

        /// <summary>
        /// SaveRuntimeBehavior
        /// </summary>
        private void SaveRuntimeBehavior(XmlDocument doc, XmlNode nodeIn)
        {
            // When either argument is null, nothing is written and the runtime-behavior element
            // stays empty.
            if (doc == null || nodeIn == null)
            {
                return;
            }

            XmlAttribute xmlAttribute = null;
            XmlNode nodeName = null;

            // Show Column Header
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLShowHeading));
            // Each setting becomes its own child element whose text is the value's ToString(), and
            // the saved XML keeps the order of these steps.
            nodeName.InnerText = ShowHeading.ToString();

            // Show Grid Lines
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLShowGrid));
            nodeName.InnerText = ShowGrid.ToString();

            // Show status bar
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLShowStatusBar));
            nodeName.InnerText = ShowStatusBar.ToString();

            // Auto Query on Startup
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLQueryOnStartup));
            nodeName.InnerText = QueryStartup.ToString();

            // Autoscroll to new alarms
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLAutoscrollToNewAlarms));
            nodeName.InnerText = AutoScroll.ToString();

            // Hide Errors/Warnings
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLHideErrorsWarnings));
            nodeName.InnerText = HideErrors.ToString();

            // Allow Column Resizing
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLAllowColumnResizing));
            nodeName.InnerText = AllowColumnResize.ToString();

            // Retain Hidden
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLRetainHidden));
            nodeName.InnerText = RetainHidden.ToString();

            // Auto Resume
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLAutoResume));
            // The duration is formatted with the current culture, so its text depends on the
            // culture in effect when saving.
            nodeName.InnerText = AutoResumeDuration.ToString(CultureInfo.CurrentCulture);

            // Disable File Based Query
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLDisableFileBrowsing));
            nodeName.InnerText = DisableFileBrowsing.ToString();

            // Alaram Query Change At Design Time
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLAlaramQueryChangeAtDesignTime));
            nodeName.InnerText = AlaramQueryChangeAtDesignTime.ToString();

            //Save User Query Filter
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLSaveUserQueriesFilters));
            // This element carries two values: its text holds the save flag, and an attribute on
            // the same element holds the filter file path.
            nodeName.InnerText = SaveUserQueryFilter.ToString();
            xmlAttribute = doc.CreateAttribute(XMLUserQueryFilterFilePath);
            xmlAttribute.Value = UserQueryFilterFilePath;
            nodeName.Attributes.SetNamedItem(xmlAttribute);

            // Overwrite Design Time Queries and Filters
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLOverwriteDesignTimeQueriesFilters));
            nodeName.InnerText = OverwriteDesigntimeQueriesFilters.ToString();

            // Custom Query Message
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLCustomNoRecordsMsg));
            // The enabled flag goes in the element text and the message text in an attribute,
            // which keeps both under one element.
            nodeName.InnerText = NoRecordsMessage.Enabled.ToString();
            xmlAttribute = doc.CreateAttribute(XMLMessage);
            xmlAttribute.Value = NoRecordsMessage.Message;
            nodeName.Attributes.SetNamedItem(xmlAttribute);

            //Row Selection
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLRowSelection));
            nodeName.InnerText = RowSelection.ToString();

            //Ack Signature
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLRequiresAckSignature));
            // The required flag is the element text, and the min and max priorities are attributes
            // formatted with the current culture.
            nodeName.InnerText = AckSignature.Required.ToString();
            xmlAttribute = doc.CreateAttribute(XMLMinPriority);
            xmlAttribute.Value = AckSignature.MinPriority.ToString(CultureInfo.CurrentCulture);
            nodeName.Attributes.SetNamedItem(xmlAttribute);
            xmlAttribute = doc.CreateAttribute(XMLMaxPriority);
            xmlAttribute.Value = AckSignature.MaxPriority.ToString(CultureInfo.CurrentCulture);
            nodeName.Attributes.SetNamedItem(xmlAttribute);

            //Shelve Signature
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLRequiresShelveSignature));
            nodeName.InnerText = RequiresShelveSignature.ToString();

            //Context Menu
            nodeName = nodeIn.AppendChild(doc.CreateElement(XMLContextMenu));
            // The context-menu element has no text of its own; its show flag is an attribute, and
            // ContextMenu.Save then writes its own content into this same element.
            xmlAttribute = doc.CreateAttribute(XMLShowMenu);
            xmlAttribute.Value = ShowContextMenu.ToString();
            nodeName.Attributes.SetNamedItem(xmlAttribute);
            ContextMenu.Save(doc, nodeName);
        }

        /// <summary>
        /// Load method that will be called to pass the XML to the visualization object for loading.
        /// </summary>
        /// <param name="nodeIn">XML node containing the data to be loaded by the object</param>
        void IWellKnownClientControl.Load(XmlNode nodeIn)
        {
            // A null node loads nothing and keeps every current setting.
            if (nodeIn == null)
            {
                return;
            }

            // Get the "root" node corresponding to the object
            XmlNode nodeName = nodeIn.SelectSingleNode(XMLNodeName);

            // If the root node exists, retrieve the settings
            if (nodeName != null)
            {
                // Alarm Mode
                XmlNode node = nodeName.SelectSingleNode(XMLAlarmMode);
                // Alarm mode is loaded before colors because LoadColors reads m_ClientMode to
                // decide whether to read the flash flag. Reversing the order would test a stale
                // mode.
                if (node != null)
                {
                    LoadAlarmMode(node);
                }

                // Color
                node = nodeName.SelectSingleNode(AlarmColorConstant.m_xmlElm_Colors);
                if (node != null)
                {
                    LoadColors(node);
                }

                // ColumnsDetails and Sorting
                node = nodeName.SelectSingleNode(XMLColumnDetails);
                if (node != null)
                {
                    // The cast assumes LoadXMLColumnList returns a List<Column>; any other runtime
                    // type throws InvalidCastException here.
                    List<Column> columnDetailsList = (List<Column>)LoadXMLColumnList(node);
                    m_ColumnsManager.AddColumnListToContext(columnDetailsList);
                    // The result of CloneColumnList is kept in the UI context under the
                    // original-column-list key, as a separate object from the list just handed to
                    // the columns manager.
                    m_UIContext.AddParameter(ContextKey.OrigialColumnList.ToString(), m_ColumnsManager.CloneColumnList(columnDetailsList));
                    // Sort columns are read from the same element as the columns, because Save
                    // writes both into one column-details element.
                    LoadXMLSortColumns(node);
                }

                // Query/Filter Control.
                node = nodeName.SelectSingleNode(XMLQueryFilter);
                if (node != null)
                {
                    // The query/filter component reads its own element.
                    QueryFilters.Load(node);
                }

                // Load Time Format,Time Zone And Alarm Treat As Local Time Settings.
                node = nodeName.SelectSingleNode(XMLTimeSettings);
                if (node != null)
                {
                    LoadTimeSettings(node);
                }

                //RT behavior
                node = nodeName.SelectSingleNode(XMLRuntimeBehavior);
                if (node != null)
                {
                    // Runtime behavior is read last, in the same order Save writes the sections.
                    LoadRuntimeBehavior(node);
                }
            }// End of if (nodeName != null)
        }

        /// <summary>
        /// Mirrors SaveAlarmMode. It reads the mode attribute, the query text, the default ack
        /// comment, database settings and other settings, and skips any part that is absent.
        /// </summary>
        private void LoadAlarmMode(XmlNode nodeIn)
        {
            XmlNode node = nodeIn.Attributes.GetNamedItem(XMLClientMode);
            if (node != null)
            {
                // Enum.Parse matches member names case-sensitively and throws ArgumentException
                // for text that names no AlarmControlType member.
                m_ClientMode = (AlarmControlType)Enum.Parse(typeof(AlarmControlType), node.Value);
            }

            XmlNode node1 = nodeIn.SelectSingleNode(XMLAlarmQuery);
            if (node1 != null)
            {
                m_AlarmQuery = node1.InnerText;
            }

            XmlNode node2 = nodeIn.SelectSingleNode(XMLDefaultAckCommnet);
            if (node2 != null)
            {
                // An empty saved element yields an empty string here, because InnerText of an
                // element with no text is "".
                m_AckComment.DefaultValue = node2.InnerText;

                node = node2.Attributes.GetNamedItem(XMLUseDefaultAckCommnet);
                if (node != null)
                {
                    // bool.Parse accepts "True"/"False" in any letter case, as written by
                    // bool.ToString, and throws FormatException on other text.
                    m_AckComment.UseDefault = bool.Parse(node.Value);
                }
            }

            XmlNode DBNode = nodeIn.SelectSingleNode(XMLDatabaseConnectivity);
            if (DBNode != null)
            {
                LoadDataBaseXML(DBNode);
            }

            XmlNode node6 = nodeIn.SelectSingleNode(XMLOtherSettings);
            if (node6 != null)
            {
                XmlNode node7 = node6.SelectSingleNode(XMLMaximumRecords);
                if (node7 != null)
                {
                    // int.Parse uses the current culture and throws on non-numeric or out-of-range
                    // text, so a malformed maximum-records element stops the load at this point.
                    MaxDatabaseRecords = int.Parse(node7.InnerText);
                }

                XmlNode node8 = node6.SelectSingleNode(XMLTimeRange);
                if (node8 != null)
                {
                    // The time-range element sits inside the other-settings element, so it is only
                    // read when that parent exists.
                    LoadTimeRangerPickerXML(node8);
                }
            }
        }

        /// <summary>
        /// Event, heading and shelve colors each hold optional text and background children. Window
        /// color is a single color element, and alarm-specific colors are read from the same Colors
        /// node.
        /// </summary>
        private void LoadColors(XmlNode nodeIn)
        {
            XmlNode node = nodeIn.SelectSingleNode(AlarmColorConstant.m_xmlElm_EventColor);
            if (node != null)
            {
                XmlNode colorNode = node.SelectSingleNode(AlarmColorConstant.m_xmlElm_TextColor);
                if (colorNode != null)
                {
                    // GetColorFromXMLElement turns the element that CreateColorElement wrote back
                    // into a Color.
                    EventColor.ForeGround = AlarmColorConstant.GetColorFromXMLElement(colorNode);
                }
                colorNode = node.SelectSingleNode(AlarmColorConstant.m_xmlElm_BackGroundColor);
                if (colorNode != null)
                {
                    EventColor.BackGround = AlarmColorConstant.GetColorFromXMLElement(colorNode);
                }
            }

            node = nodeIn.SelectSingleNode(AlarmColorConstant.m_xmlElm_HeadingColor);
            if (node != null)
            {
                XmlNode colorNode = node.SelectSingleNode(AlarmColorConstant.m_xmlElm_TextColor);
                if (colorNode != null)
                {
                    HeadingColor.ForeGround = AlarmColorConstant.GetColorFromXMLElement(colorNode);
                }
                colorNode = node.SelectSingleNode(AlarmColorConstant.m_xmlElm_BackGroundColor);
                if (colorNode != null)
                {
                    HeadingColor.BackGround = AlarmColorConstant.GetColorFromXMLElement(colorNode);
                }
            }

            node = nodeIn.SelectSingleNode(AlarmColorConstant.m_xmlElm_ShelveColor);
            if (node != null)
            {
                XmlNode colorNode = node.SelectSingleNode(AlarmColorConstant.m_xmlElm_TextColor);
                if (colorNode != null)
                {
                    ShelveColor.ForeGround = AlarmColorConstant.GetColorFromXMLElement(colorNode);
                }
                colorNode = node.SelectSingleNode(AlarmColorConstant.m_xmlElm_BackGroundColor);
                if (colorNode != null)
                {
                    ShelveColor.BackGround = AlarmColorConstant.GetColorFromXMLElement(colorNode);
                }
            }

            node = nodeIn.SelectSingleNode(AlarmColorConstant.m_xmlElm_WindowColor);
            if (node != null)
            {
                // Window color has no text/background children; the color is stored directly in
                // its element, as SaveColors writes it.
                this.WindowColor = AlarmColorConstant.GetColorFromXMLElement(node);
            }

            //Load alarm specific Color
            if (m_AlarmColor != null)
            {
                // The alarm-specific colors read their own elements from the shared Colors node,
                // and this step is skipped when m_AlarmColor is null.
                m_AlarmColor.LoadXML(nodeIn);
            }

            //Load FlashUnAckAlarms flag(Only current alarms support)
            if (m_ClientMode == AlarmControlType.CurrentAlarms ||
                m_ClientMode == AlarmControlType.RecentAlarmsAndEvents)
            {
                // The flash flag is read only in CurrentAlarms or RecentAlarmsAndEvents mode, the
                // same condition under which SaveColors writes it. In other modes a stored flag is
                // ignored.
                node = nodeIn.SelectSingleNode(AlarmColorConstant.m_xmlElm_FlashUnAckAlarms);
                if (node != null)
                {
                    m_FlashUnAckAlarms = bool.Parse(node.InnerText);
                }
            }
        }
        /// <summary>
        /// Save method that will be called to allow the visualization object to save all its data in a XML format
        /// </summary>
        /// <param name="doc">The XML document</param>
        /// <param name="nodeIn">The node into which the object data should be saved</param>
        void IWellKnownClientControl.Save(XmlDocument doc, XmlNode nodeIn)
        {
            // When either argument is null, nothing is written and the host node stays unchanged.
            if (doc != null && nodeIn != null)
            {
                // Elements created by the document stay detached until appended, so sections can
                // be filled before the root element exists.
                XmlElement node = doc.CreateElement(XMLAlarmMode);
                SaveAlarmMode(doc, node);

                // Create the root element that stores the data for the object as a whole.
                XmlElement nodeName = doc.CreateElement(XMLNodeName);
                // Alarm mode is the first child of the root, ahead of colors, columns, filters,
                // time settings and runtime behavior.
                nodeName.AppendChild(node);

                XmlElement colorNode = doc.CreateElement(AlarmColorConstant.m_xmlElm_Colors);
                SaveColors(doc, colorNode);
                nodeName.AppendChild(colorNode);

                // ColumnsDetails and Sorting
                node = doc.CreateElement(XMLColumnDetails);
                // Columns and sort columns share one element, and Load reads them back from it in
                // this same order.
                SaveXMLColumnList(doc, node);
                SaveXMLSortColumns(doc, node);
                nodeName.AppendChild(node);

                // Query/Filter Control.
                node = doc.CreateElement(XMLQueryFilter);
                // The query/filter component writes its own content into the element prepared for
                // it.
                QueryFilters.Save(doc, node);
                nodeName.AppendChild(node);

                // Save Time Format,Time Zone And Alarm Treat As Local Time Settings.
                node = doc.CreateElement(XMLTimeSettings);
                SaveTimeSettingXML(doc, node);
                nodeName.AppendChild(node);

                // Save Runtime Behavior Settings.
                node = doc.CreateElement(XMLRuntimeBehavior);
                SaveRuntimeBehavior(doc, node);
                // The finished root is appended to the host node only after every section is
                // built, so the host never holds a partly filled root.
                nodeName.AppendChild(node);

                // Append the root element to the passed in node
                nodeIn.AppendChild(nodeName);
            }
        }

        /// <summary>
        /// Writes the alarm mode element that LoadAlarmMode reads: the mode as an attribute, then
        /// the query, ack comment, database and other-settings child elements.
        /// </summary>
        private void SaveAlarmMode(XmlDocument doc, XmlNode nodeIn)
        {
            XmlAttribute node = doc.CreateAttribute(XMLClientMode);
            // The enum member name is stored so that Enum.Parse in LoadAlarmMode can turn it back
            // into the mode.
            node.Value = m_ClientMode.ToString();
            nodeIn.Attributes.SetNamedItem(node);

            XmlElement elem = doc.CreateElement(XMLAlarmQuery);
            elem.InnerText = m_AlarmQuery;
            nodeIn.AppendChild(elem);

            XmlElement elem2 = doc.CreateElement(XMLDefaultAckCommnet);
            // Text is written only when the default comment is non-blank. For example, a value of
            // "   " leaves the element empty, and loading then sets DefaultValue to "".
            if (!string.IsNullOrWhiteSpace(m_AckComment.DefaultValue))
            {
                elem2.InnerText = m_AckComment.DefaultValue;
            }
            // The use-default attribute is always written, even when the comment text is omitted.
            node = doc.CreateAttribute(XMLUseDefaultAckCommnet);
            node.Value = m_AckComment.UseDefault.ToString();
            elem2.Attributes.SetNamedItem(node);
            nodeIn.AppendChild(elem2);

            //Save the database connectivity in XML format.
            XmlElement subNode = doc.CreateElement(XMLDatabaseConnectivity);
            // Database connectivity gets its own child element, which LoadAlarmMode passes to
            // LoadDataBaseXML.
            SaveDataBaseXML(doc, subNode);
            nodeIn.AppendChild(subNode);

            //Other Setttings
            XmlElement elem5 = doc.CreateElement(XMLOtherSettings);

            XmlElement elem6 = doc.CreateElement(XMLMaximumRecords);
            // Read back with int.Parse in LoadAlarmMode.
            elem6.InnerText = MaxDatabaseRecords.ToString();
            elem5.AppendChild(elem6);

            XmlElement elem7 = doc.CreateElement(XMLTimeRange);
            SaveTimeRangerPickerXML(doc, elem7);
            elem5.AppendChild(elem7);
            // Other-settings holds both maximum records and the time range, and is appended after
            // they are added.
            nodeIn.AppendChild(elem5);
        }

        /// <summary>
        /// Writes the Colors section in the layout LoadColors expects: text and background pairs
        /// for event, heading and shelve, then window color, alarm-specific colors and, in some
        /// modes, the flash flag.
        /// </summary>
        private void SaveColors(XmlDocument doc, XmlNode nodeIn)
        {
            XmlElement node = doc.CreateElement(AlarmColorConstant.m_xmlElm_EventColor);
            XmlElement colorNode = doc.CreateElement(AlarmColorConstant.m_xmlElm_TextColor);
            Color color = EventColor.ForeGround;
            AlarmColorConstant.CreateColorElement(doc, colorNode, color);
            node.AppendChild(colorNode);
            colorNode = doc.CreateElement(AlarmColorConstant.m_xmlElm_BackGroundColor);
            color = EventColor.BackGround;
            AlarmColorConstant.CreateColorElement(doc, colorNode, color);
            node.AppendChild(colorNode);
            nodeIn.AppendChild(node);

            node = doc.CreateElement(AlarmColorConstant.m_xmlElm_HeadingColor);
            colorNode = doc.CreateElement(AlarmColorConstant.m_xmlElm_TextColor);
            color = HeadingColor.ForeGround;
            AlarmColorConstant.CreateColorElement(doc, colorNode, color);
            node.AppendChild(colorNode);
            colorNode = doc.CreateElement(AlarmColorConstant.m_xmlElm_BackGroundColor);
            color = HeadingColor.BackGround;
            AlarmColorConstant.CreateColorElement(doc, colorNode, color);
            node.AppendChild(colorNode);
            nodeIn.AppendChild(node);

            node = doc.CreateElement(AlarmColorConstant.m_xmlElm_ShelveColor);
            colorNode = doc.CreateElement(AlarmColorConstant.m_xmlElm_TextColor);
            color = ShelveColor.ForeGround;
            AlarmColorConstant.CreateColorElement(doc, colorNode, color);
            node.AppendChild(colorNode);
            colorNode = doc.CreateElement(AlarmColorConstant.m_xmlElm_BackGroundColor);
            color = ShelveColor.BackGround;
            AlarmColorConstant.CreateColorElement(doc, colorNode, color);
            node.AppendChild(colorNode);
            nodeIn.AppendChild(node);

            node = doc.CreateElement(AlarmColorConstant.m_xmlElm_WindowColor);
            color = WindowColor;
            // Window color is written straight into its own element, with no text or background
            // child.
            AlarmColorConstant.CreateColorElement(doc, node, color);
            nodeIn.AppendChild(node);

            //AlarmSpecificColor
            this.AlarmColor.SaveXML(doc, nodeIn);

            //FlashUnAckAlarms Flag(Only current alarms support)
            if (m_ClientMode == AlarmControlType.CurrentAlarms ||
                m_ClientMode == AlarmControlType.RecentAlarmsAndEvents)
            {
                // Written only in CurrentAlarms or RecentAlarmsAndEvents mode, matching the
                // condition in LoadColors.
                node = doc.CreateElement(AlarmColorConstant.m_xmlElm_FlashUnAckAlarms);
                node.InnerText = m_FlashUnAckAlarms.ToString();
                nodeIn.AppendChild(node);
            }
        }

        /// <summary>
        /// set Localized Tags which will displayed in grid
        /// </summary>
        void IWellKnownClientControl.SetLocalizedContent(Dictionary<int, string> content)
        {
            // Dictionary keys are used as column indexes from 0 upward.
            if (content.Count > 0)
            {
                ConfigInformation tempConfigInfo = m_UIContext.GetParameter(ContextKey.ConfigInfo.ToString()) as ConfigInformation;
                if (tempConfigInfo != null && tempConfigInfo.ColumnList != null)
                {
                    int dicLength = content.Count;
                    int columnCount = tempConfigInfo.ColumnList.Count;
                    // Renames min(columns, entries) columns in order. For example, 3 entries and 5
                    // columns rename columns 0 to 2 and leave columns 3 and 4 unchanged. A key
                    // missing within that range throws KeyNotFoundException.
                    for (int i = 0; i < columnCount && i < dicLength; i++)
                    {
                        tempConfigInfo.ColumnList[i].DisplayName = content[i];
                    }
                    // The updated configuration is stored back under the same context key.
                    m_UIContext.AddParameter(ContextKey.ConfigInfo.ToString(), tempConfigInfo);
                    // At runtime with distributed alarms all columns are rebound; otherwise only
                    // the header is rebound.
                    if (!DesignTimeMode && IsDistributeAlarm())
                    {
                        ColumnsManager.BindColumns();
                    }
                    else
                    {
                        ColumnsManager.BindHeader(); // Need rebind the updated header for showing the copyied control whiling editing.
                    }
                }
            }
        }

        /// <summary>
        /// OnHide
        /// Client control is going to hide
        /// </summary>
        void IRuntimeEvents.OnHide()
        {
            // The flag is set before the null check, so a later OnShow skips the startup query
            // even when there are no expressions.
            m_OnHideFlag = true;

            if (m_ExpressionDataList == null)
            {
                return;
            }

            for (int i = 0; i < m_ExpressionDataList.Count; ++i)
            {
                // A handle of zero or less means the expression has no subscription, so it is
                // skipped.
                if (m_ExpressionDataList[i].SubscriptionHandle <= 0)
                {
                    continue;
                }

                Logger.GetLog().Trace("OnHide: Suspend " + m_ExpressionDataList[i].Expression.ExpressionString +
                                                           " handle=" + m_ExpressionDataList[i].SubscriptionHandle);
                m_SubscriptionService.Suspend(m_ExpressionDataList[i].SubscriptionHandle);
                // Marking the entry inactive lets OnShow find it and reactivate it.
                m_ExpressionDataList[i].IsActivated = false;
            }

            // timer3 is stopped while hidden, and OnShow enables it again.
            timer3.Enabled = false;
        }

        /// <summary>
        /// OnOwningObjectChange
        ///  Notification that the owning object has changed
        /// </summary>
        void IRuntimeEvents.OnOwningObjectChange(string newOwningObject)
        {
        }


        /// <summary>
        /// OnShow
        /// Client control is going to show(display)
        /// </summary>
        void IRuntimeEvents.OnShow()
        {
            // With no expression list, OnShow returns at once, so it runs no query and does not
            // enable timer3.
            if (m_ExpressionDataList == null)
            {
                return;
            }

            for (int i = 0; i < m_ExpressionDataList.Count; ++i)
            {
                // Entries without a subscription, and entries already active, are left alone; only
                // suspended ones are reactivated.
                if (m_ExpressionDataList[i].SubscriptionHandle <= 0 || m_ExpressionDataList[i].IsActivated)
                {
                    continue;
                }

                Logger.GetLog().Trace("OnShow: Active " + m_ExpressionDataList[i].Expression.ExpressionString +
                                                          " handle=" + m_ExpressionDataList[i].SubscriptionHandle);
                m_SubscriptionService.Activate(m_ExpressionDataList[i].SubscriptionHandle);
                m_ExpressionDataList[i].IsActivated = true;
            }

            // The query and the alarm-list lock check run only when no OnHide has happened since
            // startup. After a hide, OnShow reactivates suspended subscriptions and restarts timer3.
            if (!m_OnHideFlag)
            {
                // bFromQueryFav is true only for the duration of this StartQueryAlarms call and is
                // reset right after.
                bFromQueryFav = true;
                StartQueryAlarms(true);
                bFromQueryFav = false;
                // Check the validity of subscription.
                if (alarmProvider != null && alarmProvider.IsSubscriptionFailedDueToFailureToLockAlarmList())
                {
                    // A subscription that failed to lock the alarm list is logged as a warning,
                    // and timer4 is enabled with m_ReSubscribeAlarms set. Otherwise both are
                    // cleared.
                    MessageUtil.LogInfoMessage(EAC_Error.Warning_ReSubscribe);
                    timer4.Enabled = true;
                    m_ReSubscribeAlarms = true;
                }
                else
                {
                    timer4.Enabled = false;
                    m_ReSubscribeAlarms = false;
                }
            }
            // timer3 runs after every OnShow that gets past the null check, whether or not the
            // query ran.
            timer3.Enabled = true;
        }

        /// <summary>
        /// The client control is going to shutdown or close.
        /// </summary>
        void IRuntimeEvents.OnShutDown()
        {
            // Closing state and timers come first, then unsubscribing, then disposing, because
            // unsubscribing reads handles from list entries that are later disposed and set to
            // null.
            SetIsClosing();
            StopTimer();
            // Clearing the hide flag means a control started again runs its first-show query.
            m_OnHideFlag = false;
            isReferenceSubscribed = false;
            UnsubscribeExpressions();

            if (m_ExpressionDataList != null)
            {
                int count = m_ExpressionDataList.Count;
                for (int i = 0; i < count; ++i)
                {
                    // Each entry is disposed and its slot set to null before the list is cleared.
                    m_ExpressionDataList[i].Dispose();
                    m_ExpressionDataList[i] = null;
                }
                m_ExpressionDataList.Clear();
            }
            if (m_runtimetable != null)
            {
                m_runtimetable.Clear();
            }
            if (columnsDetailsControl != null)
            {
                columnsDetailsControl.Dispose();
                columnsDetailsControl = null;
            }
            // The ShutDown event is raised last, after all local cleanup.
            if (this.ShutDown != null)
            {
                this.ShutDown();
            }
        }

        /// <summary>
        /// Releases every positive subscription handle. One try block covers the whole loop, so an
        /// exception on one handle skips the remaining handles and is logged as an error.
        /// </summary>
        private void UnsubscribeExpressions()
        {
            if (m_ExpressionDataList != null)
            {
                try
                {
                    int count = m_ExpressionDataList.Count;
                    for (int i = 0; i < count; ++i)
                    {
                        if (m_ExpressionDataList[i].SubscriptionHandle > 0)
                        {
                            m_SubscriptionService.Unsubscribe(m_ExpressionDataList[i].SubscriptionHandle);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageUtil.LogErrorMessage(StringUtil.GetErrorMessage("Error_UnSubscribe_Expression", ex.Message));
                }
            }
        }

        /// <summary>
        /// OnStartup
        /// The client control has started up and is ready to display.
        /// </summary>
        void IRuntimeEvents.OnStartup()
        {
            // Subscriptions and the operator subscription are created only at runtime; in design
            // mode only the Startup event is raised.
            if (!DesignTimeMode)
            {
                CreateSystemSubscription("Intouch:$Operator");
                CreateSystemSubscription("Intouch:$OperatorName");
                CreateSystemSubscription("Intouch:$OperatorDomain");
                // Resetting the closing and hide flags makes the next OnShow run the startup
                // query.
                isClosing = false;
                m_OnHideFlag = false;
                SubscribeOperator();
            }

            // Raise the event and send it to the hosting container.
            if (this.Startup != null)
            {
                // Startup is raised in both design and runtime mode.
                this.Startup();
            }
        }

        /// <summary>
        /// This method will be called when Undo excutes.
        /// </summary>
        void IUndoRedo.Dispose(object property, object value)
        {
            // Keys match those used by ProcessUndoRedo and the undo entries, for example "Colors"
            // from the ColorsProperty setter. An unrecognized key disposes nothing.
            if ((string)property == XMLQueryFilter)
            {
                (value as FilterProperty).Dispose();
            }
            else if ((string)property == "Colors")
            {
                (value as ColorsProperty).Dispose();
            }
            else if ((string)property == XMLRuntimeBehavior)
            {
                (value as RuntimeBehaviorProperty).Dispose();
            }
            else if ((string)property == XMLAlarmMode)
            {
                (value as AlarmModeEntity).Dispose();
            }
            else if ((string)property == "TimeFormatAndZone")
            {
                (value as TimeFormatAndZoneEntity).Dispose();
            }
            else if ((string)property == "ColumnsDetail")
            {
                (value as ColumnsDetailEntity).Dispose();
            }
        }

        /// <summary>
        /// This method will be called when Undo or Redo excutes.
        /// </summary>
        void IUndoRedo.ProcessUndoRedo(object property, object value)
        {
            // Delete the deault filter....
            UIContext.DeleteParameter(ContextKey.TempDefaultFilter.ToString());
            // Values are applied through the property setters. The ColorsProperty setter first
            // records the current colors as a new undo entry, which is how undo and redo
            // alternate.
            if ((string)property == XMLQueryFilter)
            {
                QueryFiltersEntity = (FilterProperty)value;
            }
            else if ((string)property == "Colors")
            {
                ColorsProperty = (ColorsProperty)value;
            }
            else if ((string)property == XMLRuntimeBehavior)
            {
                RuntimeBehaviorProperty = (RuntimeBehaviorProperty)value;
            }
            else if ((string)property == XMLAlarmMode)
            {
                AlarmModeEntity = (AlarmModeEntity)value;
            }
            else if ((string)property == "TimeFormatAndZone")
            {
                TimeFormatAndZoneEntity = (TimeFormatAndZoneEntity)value;
            }
            else if ((string)property == "ColumnsDetail")
            {
                ColumnsDetailEntity = (ColumnsDetailEntity)value;
                // Only column changes need a rebind, since the grid's columns come from the
                // restored entity.
                ColumnsManager.BindColumns();
            }
            // Invalidate runs for every key, including unrecognized ones, so the control always
            // repaints.
            this.Invalidate();
        }

        #endregion

        #region Properties
        /// <summary>
        /// Color property.
        /// </summary>
        internal ColorsProperty ColorsProperty
        {
            get
            {
                // Created once on first access, then refreshed from the live color members on
                // every get. The returned object always shows the current colors, and the same
                // instance is reused.
                if (m_ColorsProperty == null)
                    m_ColorsProperty = new ColorsProperty();
                m_ColorsProperty.AlarmColor = AlarmColor;
                m_ColorsProperty.EventColor = EventColor;
                m_ColorsProperty.FlashUnAckAlarms = FlashUnAckAlarms;
                m_ColorsProperty.GridColor = GridColor;
                m_ColorsProperty.HeadingColor = HeadingColor;
                m_ColorsProperty.WindowColor = WindowColor;
                m_ColorsProperty.ShelveColor = ShelveColor;
                return m_ColorsProperty;
            }

            set
            {
                if (m_UndoService != null)
                {
                    // The current state is snapshotted through the getter and cloned before it is
                    // overwritten. The control itself is passed as the undo target, so
                    // ProcessUndoRedo later receives "Colors" and that clone.
                    m_UndoService.AddUndoRedo("Colors", this.ColorsProperty.Clone(), EAC_Description.Colors_Undo_Descrition, this);
                }
                AlarmColor = value.AlarmColor;
                EventColor = value.EventColor;
                FlashUnAckAlarms = value.FlashUnAckAlarms;
                GridColor = value.GridColor;
                HeadingColor = value.HeadingColor;
                WindowColor = value.WindowColor;
                ShelveColor = value.ShelveColor;
                // The caller's object becomes the cached instance, and its fields are overwritten
                // with live values on the next get.
                m_ColorsProperty = value;
            }
        }
        #endregion
    }
}
