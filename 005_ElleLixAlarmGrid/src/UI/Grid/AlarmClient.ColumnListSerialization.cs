/*
 * Exposes the alarm grid control's lazily built helper objects and a scripting surface that mostly
 * forwards to gridMgr. It also saves and restores parts of the control's configuration in two
 * forms. XML routines write and read column lists, database connection settings and time-range
 * settings as child elements or attributes. Binary routines wrap a BinaryFormatter payload in an
 * Int32 length prefix on an IBinaryWriter or IBinaryReader. Column lists end up in
 * m_ColumnsManager, while loaded pickers and databases replace TimeSelector and Database or are
 * returned to the caller. Every binary read passes through a nested binder that rejects any type
 * outside an allowed set before it is created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

using ElleLix.HistClient.UI;

using ElleLix.AlarmGrid.Common.Util;

using ElleLix.AlarmGrid.UI.Grid.Methods;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.Shared.Util;

using ElleLix.Visualization.GraphicLibraryPublic;
using Infragistics.Win.UltraWinGrid;

using SortOrder = ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder;
using ContextMenu = ElleLix.AlarmGrid.UI.Grid.Properties.ContextMenu;

namespace ElleLix.AlarmGrid.UI.Grid
{
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl
    {
        #region Properties

        /// <summary>
        /// Built on first read with this control as its owner. Assigning null does not leave the
        /// property empty: the next read builds a fresh default instance.
        /// </summary>
        [ElleLix.AlarmGrid.Common.Util.NeedSerialize("AlarmControlGrid.SortOrder")]
        [Browsable(false)]
        public SortOrder SortOrder
        {
            get
            {
                if (m_SortOrder == null)
                {
                    m_SortOrder = new SortOrder(this);
                }
                return m_SortOrder;
            }
            set
            {
                m_SortOrder = value;
            }
        }

        /// <summary>
        /// Built on first read around gridMgr and this control. The XML and binary loaders below
        /// replace it through this setter with a picker they build themselves.
        /// </summary>
        [Browsable(false)]
        public TimeRangePicker TimeSelector
        {
            get
            {
                if (m_TimeRangePicker == null)
                {
                    m_TimeRangePicker = new TimeRangePicker(gridMgr, this);
                }
                return m_TimeRangePicker;
            }
            set
            {
                m_TimeRangePicker = value;
            }
        }

        /// <summary>
        /// Built on first read with no arguments. Assigning null makes the next read create a new
        /// default menu.
        /// </summary>
        [ElleLix.AlarmGrid.Common.Util.NeedSerialize("AlarmControlGrid.ContextMenu")]
        [Browsable(false)]
        public ContextMenu ContextMenu
        {
            get
            {
                if (m_ContextMenu == null)
                {
                    m_ContextMenu = new ContextMenu();
                }
                return m_ContextMenu;
            }
            set
            {
                m_ContextMenu = value;
            }
        }

        /// <summary>
        /// Read-only and created on first access around gridMgr, then reused. Shelve, Unshelve,
        /// Favorites, Hide, Select, Toggle and Show below follow the same pattern, so each exists
        /// at most once per control after first use.
        /// </summary>
        [Browsable(false)]
        public ElleLix.AlarmGrid.UI.Grid.Methods.Ack Ack
        {
            get
            {
                if (m_Ack == null)
                {
                    m_Ack = new ElleLix.AlarmGrid.UI.Grid.Methods.Ack(gridMgr);
                }
                return m_Ack;
            }
        }
        
        [Browsable(false)]
        public ElleLix.AlarmGrid.UI.Grid.Methods.Shelve Shelve
        {
            get
            {
                if (m_Shelve == null)
                {
                    m_Shelve = new ElleLix.AlarmGrid.UI.Grid.Methods.Shelve(gridMgr);
                }
                return m_Shelve;
            }
        }

        [Browsable(false)]
        public ElleLix.AlarmGrid.UI.Grid.Methods.Unshelve Unshelve
        {
            get
            {
                if (m_Unshelve == null)
                {
                    m_Unshelve = new ElleLix.AlarmGrid.UI.Grid.Methods.Unshelve(gridMgr);
                }
                return m_Unshelve;
            }
        }

        [Browsable(false)]
        public ElleLix.AlarmGrid.UI.Grid.Methods.Favorite Favorites
        {
            get
            {
                if (m_Favorites == null)
                {
                    m_Favorites = new ElleLix.AlarmGrid.UI.Grid.Methods.Favorite(gridMgr);
                }
                return m_Favorites;
            }
        }
        
        [Browsable(false)]
        public ElleLix.AlarmGrid.UI.Grid.Methods.Hide Hide
        {
            get
            {
                if (m_Hide == null)
                {
                    m_Hide = new ElleLix.AlarmGrid.UI.Grid.Methods.Hide(gridMgr);
                }
                return m_Hide;
            }
        }

        [Browsable(false)]
        public ElleLix.AlarmGrid.UI.Grid.Methods.Select Select
        {
            get
            {
                if (m_Select == null)
                {
                    m_Select = new ElleLix.AlarmGrid.UI.Grid.Methods.Select(gridMgr);
                }
                return m_Select;
            }
        }

        [Browsable(false)]
        public ElleLix.AlarmGrid.UI.Grid.Methods.Toggle Toggle
        {
            get
            {
                if (m_Toggle == null)
                {
                    m_Toggle = new ElleLix.AlarmGrid.UI.Grid.Methods.Toggle(gridMgr);
                }
                return m_Toggle;
            }
        }
        
        [Browsable(false)]
        public ElleLix.AlarmGrid.UI.Grid.Methods.Show Show
        {
            get
            {
                if (m_Show == null)
                {
                    m_Show = new ElleLix.AlarmGrid.UI.Grid.Methods.Show(gridMgr);
                }
                return m_Show;
            }
        }

        #endregion

        #region Interface

        /// <summary>
        /// Like most interface methods in this region, this does nothing but delegate to gridMgr.
        /// FreezeDisplay, Requery, UnSelectAll and SelectAll add logic of their own.
        /// </summary>
        public void AboutBox()
        {
            gridMgr.AboutBox();
        }

        public void Connect()
        {
            gridMgr.Connect();
        }

        public void Disconnect()
        {
            gridMgr.Disconnect();
        }

        public void FreezeDisplay(Int32 freeze)
        {
            // Maps the integer to a flag, so any value of 1 or more freezes the display and 0 or
            // any negative value unfreezes it. For example, 2 gives true and -1 gives false.
            gridMgr.FreezeDisplay(freeze >= 1);
        }

        public String GetItem(int rowNumber, String ColumnName)
        {
            return gridMgr.GetItem(rowNumber, ColumnName);
        }

        public String GetLastError()
        {
            return gridMgr.GetLastError();
        }

        public String GetSelectedItem(String columnName)
        {
            return gridMgr.GetSelectedItem(columnName);
        }

        public void MoveWindow(String option, Int32 repeat)
        {
            gridMgr.MoveWindow(option, repeat);
        }

        public void Requery()
        {
            // A ClientMode of 2 or less requeries through gridMgr, and any higher mode reconnects
            // instead. For example, mode 3 calls Connect.
            if (ClientMode <= 2)
                gridMgr.Requery();
            else
                gridMgr.Connect();
        }

        public void RunQuery(String QueryFilterName, bool ApplyAsFilter)
        {
            gridMgr.RunQuery(QueryFilterName, ApplyAsFilter);
        }

        public void RunQueryFromFile(String QueryFilterFileName, String QueryFilterName, bool ApplyAsFilter)
        {
            gridMgr.RunQueryFromFile(QueryFilterFileName, QueryFilterName, ApplyAsFilter);
        }
        public void LoadQueryFilterFile(String QueryFilterFileName, String OverrideOptions)
        {
            gridMgr.LoadQueryFilterFile(QueryFilterFileName, OverrideOptions);
        }

        public void Reset()
        {
            gridMgr.Reset();
        }

        public void ResetSortCriteria()
        {
            gridMgr.ResetSortCriteria();
        }

        public void SetSort(Int32 ColumnIndex)
        {
            gridMgr.SetSort(ColumnIndex);
        }

        public bool SetSortCriteria(String sortString)
        {
            return gridMgr.SetSortCriteria(sortString);
        }

        public void UnHideAll()
        {
            gridMgr.UnHideAll();
        }

        public void UnSelectAll()
        {
            // In the distributed-alarm case, selection lives in m_HideAlarmManager entries rather
            // than in each row's Selected flag. Otherwise the code clears the flag on each grid
            // row directly.
            if (IsDistributeAlarm())
            {
                var count = grdEAC.Rows.Count;
                // The flag argument is 0, the start is 0 and the count is the current grid row
                // count, so every row currently in the grid is covered.
                m_HideAlarmManager.SelectAlarmEntry(0x0, 0, count);
                // Runs after the manager update, so the rebind reads the new selection state.
                m_AlarmControlGrid.RebindForSelect();
                // The null-conditional calls let this run even when the tracked selection lists
                // were never created.
                m_previousSelectedRows?.Clear();
                m_apiSelectedRows?.Clear();
            }
            else
            {
                foreach (UltraGridRow row in grdEAC.Rows)
                {
                    row.Selected = false;
                }
            }
        }

        public void SelectAll()
        {
            // Mirrors UnSelectAll with a different flag over the same full row range. It leaves
            // the tracked selection lists untouched.
            if (IsDistributeAlarm())
            {
                var count = grdEAC.Rows.Count;
                short flag = 0x21;
                m_HideAlarmManager.SelectAlarmEntry(flag, 0, count);
                m_AlarmControlGrid.RebindForSelect();
            }
            else
            {
                foreach (UltraGridRow row in grdEAC.Rows)
                {
                    row.Selected = true;
                }
            }
        }
        #endregion

        #region XML File Save and Load
        /// <summary>
        /// Writes each column as a child element named ColumnNode_ plus its index, and records the
        /// total in the ColumnNum attribute. The XML LoadColumnList needs both: it loops ColumnNum
        /// times and accepts child i only if its name ends in that same index.
        /// </summary>
        private void SaveColumnList(XmlDocument doc, XmlElement node)
        {
            List<ElleLix.AlarmGrid.Entity.Configuration.Column> columns = m_ColumnsManager.GetColumnList();
            // The REST merge is decided by count alone. If the default list has 12 columns and the
            // manager returns 12, the REST columns are appended; with 13 they are not.
            if (bRetrieveUsingREST)
            {
                // subscribing from RESTAPI - which means we also merge the columns from RESTAPI as well
                // only when the columns from query filter is default
                if (columns.Count == BuildDefaultColumnList().Count)
                {
                    columns.AddRange(RESTColumns);
                    // Pushes the merged list back to the manager, so the live column context
                    // matches what gets saved.
                    m_ColumnsManager.AddColumnListToContext(columns);
                }
            }
            node.SetAttribute("ColumnNum", columns.Count.ToString());
            for (int i = 0; i < columns.Count; i++)
            {
                XmlElement childNode = doc.CreateElement("ColumnNode_" + i.ToString());

                XmlElement nodeElement = doc.CreateElement("ColumnName");
                nodeElement.InnerText = columns[i].ColumnName;
                childNode.AppendChild(nodeElement);

                nodeElement = doc.CreateElement(XMLElementDisplayName);
                nodeElement.InnerText = columns[i].DisplayName;
                childNode.AppendChild(nodeElement);

                nodeElement = doc.CreateElement(XMLElementIsVisible);
                nodeElement.InnerText = columns[i].IsVisible.ToString();
                childNode.AppendChild(nodeElement);

                nodeElement = doc.CreateElement("Order");
                nodeElement.InnerText = columns[i].Order.ToString();
                childNode.AppendChild(nodeElement);

                nodeElement = doc.CreateElement(XMLElementWidth);
                nodeElement.InnerText = columns[i].Width.ToString();
                childNode.AppendChild(nodeElement);

                nodeElement = doc.CreateElement("Type");
                // Type is written as its enum name, which the loader maps back by comparing
                // against fixed names.
                nodeElement.InnerText = columns[i].Type.ToString();
                childNode.AppendChild(nodeElement);

                nodeElement = doc.CreateElement("OriginalDisplayName");
                nodeElement.InnerText = columns[i].OriginalDisplayName;
                childNode.AppendChild(nodeElement);
                node.AppendChild(childNode);
            }
        }

        /// <summary>
        /// Element-based format. Password and UserID pass through DesCryptogram.Encryption with
        /// DesKeyValue, and the other values are stored as plain text. LoadDataBase matches
        /// children by name, so the order of the appends below does not matter when reading.
        /// </summary>
        private void SaveDataBase(XmlDocument doc, XmlElement node)
        {
            XmlElement nodeAuthentication = doc.CreateElement("Authentication");
            nodeAuthentication.InnerText = Database.Authentication;
            XmlElement nodeDataBaseName = doc.CreateElement("DataBaseName");
            nodeDataBaseName.InnerText = Database.Name;
            XmlElement nodePassword = doc.CreateElement(m_xmlAtt_Password);
            nodePassword.InnerText = DesCryptogram.Encryption(Database.Password, DesCryptogram.DesKeyValue, false);
            XmlElement nodeServerName = doc.CreateElement(m_xmlAtt_ServerName);
            nodeServerName.InnerText = Database.ServerName;
            XmlElement nodeUserID = doc.CreateElement("UserID");
            nodeUserID.InnerText = DesCryptogram.Encryption(Database.UserID, DesCryptogram.DesKeyValue, false);

            node.AppendChild(nodeAuthentication);
            node.AppendChild(nodeDataBaseName);
            node.AppendChild(nodePassword);
            node.AppendChild(nodeServerName);
            node.AppendChild(nodeUserID);
        }

        /// <summary>
        /// Checks every child by name and ignores unknown ones. If a name repeats, the last one
        /// wins. Password and UserID are decrypted and then converted with FromBinaryToText. The
        /// result is returned rather than assigned to Database, so the caller decides whether to
        /// apply it.
        /// </summary>
        private Database LoadDataBase(XmlElement node)
        {
            Database database = new Database(this);
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes[i].Name == "Authentication")
                {
                    database.Authentication = node.ChildNodes[i].InnerText;
                }
                else if (node.ChildNodes[i].Name == "DataBaseName")
                {
                    database.Name = node.ChildNodes[i].InnerText;
                }
                else if (node.ChildNodes[i].Name == m_xmlAtt_Password)
                {
                    database.Password = DesCryptogram.FromBinaryToText(DesCryptogram.Decryption(node.ChildNodes[i].InnerText, DesCryptogram.DesKeyValue, true));
                }
                else if (node.ChildNodes[i].Name == m_xmlAtt_ServerName)
                {
                    database.ServerName = node.ChildNodes[i].InnerText;
                }
                else if (node.ChildNodes[i].Name == "UserID")
                {
                    database.UserID = DesCryptogram.FromBinaryToText(DesCryptogram.Decryption(node.ChildNodes[i].InnerText, DesCryptogram.DesKeyValue, true));
                }
            }
            return database;
        }

        // new version, which uses attributes rather than elements
        private void SaveDataBaseXML(XmlDocument doc, XmlElement node)
        {
            XmlAttribute authentication = doc.CreateAttribute(m_xmlAttr_AuthenticationType);
            authentication.Value = Database.Authentication;
            node.Attributes.SetNamedItem(authentication);

            if (!string.IsNullOrEmpty(Database.ServerName))
            {
                XmlAttribute serverName = doc.CreateAttribute(m_xmlAtt_ServerName);
                serverName.Value = Database.ServerName;
                node.Attributes.SetNamedItem(serverName);
            }

            XmlAttribute dataBaseName = doc.CreateAttribute(m_xmlAtt_DatabseName);
            dataBaseName.Value = Database.Name;
            node.Attributes.SetNamedItem(dataBaseName);

            // save the bRetrieveUsingREST flag
            if (RetrieveUsingREST)
            {
                XmlAttribute bRetrieveUsingREST = doc.CreateAttribute(m_xmlAtt_usingREST);
                bRetrieveUsingREST.Value = "True";
                node.Attributes.SetNamedItem(bRetrieveUsingREST);
            }
        }

        // new version, which uses attributes rather than elements
        private void LoadDataBaseXML(XmlNode nodeIn)
        {
            Database database = new Database(this);
            XmlNode authenticationType = nodeIn.Attributes.GetNamedItem(m_xmlAttr_AuthenticationType);
            if (authenticationType != null && !string.IsNullOrEmpty(authenticationType.Value))
            {
                database.Authentication = authenticationType.Value;
            }

            XmlNode node = nodeIn.Attributes.GetNamedItem(m_xmlAtt_DatabseName);
            if (node != null)
            {
                database.Name = node.Value;
            }
            node = nodeIn.Attributes.GetNamedItem(m_xmlAtt_ServerName);
            if (node != null && !string.IsNullOrEmpty(node.Value))
            {
                database.ServerName = node.Value;
            }
            node = nodeIn.Attributes.GetNamedItem(m_xmlAtt_UserName);
            if (node != null && !string.IsNullOrEmpty(node.Value))
            {
                database.UserID = node.Value;
            }
            node = nodeIn.Attributes.GetNamedItem(m_xmlAtt_Password);
            if (node != null && !string.IsNullOrEmpty(node.Value))
            {
                XmlNode nodeTemp = nodeIn.Attributes.GetNamedItem(m_xmlAtt_Encrypted);
                // bool.Parse accepts only true or false (any case); any other text throws. When
                // the Encrypted attribute is missing or false, the password text is used as
                // stored.
                if (nodeTemp != null && bool.Parse(nodeTemp.Value))
                {
                    database.Password = DesCryptogram.FromBinaryToText(DesCryptogram.Decryption(node.Value, DesCryptogram.DesKeyValue, true));
                }
                else
                {
                    database.Password = node.Value;
                }
                // Trim removes NUL characters from both ends, so "abc\0\0" becomes "abc".
                database.Password = database.Password.Trim('\0');
            }

            node = nodeIn.Attributes.GetNamedItem(m_xmlAtt_Domain);
            if (node != null && !string.IsNullOrEmpty(node.Value))
            {
                Domain = node.Value;
            }

            // Any non-empty value turns REST retrieval on, even the text "False". Nothing here
            // ever turns it off.
            node = nodeIn.Attributes.GetNamedItem(m_xmlAtt_usingREST);
            if (node != null && !string.IsNullOrEmpty(node.Value))
            {
                RetrieveUsingREST = true;
            }

            Database = database;
        }

        /// <summary>
        /// A TimeDuration of 0 marks a custom span. That span is saved under the custom-duration
        /// element as an XmlConvert ISO 8601 duration: 5400000 ms becomes "PT1H30M". Any other
        /// TimeDuration is saved as the aaTimeRangeEnumeration name of that value.
        /// </summary>
        private void SaveTimeRangerPickerXML(XmlDocument doc, XmlElement node)
        {
            // save duration

            XmlElement nodeChild = doc.CreateElement(m_xmlElm_Duration);
            TimeRangePicker timeRangePicker = TimeSelector;
            if (timeRangePicker.TimeDuration == 0)
            {
                // custom duration
                nodeChild = doc.CreateElement(m_xmlElm_CustomDuration);
                TimeSpan customDurationTS = TimeSpan.FromMilliseconds(timeRangePicker.DurationMS);
                nodeChild.InnerText = XmlConvert.ToString(customDurationTS);
            }
            else
            {
                // time-range enumeration
                aaTimeRangeEnumeration timeRangeEnumerationValue = (aaTimeRangeEnumeration)timeRangePicker.TimeDuration;
                // An integer with no matching enum member prints as its number. Enum.Parse in the
                // loader also accepts numeric text.
                nodeChild.InnerText = timeRangeEnumerationValue.ToString();
            }
            node.AppendChild(nodeChild);

            // historical mode: save end time
            if (!m_UpdateToCurrentTime)
            {
                XmlElement endTimeNode = doc.CreateElement(m_xmlElm_EndTime);

                DateTime endTime;
                // Parses the picker's EndDate string into a DateTime so it can be written in the
                // fixed sortable pattern below, independent of the display culture.
                Util.GetCultureDate(TimeSelector.EndDate, out endTime);

                endTimeNode.InnerText = endTime.ToString("yyyy-MM-dd'T'HH:mm:ss");
                node.AppendChild(endTimeNode);
            }
        }

        /// <summary>
        /// Builds a new picker and, at the end, installs it as TimeSelector. If an EndTime element
        /// is present, m_UpdateToCurrentTime is cleared; if it is absent, the flag is set. The
        /// duration element wins over the custom-duration element, which is read only when the
        /// first is missing. When neither exists, the picker keeps its constructor defaults.
        /// </summary>
        private void LoadTimeRangerPickerXML(XmlNode nodeIn)
        {
            TimeRangePicker timeRange = new TimeRangePicker(this.GridManager, this);
            XmlNode childNode = nodeIn.SelectSingleNode(m_xmlElm_EndTime);
            if (childNode != null)
            {
                DateTime endTime;
                Util.GetCultureDate(childNode.InnerText, out endTime);

                m_UpdateToCurrentTime = false;
                // The parsed end time is turned back into a string with the current culture's
                // default format before SetEndTime receives it.
                timeRange.SetEndTime(endTime.ToString());
            }
            else
            {
                m_UpdateToCurrentTime = true;
            }

            childNode = nodeIn.SelectSingleNode(m_xmlElm_Duration);
            if (childNode != null)
            {
                // Enum.Parse throws for text that is neither a member name nor a number.
                timeRange.TimeDuration = (int)Enum.Parse(typeof(aaTimeRangeEnumeration), childNode.InnerText);
            }
            else
            {
                childNode = nodeIn.SelectSingleNode(m_xmlElm_CustomDuration);
                if(childNode != null)
                {
                    TimeSpan customDuration = XmlConvert.ToTimeSpan(childNode.InnerText);
                    timeRange.DurationMS = customDuration.TotalMilliseconds;
                }
            }
            TimeSelector = timeRange;
        }

        /// <summary>
        /// Element-based format that stores the picker's strings as held. DurationMS is written
        /// with the current culture's number format and TimeDuration as an integer.
        /// LoadTimeRangerPicker reads these same element names back.
        /// </summary>
        private void SaveTimeRangerPicker(XmlDocument doc, XmlElement node)
        {
            XmlElement nodeStartTime = doc.CreateElement("StartTime");
            nodeStartTime.InnerText = TimeSelector.StartDate;
            node.AppendChild(nodeStartTime);

            XmlElement endTimeNode = doc.CreateElement(m_xmlElm_EndTime);
            endTimeNode.InnerText = TimeSelector.EndDate;
            node.AppendChild(endTimeNode);

            XmlElement nodeDurationMS = doc.CreateElement("DurationMS");
            nodeDurationMS.InnerText = TimeSelector.DurationMS.ToString();
            node.AppendChild(nodeDurationMS);

            XmlElement nodeFormat = doc.CreateElement("Format");
            nodeFormat.InnerText = TimeSelector.Format;
            node.AppendChild(nodeFormat);

            XmlElement nodeDuration = doc.CreateElement("TimeDuration");
            nodeDuration.InnerText = TimeSelector.TimeDuration.ToString();
            node.AppendChild(nodeDuration);
        }

        /// <summary>
        /// Children are applied in document order. SaveTimeRangerPicker writes TimeDuration last,
        /// so SetDuration runs after the other values for files it produced. DurationMS is parsed
        /// with Double.Parse under the current culture and written straight to the m_DurationMS
        /// field, bypassing any setter.
        /// </summary>
        private TimeRangePicker LoadTimeRangerPicker(XmlElement node)
        {
            TimeRangePicker timeRangePicker = new TimeRangePicker(this.GridManager, this);
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                if (node.ChildNodes[i].Name == "StartTime")
                {
                    timeRangePicker.SetStartTime(node.ChildNodes[i].InnerText);
                }
                else if (node.ChildNodes[i].Name == m_xmlElm_EndTime)
                {
                    timeRangePicker.SetEndTime(node.ChildNodes[i].InnerText);
                }
                else if (node.ChildNodes[i].Name == "DurationMS")
                {
                    timeRangePicker.m_DurationMS = Double.Parse(node.ChildNodes[i].InnerText);
                }
                else if (node.ChildNodes[i].Name == "Format")
                {
                    timeRangePicker.Format = node.ChildNodes[i].InnerText;
                }
                else if (node.ChildNodes[i].Name == "TimeDuration")
                {
                    timeRangePicker.SetDuration(Int32.Parse(node.ChildNodes[i].InnerText));
                }
            }
            return timeRangePicker;
        }

        #endregion

        #region V2 Serialization

        /// <summary>
        /// Copies the manager's columns into a SerializableList and serializes it with
        /// BinaryFormatter. The byte length is written before the bytes, so the reader can take
        /// exactly this block out of a shared stream.
        /// </summary>
        private void SaveColumnList(IBinaryWriter writer)
        {
            List<ElleLix.AlarmGrid.Entity.Configuration.Column> columns = m_ColumnsManager.GetColumnList();
            ElleLix.AlarmGrid.Common.Util.SerializableList<ElleLix.AlarmGrid.Entity.Configuration.Column> columnList = new ElleLix.AlarmGrid.Common.Util.SerializableList<ElleLix.AlarmGrid.Entity.Configuration.Column>();
            foreach (ElleLix.AlarmGrid.Entity.Configuration.Column column in columns)
            {
                columnList.Add(column);
            }

            MemoryStream stream1 = new MemoryStream();
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Serialize(stream1, columnList);
            byte[] data = stream1.ToArray();
            writer.Write(data.Length);
            writer.Write(data);
        }

        /// <summary>
        /// Serializes a TimeRangePicker1 snapshot filled by CloneFromTimeRangePicker, not the live
        /// picker, using the same length-prefixed block layout as the column list.
        /// </summary>
        private void SaveTimeRangePicker(IBinaryWriter writer)
        {
            MemoryStream stream1 = new MemoryStream();
            BinaryFormatter bFormatter = new BinaryFormatter();
            TimeRangePicker1 timeRangePicker1 = new TimeRangePicker1();
            timeRangePicker1.CloneFromTimeRangePicker(TimeSelector);
            bFormatter.Serialize(stream1, timeRangePicker1);
            byte[] data = stream1.ToArray();
            writer.Write(data.Length);
            writer.Write(data);
        }

        /// <summary>
        /// Reads the Int32 length and then that many bytes. If no bytes come back, it logs and
        /// returns, so TimeSelector keeps its current picker. Deserialization goes through
        /// ConfigSerializationBinder, so a disallowed type stops it with a SerializationException.
        /// </summary>
        private void LoadTimeRangePicker(IBinaryReader reader)
        {
            int length = reader.ReadInt32();
            byte[] bytes = reader.ReadBytes(length);

            if (bytes == null)
            {
                MessageUtil.LogTraceMessage("Get TimeRangePicker String, return null");
                return;
            }
            MemoryStream stream1 = new MemoryStream(bytes);
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Binder = new ConfigSerializationBinder();
            object value = bFormatter.Deserialize(stream1);

            if (value != null)
            {
                TimeRangePicker1 timeRangePicker1 = new TimeRangePicker1();
                timeRangePicker1 = value as TimeRangePicker1;
                TimeSelector = CreateTimeRangePicker(timeRangePicker1);
            }
        }

        /// <summary>
        /// Rebuilds a live picker bound to gridMgr and this control from the deserialized snapshot.
        /// DurationMS is copied into the field directly, as in LoadTimeRangerPicker.
        /// </summary>
        private TimeRangePicker CreateTimeRangePicker(TimeRangePicker1 timeRangePicker1)
        {
            TimeRangePicker timeRangePicker = new TimeRangePicker(gridMgr, this);
            timeRangePicker.SetStartTime(timeRangePicker1.StartDate);
            timeRangePicker.SetEndTime(timeRangePicker1.EndDate);
            timeRangePicker.Format = timeRangePicker1.Format;
            timeRangePicker.m_DurationMS = timeRangePicker1.DurationMS;
            // Need to do this last
            timeRangePicker.SetDuration(timeRangePicker1.TimeDuration);
            return timeRangePicker;
        }

        /// <summary>
        /// Load the column list
        /// </summary>
        /// <param name="node">element holding the column nodes</param>
        private object LoadColumnList(XmlElement node)
        {
            List<ElleLix.AlarmGrid.Entity.Configuration.Column> columns = new List<ElleLix.AlarmGrid.Entity.Configuration.Column>();
            // The count comes from the ColumnNum attribute, and Int32.Parse throws if it is
            // missing or not a number. Child i is taken only when its name is ColumnNode_i: with
            // ColumnNum 2 and the second child named ColumnNode_2, that column is skipped. Inside
            // a node, the elements may come in any order. A node with none of the known elements
            // is left out, and the list is returned typed as object.
            int nCountOfColumnList = Int32.Parse(node.GetAttribute("ColumnNum"));
            for (int i = 0; i < nCountOfColumnList; i++)
            {
                if (node.ChildNodes[i].Name == "ColumnNode_" + i.ToString())
                {
                    ElleLix.AlarmGrid.Entity.Configuration.Column schema = new ElleLix.AlarmGrid.Entity.Configuration.Column();
                    bool nodeFound = false;
                    for (int j = 0; j < node.ChildNodes[i].ChildNodes.Count; j++)
                    {
                        if (node.ChildNodes[i].ChildNodes[j].Name == "ColumnName")
                        {
                            schema.ColumnName = node.ChildNodes[i].ChildNodes[j].InnerText;
                            nodeFound = true;
                        }
                        if (node.ChildNodes[i].ChildNodes[j].Name == XMLElementDisplayName)
                        {
                            schema.DisplayName = node.ChildNodes[i].ChildNodes[j].InnerText;
                            nodeFound = true;
                        }
                        if (node.ChildNodes[i].ChildNodes[j].Name == XMLElementIsVisible)
                        {
                            // bool.Parse and int.Parse below throw on malformed text, which aborts
                            // the whole load.
                            schema.IsVisible = bool.Parse(node.ChildNodes[i].ChildNodes[j].InnerText);
                            nodeFound = true;
                        }
                        if (node.ChildNodes[i].ChildNodes[j].Name == "Order")
                        {
                            schema.Order = int.Parse(node.ChildNodes[i].ChildNodes[j].InnerText);
                            nodeFound = true;
                        }
                        if (node.ChildNodes[i].ChildNodes[j].Name == XMLElementWidth)
                        {
                            schema.Width = int.Parse(node.ChildNodes[i].ChildNodes[j].InnerText);
                            nodeFound = true;
                        }
                        if (node.ChildNodes[i].ChildNodes[j].Name == "OriginalDisplayName")
                        {
                            schema.OriginalDisplayName = node.ChildNodes[i].ChildNodes[j].InnerText;
                            nodeFound = true;
                        }
                        if (node.ChildNodes[i].ChildNodes[j].Name == "Type")
                        {
                            string strHelp = node.ChildNodes[i].ChildNodes[j].InnerText;
                            // Unrecognised type text leaves the Column's default Type, yet the
                            // node still counts as found.
                            if (strHelp == "String")
                                schema.Type = ElleLix.AlarmGrid.Common.Constants.ColumnType.String;
                            if (strHelp == "Time")
                                schema.Type = ElleLix.AlarmGrid.Common.Constants.ColumnType.Time;
                            if (strHelp == "Range")
                                schema.Type = ElleLix.AlarmGrid.Common.Constants.ColumnType.Range;
                            if (strHelp == "Numeric")
                                schema.Type = ElleLix.AlarmGrid.Common.Constants.ColumnType.Numeric;
                            // The text is compared against the m_xmlElm_Duration constant, the
                            // same one used as the duration element name.
                            if (strHelp == m_xmlElm_Duration)
                                schema.Type = ElleLix.AlarmGrid.Common.Constants.ColumnType.Duration;
                            if (strHelp == "AlarmState")
                                schema.Type = ElleLix.AlarmGrid.Common.Constants.ColumnType.AlarmState;

                             nodeFound = true;
                        }
                    }
                    if (nodeFound)
                        columns.Add(schema);
                }
            }
            return columns;
        }

        /// <summary>
        /// Reads a length-prefixed block and deserializes it through ConfigSerializationBinder. If
        /// the result is a SerializableList, its columns are copied into a plain list and handed to
        /// m_ColumnsManager; if it is any other type, nothing is added. Column names State, InAlarm
        /// and AckState are tracked case-insensitively so older saves can be upgraded.
        /// </summary>
        private void LoadColumnList(IBinaryReader reader)
        {
            int length = reader.ReadInt32();
            byte[] bytes = reader.ReadBytes(length);
            MemoryStream stream1 = new MemoryStream(bytes);
            BinaryFormatter bFormatter = new BinaryFormatter();
            bFormatter.Binder = new ConfigSerializationBinder();
            object value = bFormatter.Deserialize(stream1);

            List<ElleLix.AlarmGrid.Entity.Configuration.Column> cols = new List<ElleLix.AlarmGrid.Entity.Configuration.Column>();
            ElleLix.AlarmGrid.Common.Util.SerializableList<ElleLix.AlarmGrid.Entity.Configuration.Column> columns = new ElleLix.AlarmGrid.Common.Util.SerializableList<ElleLix.AlarmGrid.Entity.Configuration.Column>();

            if (value != null)
            {
                columns = value as ElleLix.AlarmGrid.Common.Util.SerializableList<ElleLix.AlarmGrid.Entity.Configuration.Column>;
                bool bStateExists = false;
                bool bIsOthersExists = false;
                if (columns != null)
                {
                    foreach (ElleLix.AlarmGrid.Entity.Configuration.Column column in columns)
                    {
                        cols.Add(column);
                        if (column.ColumnName.Equals("State", StringComparison.CurrentCultureIgnoreCase))
                        {
                            bStateExists = true;
                        }
                        else if (column.ColumnName.Equals("InAlarm", StringComparison.CurrentCultureIgnoreCase) ||
                            column.ColumnName.Equals("AckState", StringComparison.CurrentCultureIgnoreCase))
                            bIsOthersExists = true;
                    }

                    // Appended columns continue numbering from the loaded count. With 5 loaded
                    // columns including State, InAlarm gets order 5 and AckState order 6. Both are
                    // visible String columns with width 10.
                    int count = cols.Count;
                    // For saving earlier configurations, handle columns addition
                    if (AlarmClientLoadSave.LATEST_SERIALIZATION_VERSION > 104u &&
                        !(this.DesignMode))
                    {
                        // The two columns are added only when State exists and neither InAlarm nor
                        // AckState does, and never in design mode.
                        if (bStateExists && !bIsOthersExists)
                        {
                            cols.Add(new ElleLix.AlarmGrid.Entity.Configuration.Column("InAlarm",
                                "InAlarm", ElleLix.AlarmGrid.Common.Constants.ColumnType.String, true, 10, count++));
                            cols.Add(new ElleLix.AlarmGrid.Entity.Configuration.Column("AckState",
                                "AckState", ElleLix.AlarmGrid.Common.Constants.ColumnType.String, true, 10, count++));
                        }
                    }

                    m_ColumnsManager.AddColumnListToContext(cols);
                }
            }
        }

        // Limits the types that may be created when reading saved configuration data
        private sealed class ConfigSerializationBinder : SerializationBinder
        {
            /// <summary>
            /// Resolves the assembly-qualified name without throwing. A type that cannot be found
            /// or is not allowed raises SerializationException, which makes the Deserialize call
            /// fail instead of creating the object.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Unexpected type in configuration data: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type, so int[] passes because int is primitive. A
            /// generic type passes only if every type argument passes. Its definition is then
            /// accepted outright when it is List&lt;&gt; or Nullable&lt;&gt;, and otherwise falls
            /// through to the checks below. For example, Dictionary&lt;string,int&gt; has allowed
            /// arguments, but its definition's System.Collections.Generic namespace fails the
            /// prefix test, so it is rejected.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                {
                    return IsAllowed(type.GetElementType());
                }
                if (type.IsGenericType)
                {
                    foreach (Type arg in type.GetGenericArguments())
                    {
                        if (!IsAllowed(arg))
                        {
                            return false;
                        }
                    }
                    type = type.GetGenericTypeDefinition();
                    if (type == typeof(List<>) || type == typeof(Nullable<>))
                    {
                        return true;
                    }
                }
                // Besides primitives and enums, only a handful of framework value types and string
                // are accepted, plus types whose namespace begins with the grid's own root
                // namespace under an ordinal, case-sensitive comparison.
                return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime) ||
                    type == typeof(TimeSpan) || type == typeof(decimal) || type == typeof(Guid) ||
                    (type.Namespace != null && type.Namespace.StartsWith("ElleLix.AlarmGrid", StringComparison.Ordinal));
            }
        }
        #endregion
    }
}
