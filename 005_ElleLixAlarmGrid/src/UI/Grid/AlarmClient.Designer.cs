using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using ElleLix.AlarmGrid.Common;
using ElleLix.HistClient.Database;
using ElleLix.AlarmGrid.Entity;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.Visualization.GraphicLibraryPublic;
using ElleLix.Visualization.SQLPORT;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.UI.PropertyControl;
using ElleLix.AlarmGrid.UI.Grid.GridManager;

using AlarmMgrDataProviderCOM;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.Shared.Util;

namespace ElleLix.AlarmGrid.UI.Grid
{
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo
    {
        #region XML Loader and Serializer

        private bool LoadThirdSortColumn(XmlNode sortNode)
        {
           
            if (sortNode != null)
            {
                XmlNode colNode = sortNode.Attributes.GetNamedItem(XMLColumn);
                if (colNode != null)
                {
                    Column column = m_ColumnsManager.GetColumnByName(colNode.Value);
                    if (column != null && column.IsVisible&&
                        string.Compare(SortColumn_Internal.First, colNode.Value, true, System.Globalization.CultureInfo.CurrentCulture) != 0
                        && string.Compare(SortColumn_Internal.Second, colNode.Value, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
                    {
                        SortColumn_Internal.Third = colNode.Value;
                    }
                    else
                    {
                        MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("ColumnDetails_SortColumns", sortNode.Name));
                        return false;
                    }
                }
                colNode = sortNode.Attributes.GetNamedItem(XMLAttributeSort);
                if (colNode != null)
                {
                    if (string.Compare(colNode.Value, SortOrderDescending, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        SortOrder.Third = true;
                    }
                }
                return true;
            }

            return false;
        }

        private bool LoadSecondSortColumn(XmlNode sortNode)
        {

            if (sortNode != null)
            {
                XmlNode colNode = sortNode.Attributes.GetNamedItem(XMLColumn);
                if (colNode != null)
                {
                    Column column = m_ColumnsManager.GetColumnByName(colNode.Value);
                    if (column != null && column.IsVisible &&
                        string.Compare(SortColumn_Internal.First, colNode.Value, true, System.Globalization.CultureInfo.CurrentCulture) != 0)
                    {
                        SortColumn_Internal.Second = colNode.Value;
                    }
                    else
                    {
                        MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("ColumnDetails_SortColumns", sortNode.Name));
                        return false;
                    }
                }
                colNode = sortNode.Attributes.GetNamedItem(XMLAttributeSort);
                if (colNode != null)
                {
                    if (string.Compare(colNode.Value, SortOrderDescending, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        SortOrder.Second = true;
                    }
                }
                return true;
            }

            return false;
        }


        private bool LoadFirstSortColumn(XmlNode sortNode)
        {
            if (sortNode != null)
            {
                XmlNode colNode = sortNode.Attributes.GetNamedItem(XMLColumn);
                if (colNode != null)
                {
                    Column column = m_ColumnsManager.GetColumnByName(colNode.Value);
                    if (column != null && column.IsVisible)
                    {
                        SortColumn_Internal.First = colNode.Value;
                    }
                    else
                    {                        
                        column = m_ColumnsManager.GetFirstVisibleColumn();
                        if (column != null)
                        {
                            SortColumn_Internal.First = column.OriginalDisplayName;
                        }
                        else
                        {                            
                            MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("ColumnDetails_SortColumns", sortNode.Name));
                            return false;
                        }
                    }
                }
                colNode = sortNode.Attributes.GetNamedItem(XMLAttributeSort);
                if (colNode != null)
                {
                    if (string.Compare(colNode.Value, SortOrderDescending, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                    {
                        SortOrder.First = true;
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// Load the column list  to be sorted on initial loading
        /// </summary>
        private void LoadXMLSortColumns(XmlNode node)
        {
            if (node != null)
            {
                XmlNode sortNode = node.SelectSingleNode(XMLElementSorting);
                if (sortNode != null)
                {
                    // load first column
                    if (LoadFirstSortColumn(sortNode.SelectSingleNode(XMLElementFirstSort)))
                    {
                        // second column
                        if (LoadSecondSortColumn(sortNode.SelectSingleNode(XMLElementSecondSort)))
                        {
                            // third column
                            if (LoadThirdSortColumn(sortNode.SelectSingleNode(XMLElementThirdSort)))
                            {
                                // fourth column
                                LoadFourthSortColumn(sortNode.SelectSingleNode(XMLElementFourthSort));
                            }
                        }
                    }
                }
            }

        }

        private void SaveXMLSortColumns(XmlDocument doc, XmlNode node)
        {
            // save column list
            XmlNode sortList = node.AppendChild(doc.CreateElement(XMLElementSorting));
            XmlNode sortNode = null;
            XmlAttribute attribute = null;

            // first sort
            if (!string.IsNullOrEmpty(SortColumn_Internal.First))
            {
                sortNode = sortList.AppendChild(doc.CreateElement(XMLElementFirstSort));
                // Column
                attribute = doc.CreateAttribute(XMLColumn);
                attribute.Value = SortColumn_Internal.First;
                sortNode.Attributes.SetNamedItem(attribute);
                // Sort order
                attribute = doc.CreateAttribute(XMLAttributeSort);
                attribute.Value = (SortOrder.First ? SortOrderDescending : SortOrderAscending);
                sortNode.Attributes.SetNamedItem(attribute);
            }
            // second sort
            if (!string.IsNullOrEmpty(SortColumn_Internal.Second))
            {
                sortNode = sortList.AppendChild(doc.CreateElement(XMLElementSecondSort));
                // Column
                attribute = doc.CreateAttribute(XMLColumn);
                attribute.Value = SortColumn_Internal.Second;
                sortNode.Attributes.SetNamedItem(attribute);
                // Sort order
                attribute = doc.CreateAttribute(XMLAttributeSort);
                attribute.Value = (SortOrder.Second ? SortOrderDescending : SortOrderAscending);
                sortNode.Attributes.SetNamedItem(attribute);
            }
            // third sort
            if (!string.IsNullOrEmpty(SortColumn_Internal.Third))
            {
                sortNode = sortList.AppendChild(doc.CreateElement(XMLElementThirdSort));
                // Column
                attribute = doc.CreateAttribute(XMLColumn);
                attribute.Value = SortColumn_Internal.Third;
                sortNode.Attributes.SetNamedItem(attribute);
                // Sort order
                attribute = doc.CreateAttribute(XMLAttributeSort);
                attribute.Value = (SortOrder.Third ? SortOrderDescending : SortOrderAscending);
                sortNode.Attributes.SetNamedItem(attribute);
            }
            // fourth sort
            if (!string.IsNullOrEmpty(SortColumn_Internal.Fourth))
            {
                sortNode = sortList.AppendChild(doc.CreateElement(XMLElementFourthSort));
                // Column
                attribute = doc.CreateAttribute(XMLColumn);
                attribute.Value = SortColumn_Internal.Fourth;
                sortNode.Attributes.SetNamedItem(attribute);
                // Sort order
                attribute = doc.CreateAttribute(XMLAttributeSort);
                attribute.Value = (SortOrder.Fourth ? SortOrderDescending : SortOrderAscending);
                sortNode.Attributes.SetNamedItem(attribute);
            }
        }

        /// <summary>
        /// Serialize the column and store the xml node for future resquest.
        /// </summary>
        /// <param name="doc">XML document</param>
        /// <param name="node">XML Node</param>
        private void SaveXMLColumnList(XmlDocument doc, XmlNode node)
        {
            List<Column> cols = m_ColumnsManager.GetColumnList();
            if (bRetrieveUsingREST && cols.Count == BuildDefaultColumnList().Count)
            {
                cols.AddRange(RESTColumns);
                m_ColumnsManager.AddColumnListToContext(cols);
            }
            int count = cols.Count;
            if (cols != null && count > 0)
            {
                XmlNode eachNode;
                XmlNode colNode;
                Column column;

                // save column list
                XmlNode columnList = node.AppendChild(doc.CreateElement(XMLElementColumns));
                for (int i = 0; i < count; i++)
                {
                    column = cols[i];
                    if (column != null &&
                        !column.ColumnName.Equals("AlarmID", System.StringComparison.CurrentCultureIgnoreCase) &&
                        !column.ColumnName.Equals("InAlarm", System.StringComparison.CurrentCultureIgnoreCase) &&
                        !column.ColumnName.Equals("AckState", System.StringComparison.CurrentCultureIgnoreCase))
                    {
                        eachNode = columnList.AppendChild(doc.CreateElement(XMLColumn)); // "Column"
                        XmlNode originNameNode = doc.CreateAttribute(XMLAttributeOriginalName);
                        originNameNode.Value = column.ColumnName;
                        eachNode.Attributes.SetNamedItem(originNameNode);

                        // DisplayName
                        colNode = eachNode.AppendChild(doc.CreateElement(XMLElementDisplayName));
                        colNode.InnerText = column.DisplayName;
                        // IsVisible
                        colNode = eachNode.AppendChild(doc.CreateElement(XMLElementIsVisible));
                        colNode.InnerText = column.IsVisible.ToString();
                        // Width
                        colNode = eachNode.AppendChild(doc.CreateElement(XMLElementWidth));
                        colNode.InnerText = column.Width.ToString(System.Globalization.CultureInfo.CurrentCulture);
                    }
                }
            }
        }

        /// <summary>
        /// Load Xml and create column array
        /// </summary>
        /// <param name="node"></param>
        /// <returns>returns a list of columns</returns>
        private object LoadXMLColumnList(XmlNode node)
        {
            if (node == null) { return null; }

            List<Column> originalCols = m_ColumnsManager.GetColumnList();
            int count = originalCols.Count;

            Hashtable h = new Hashtable();
            Hashtable hColumnsInXMLFile = new Hashtable();

            for (int i = 0; i < count; i++)
            {
                Column cloneColumn = originalCols[i].Clone() as Column;
                h.Add(cloneColumn.OriginalDisplayName, cloneColumn);
                hColumnsInXMLFile.Add(cloneColumn.OriginalDisplayName, false);
            }


            List<Column> orderedColumns = null;
            if (h.Count > 0)
            {
                orderedColumns = new List<Column>();
                XmlNode columnList = node.SelectSingleNode(XMLElementColumns);
                if (columnList != null)
                {
                    List<string> displayNameList = new List<string>();
                    foreach (XmlNode eachNode in columnList)
                    {
                        if (eachNode != null)
                        {
                            XmlNode originalName = eachNode.Attributes.GetNamedItem(XMLAttributeOriginalName);
                            Column col = h[StringUtil.GetLocalizationString(originalName.Value)] as Column;
                            if (col != null)
                            {
                                XmlNode child = null;
                                if (eachNode != null)
                                {
                                    child = eachNode.SelectSingleNode(XMLElementDisplayName);
                                    if (child != null)
                                    {
                                        bool noDuplicateDisplayName = false;
                                        string displayName = child.InnerText.Trim();
                                        if (displayName.Length > 0)
                                        {
                                            if (displayNameList.Count > 0)
                                            {
                                                noDuplicateDisplayName = displayNameList.Contains(displayName);
                                            }
                                            if (!noDuplicateDisplayName)
                                            {
                                                col.DisplayName = displayName;
                                                displayNameList.Add(col.DisplayName);
                                            }
                                            else
                                            {
                                                MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("ColumnDetails_DisplayName", displayName));
                                            }
                                        }
                                    }
                                    child = eachNode.SelectSingleNode(XMLElementIsVisible);
                                    if (child != null)
                                    {
                                        bool isVisible = true;
                                        if (bool.TryParse(child.InnerText, out isVisible))
                                        {
                                            col.IsVisible = isVisible;
                                        }
                                    }
                                    child = eachNode.SelectSingleNode(XMLElementWidth);
                                    if (child != null)
                                    {
                                        int width = 100;
                                        if (int.TryParse(child.InnerText, out width))
                                        {
                                            col.Width = width;

                                        }
                                    }
                                    orderedColumns.Add(col);
                                    hColumnsInXMLFile[col.OriginalDisplayName] = true;
                                }
                            }
                        }
                    }
                }

                // Use the default settings if column doesn't exist in XML file
                foreach (string key in hColumnsInXMLFile.Keys)
                {
                    if (!(bool)hColumnsInXMLFile[key]
                        && string.Compare(key, "AlarmID", true,
                            System.Globalization.CultureInfo.CurrentCulture) != 0)
                    {
                        orderedColumns.Add(h[key] as global::ElleLix.AlarmGrid.Entity.Configuration.Column);
                    }
                }
                if (orderedColumns.Count > 0)
                {
                    orderedColumns.Add(h["AlarmID"] as Column);
                }

            }

            return orderedColumns;
        }

        #endregion

        #region AlarmMgrDataProvider COM Events Handlers

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                isShutdown = true;
                // stop inTouch.ini watcher
                m_bInTouchIniWatcherDisposed = true;
                StopTimer();

                if (components != null)
                {
                    components.Dispose();
                }
            }
            if (m_runtimetable != null)
            {
                m_runtimetable.Clear();
                m_runtimetable.Dispose();
                m_runtimetable = null;
            }
            if (m_runtimeFilteredtable != null)
            {
                m_runtimeFilteredtable.Clear();
                m_runtimeFilteredtable.Dispose();
                m_runtimeFilteredtable = null;
            }
            if (m_backupTable != null)
            {
                m_backupTable.Clear();
                m_backupTable.Dispose();
                m_backupTable = null;
            }
            if (m_bindedtable != null)
            {
                m_bindedtable.Dispose();
                m_bindedtable = null;
            }
            try
            {
                if (m_InTouchIniWatcher != null)
                {
                    m_InTouchIniWatcher.EnableRaisingEvents = false;
                    m_InTouchIniWatcher.Changed -= new FileSystemEventHandler(InTouchIni_OnChanged);
                    m_InTouchIniWatcher.Dispose();
                    m_InTouchIniWatcher = null;
                }
            }
            catch (Exception e)
            {
                MessageUtil.LogTraceMessage("AlarmClient::InTouchIni_OnChanged:" + e.Message);
            }

            if (contextMenu != null)
            {
                contextMenu.Dispose();
                contextMenu = null;
            }
            if (alarmProvider != null)
            {
                if (isAlarmProviderSubscribed)
                {
                    alarmProvider.GetActiveAlarmsCompleted -= new AlarmMgrDataProviderCOM.GetActiveAlarmsCompletedEventHandler(alarmProvider_GetActiveAlarmsCompleted);
                    alarmProvider.GetAlarmChangesCompleted -= new AlarmMgrDataProviderCOM.GetAlarmChangesCompletedEventHandler(alarmProvider_GetAlarmChangesCompleted);
                    DeSubscribe();
                }
                alarmProvider = null;
            }


            if (m_ExpressionDataList != null)
            {
                try
                {
                    // UnSubscribe all Expressions
                    for (int i = 0, count = m_ExpressionDataList.Count; i < count; i++)
                    {
                        m_ExpressionDataList[i].Dispose();
                        m_ExpressionDataList[i] = null;
                    }
                    // Clean list after Unsubscribe
                    m_ExpressionDataList.Clear();
                    m_ExpressionDataList = null;
                }
                catch (Exception ex)
                {
                    MessageUtil.LogErrorMessage(StringUtil.GetErrorMessage("Error_UnSubscribe_Expression", ex.Message));
                }
            }
            if (sqlAlarmProvider != null)
            {
                sqlAlarmProvider.Dispose();
                sqlAlarmProvider = null;
            }
            if (this.staAlarmStatusBar != null)
            {
                this.staAlarmStatusBar.StatusBar_RequaryEvent -= new System.EventHandler(this.StatusBar_Requary);

            }
            if (grdEAC != null)
            {
                this.grdEAC.BeforeRowRegionScroll -= new BeforeRowRegionScrollEventHandler(this.grdEAC_BeforeRowRegionScroll);
                this.grdEAC.AfterSelectChange -= new AfterSelectChangeEventHandler(this.grdEAC_AfterSelectChange);
                this.grdEAC.AfterColPosChanged -= new AfterColPosChangedEventHandler(this.grdEAC_AfterColPosChanged);
                this.grdEAC.AfterRowRegionScroll -= new RowScrollRegionEventHandler(this.grdEAC_AfterRowRegionScroll);
                this.grdEAC.AfterSortChange -= new BandEventHandler(this.grdEAC_AfterSortChange);
                this.ultraDataSource1.CellDataRequested -= new CellDataRequestedEventHandler(this.ultraDataSource1_CellDataRequested);
                this.ultraDataSource1.InitializeRowsCollection -= new InitializeRowsCollectionEventHandler(this.ultraDataSource1_InitializeRowsCollection);
                this.grdEAC.AfterRowFilterChanged -= new AfterRowFilterChangedEventHandler(grdEAC_AfterRowFilterChanged);

            }
            if (this.AlarmColor != null)
            {
                this.AlarmColor.ColorEvent -= new Action.ColorEventHandler(this.ColorChanged);
                this.AlarmColor.Dispose();
            }
            
            if (this.m_EventColor != null)
            {
                this.m_EventColor.ColorEvent -= new Action.ColorEventHandler(this.ColorChanged);
                this.m_EventColor.Dispose();
                this.m_EventColor = null;
            }
            if (this.m_HeadingColor != null)
            {
                this.m_HeadingColor.ColorEvent -= new Action.ColorEventHandler(this.ColorChanged);
                this.m_HeadingColor.Dispose();
                this.m_HeadingColor = null;
            }


            this.Resize -= new System.EventHandler(this.AlarmControlGrid_Resize);
            if (columnsDetailsControl != null)
            {
                columnsDetailsControl.Dispose();
                columnsDetailsControl = null;
            }
           
            base.Dispose(disposing);
        }

        #endregion
    }
}
