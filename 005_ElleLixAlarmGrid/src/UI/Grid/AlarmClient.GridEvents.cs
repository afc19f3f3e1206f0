/*
 * Loads the AlarmClient's saved configuration from XML and handles the grid's mouse, filter, sort,
 * column-move, scroll and resize events. SetPropertyValue(XmlNode) walks the child elements and
 * turns each into a value, either through a dedicated loader or through an XmlSerializer whose
 * type comes from GetPropertyType. It then hands the value to SetPropertyValue(string, ...), which
 * assigns the matching control property. The isLoading and isBinding flags are shared with the
 * column-move and sort handlers, which do nothing while either flag is set. In distributed alarm
 * mode, the click and mouse-up handlers share the m_previousSelectedRows, m_apiSelectedRows and
 * m_FirstIndex selection state. Outside that mode, clicks on the scroll arrows page through
 * database records.
 */
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.Visualization.GraphicLibraryPublic;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using ContextMenu = ElleLix.AlarmGrid.UI.Grid.Properties.ContextMenu;
using SortOrder = ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder;

namespace ElleLix.AlarmGrid.UI.Grid
{
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo
    {

        /// <summary>
        /// Set deserverialized XMLNode to Aalarm Control Property
        /// </summary>
        /// <param name="node">xml node from the converter node.InnerXmlString</param>
        /// <param name="control">control which is validated</param>
        private void SetPropertyValue(XmlNode node, AlarmClient control)
        {
            // Set before any property is assigned so that grdEAC_AfterColPosChanged and
            // grdEAC_AfterSortChange return at once while the configuration is applied.
            isLoading = true;
            // Each child element is handled independently by its name; unknown names yield a null
            // value that the string overload ignores.
            foreach (XmlNode childNode in node.ChildNodes)
            {
                object obj;
                // The column list is produced by LoadColumnList and later given to the columns
                // manager through AddColumnListToContext.
                if (childNode.Name == "AlarmControlGrid.ColumnList")
                {
                    obj = LoadColumnList((XmlElement)childNode);
                }
                else if (childNode.Name == "AlarmControlGrid.QueryFilters")
                {
                    // An empty QueryFilters element is skipped; either way obj is null, and the
                    // string overload has no branch for this name.
                    if (childNode.ChildNodes.Count > 0)
                    {
                        XmlNode node1 = childNode.ChildNodes[0];
                        // The first Read positions the reader on node1 itself. The columns are set
                        // on the query filters before the second Read advances into the content
                        // that FavoriteFilters.ReadXml consumes, so the filters see the current
                        // column list.
                        XmlReader reader = new XmlNodeReader(node1);
                        reader.Read();
                        control.QueryFilters.SetColumns(control.ColumnsManager.GetColumnList());
                        reader.Read();
                        control.QueryFilters.FavoriteFilters.ReadXml(reader, false);
                    }
                    obj = null;
                }
                else if (childNode.Name == "AlarmControlGrid.AlarmQuery")
                {
                    // The query text is taken from the first child node of the element.
                    XmlNode node1 = childNode.ChildNodes[0];
                    obj = node1.InnerText;
                }
                else if (childNode.Name == "AlarmControlGrid.Database")
                {
                    // The Database and TimeRangePicker values come from dedicated loaders instead
                    // of GetPropertyType and the XmlSerializer.
                    obj = LoadDataBase((XmlElement)childNode);
                }
                else if (childNode.Name == "AlarmControlGrid.TimeRangePicker")
                {
                    obj = LoadTimeRangerPicker((XmlElement)childNode);
                }
                else if (childNode.Name == "AlarmControlGrid.TimeFormat")
                {
                    // Time format and time zone are applied directly here; obj stays null, and the
                    // string overload does nothing for these names.
                    control.Time.Format = childNode.InnerText;
                    obj = null;
                }
                else if (childNode.Name == "AlarmControlGrid.TimeZone")
                {
                    control.SetTimeZone(childNode.InnerText);
                    obj = null;
                }
                else
                {
                    // Every remaining name is looked up in GetPropertyType. A null type means the
                    // element is not loaded, and obj stays null.
                    Type propertyType = GetPropertyType(childNode.Name);
                    if (propertyType == null)
                    {
                        obj = null;
                    }
                    else
                    {
                        // A serializer is built for the looked-up type, for example typeof(bool)
                        // for AlarmControlGrid.ShowGrid.
                        XmlSerializer serializer = new XmlSerializer(propertyType);
                        // The parent node's optional XMLHeader attribute holds hex text. It is
                        // converted by DesCryptogram.FromHexToText and placed in front of the
                        // child's inner XML before deserializing; without the attribute, only the
                        // inner XML is read.
                        string headSTring = "";
                        if (node.Attributes["XMLHeader"] != null)
                            headSTring = DesCryptogram.FromHexToText(node.Attributes["XMLHeader"].Value);
                        StringReader st = new StringReader(headSTring + childNode.InnerXml);
                        obj = serializer.Deserialize(st);
                        st.Close();
                    }
                }
                // Every child reaches the string overload, including those with a null obj. That
                // overload only casts obj for names whose value was produced above.
                SetPropertyValue(childNode.Name, obj, control);
            }
            // Columns are bound, the status bar refreshed and the context menu items reset only
            // after all properties are assigned, so each step sees the final configuration.
            m_ColumnsManager.BindColumns();
            m_AlarmStatusManager.SetStatusBarData();
            contextMenu.ResetItems();
            // Cleared so later user column moves and sort changes are handled again.
            isLoading = false;
        }

        /// <summary>
        /// Gets the type stored for a serialized property
        /// </summary>
        /// <param name="propertyName">property</param>
        /// <returns>the property type, or null when the property is not loaded</returns>
        private static Type GetPropertyType(string propertyName)
        {
            // Maps a serialized property name to the type the XmlSerializer must produce. Names
            // handled earlier by SetPropertyValue(XmlNode), such as ColumnList, QueryFilters,
            // AlarmQuery, Database, TimeRangePicker, TimeFormat and TimeZone, are not listed here.
            switch (propertyName)
            {
                // These four properties are stored as integers; the string overload unboxes them
                // with an (int) cast.
                case "AlarmControlGrid.ClientMode":
                case "AlarmControlGrid.AutoResumeDuration":
                case "AlarmControlGrid.MaxDatabaseRecords":
                case "AlarmControlGrid.NewAlarmEventMode":
                    return typeof(int);
                // Boolean settings. The names must match the branches in SetPropertyValue(string,
                // ...) exactly, or the deserialized value is never assigned.
                case "AlarmControlGrid.AllowColumnResize":
                case "AlarmControlGrid.AutoScroll":
                case "AlarmControlGrid.FlashUnAckAlarms":
                case "AlarmControlGrid.HideErrors":
                case "AlarmControlGrid.QueryStartup":
                case "AlarmControlGrid.RetainHidden":
                case "AlarmControlGrid.ShowContextMenu":
                case "AlarmControlGrid.ShowGrid":
                case "AlarmControlGrid.ShowHeading":
                case "AlarmControlGrid.DisableQueryFilterFileButtons":
                case "AlarmControlGrid.AlaramQueryValueChange":
                case "AlarmControlGrid.ShowGroupByHeader":
                case "AlarmControlGrid.ShowStatusBar":
                case "AlarmControlGrid.UpdateToCurrentTime":
                    return typeof(bool);
                // Font, grid colour, row selection and window colour are stored as text. The two
                // colours are later converted with StringUtil.ConvertRGBToColor.
                case "AlarmControlGrid.Font":
                case "AlarmControlGrid.GridColor":
                case "AlarmControlGrid.RowSelection":
                case "AlarmControlGrid.WindowColor":
                    return typeof(string);
                // Complex settings are deserialized into their own property classes and assigned
                // as whole objects.
                case "AlarmControlGrid.NoRecordsMessage":
                    return typeof(NoRecordsMessage);
                case "AlarmControlGrid.AckComment":
                    return typeof(AckComment);
                case "AlarmControlGrid.EventColor":
                    return typeof(EventColor);
                case "AlarmControlGrid.HeadingColor":
                    return typeof(HeadingColor);
                case "AlarmControlGrid.SortColumn":
                    return typeof(SortColumn);
                case "AlarmControlGrid.SortOrder":
                    return typeof(SortOrder);
                case "AlarmControlGrid.AlarmColor":
                    return typeof(AlarmColor);
                case "AlarmControlGrid.ContextMenu":
                    return typeof(ContextMenu);
                // Any other name returns null, so that element is neither deserialized nor
                // assigned.
                default:
                    return null;
            }
        }
        /// <summary>
        /// Load properties
        /// </summary>
        /// <param name="propertyName">property</param>
        /// <param name="obj">serialized object</param>
        /// <param name="control">alarm control</param>
        private void SetPropertyValue(string propertyName, object obj, AlarmClient control)
        {
            //General properties
            if (propertyName == "AlarmControlGrid.AlarmQuery")
                control.AlarmQuery_Internal = (string)obj;
            // Each name is tested with a separate if and no else. The names are distinct, so at
            // most one assignment runs for a given call. Each cast must match the type produced
            // for that name, or the unboxing or cast throws.
            if (propertyName == "AlarmControlGrid.ClientMode")
                control.ClientMode = (int)obj;

            if (propertyName == "AlarmControlGrid.AllowColumnResize")
                control.AllowColumnResize = (bool)obj;
            if (propertyName == "AlarmControlGrid.AutoResumeDuration")
                control.AutoResumeDuration = (int)obj;
            if (propertyName == "AlarmControlGrid.AutoScroll")
                control.AutoScroll = (bool)obj;
            if (propertyName == "AlarmControlGrid.FlashUnAckAlarms")
                control.FlashUnAckAlarms = (bool)obj;
            if (propertyName == "AlarmControlGrid.Font")
                control.Font = (string)obj;
            // The colour properties receive a Color converted from the stored RGB string rather
            // than the string itself.
            if (propertyName == "AlarmControlGrid.GridColor")
                control.GridColor = StringUtil.ConvertRGBToColor((string)obj);
            if (propertyName == "AlarmControlGrid.HideErrors")
                control.HideErrors = (bool)obj;
            if (propertyName == "AlarmControlGrid.MaxDatabaseRecords")
                control.MaxDatabaseRecords = (int)obj;
            if (propertyName == "AlarmControlGrid.NewAlarmEventMode")
                control.NewAlarmEventMode = (int)obj;
            if (propertyName == "AlarmControlGrid.QueryStartup")
                control.QueryStartup = (bool)obj;
            if (propertyName == "AlarmControlGrid.RetainHidden")
                control.RetainHidden = (bool)obj;
            if (propertyName == "AlarmControlGrid.RowSelection")
                control.RowSelection = (string)obj;
            if (propertyName == "AlarmControlGrid.ShowContextMenu")
                control.ShowContextMenu = (bool)obj;
            if (propertyName == "AlarmControlGrid.ShowGrid")
                control.ShowGrid = (bool)obj;
            if (propertyName == "AlarmControlGrid.ShowHeading")
                control.ShowHeading = (bool)obj;
            // The stored name differs from the control property it sets:
            // DisableQueryFilterFileButtons sets DisableFileBrowsing.
            if (propertyName == "AlarmControlGrid.DisableQueryFilterFileButtons")
                control.DisableFileBrowsing = (bool)obj;
            // AlaramQueryValueChange sets AlaramQueryChangeAtDesignTime.
            if (propertyName == "AlarmControlGrid.AlaramQueryValueChange")
                control.AlaramQueryChangeAtDesignTime = (bool) obj;
            if (propertyName == "AlarmControlGrid.ShowGroupByHeader")
                control.ShowGroupByHeader = (bool) obj;


            if (propertyName == "AlarmControlGrid.NoRecordsMessage")
                control.NoRecordsMessage = (NoRecordsMessage)obj;
            if (propertyName == "AlarmControlGrid.ShowStatusBar")
                control.ShowStatusBar = (bool)obj;
            if (propertyName == "AlarmControlGrid.UpdateToCurrentTime")
                control.UpdateToCurrentTime = (bool)obj;
            if (propertyName == "AlarmControlGrid.WindowColor")
                control.WindowColor = StringUtil.ConvertRGBToColor((string)obj);
            // The time zone was already applied in SetPropertyValue(XmlNode) with SetTimeZone, so
            // nothing is assigned here.
            if (propertyName == "AlarmControlGrid.TimeZone")
            {
            }

            //Properties Types
            if (propertyName == "AlarmControlGrid.AckComment")
                control.AckComment = (AckComment)obj;
            // The Database object is the one built by LoadDataBase.
            if (propertyName == "AlarmControlGrid.Database")
                control.Database = (Database)obj;
            if (propertyName == "AlarmControlGrid.EventColor")
                control.EventColor = (EventColor)obj;
            if (propertyName == "AlarmControlGrid.HeadingColor")
                control.HeadingColor = (HeadingColor)obj;
            // The sort column goes through SortColumn_Internal rather than a public setter, and
            // the time range picker value is assigned to TimeSelector.
            if (propertyName == "AlarmControlGrid.SortColumn")
                control.SortColumn_Internal = (SortColumn)obj;
            if (propertyName == "AlarmControlGrid.SortOrder")
                control.SortOrder = (SortOrder)obj;
            if (propertyName == "AlarmControlGrid.TimeRangePicker")
                control.TimeSelector = (TimeRangePicker)obj;
            if (propertyName == "AlarmControlGrid.AlarmColor")
                control.AlarmColor = (AlarmColor)obj;
            if (propertyName == "AlarmControlGrid.ContextMenu")
                control.ContextMenu = (ContextMenu)obj;
            // The column list built by LoadColumnList is passed to the columns manager instead of
            // being assigned to a property.
            if (propertyName == "AlarmControlGrid.ColumnList")
                control.m_ColumnsManager.AddColumnListToContext((List<Column>)obj);
        }

        #region Events

        /// <summary>
        /// Occurs when mouse click on the client control.
        /// </summary>
        /// <param name="sender">The event source object</param>
        /// <param name="e">Related event arguments.</param>
        void grdEAC_MouseClick(object sender, MouseEventArgs e)
        {
            // Selection handling runs only at run time. OnMouseClick at the end is reached in
            // every mode.
            if (!DesignTimeMode)
            {
                // The active row is read before any branch, so Shift and Control clicks act on the
                // row the click made active.
                MouseEventArgs me = (MouseEventArgs)e;
                UltraGridRow current = null;
                current = grdEAC.ActiveRow;
                // A right-click opens the context menu at the click position, but only when
                // ShowContextMenu is set; it never changes the selection.
                if (e.Button == MouseButtons.Right)
                {
                    if (ShowContextMenu)
                    {
                        contextMenu.Show(grdEAC, e.X, e.Y);
                    }
                }
                else
                {
                    if (e.Button == MouseButtons.Left)
                    {
                        // Selection bookkeeping applies only in distributed alarm mode, and only
                        // when the click lies outside the four scroll-arrow squares of the active
                        // column scroll region.
                        if (IsDistributeAlarm())
                        {
                            if (!this.InUpRect(grdEAC.ActiveColScrollRegion.Rect, me.Location) &&
                                !this.InDownRect(grdEAC.ActiveColScrollRegion.Rect, me.Location))
                            {
                                if (!this.InLeftRect(grdEAC.ActiveColScrollRegion.Rect, me.Location) &&
                                    !this.InRightRect(grdEAC.ActiveColScrollRegion.Rect, me.Location))
                                {
                                    // Rows selected through the API are de-duplicated and merged
                                    // into the previously selected rows, so both sources count as
                                    // the current selection.
                                    if (m_apiSelectedRows != null && m_previousSelectedRows != null)
                                    {
                                        m_apiSelectedRows = m_apiSelectedRows.Distinct().ToList();
                                        foreach (var item in m_apiSelectedRows)
                                        {
                                            if (!m_previousSelectedRows.Contains(item))
                                                m_previousSelectedRows.Add(item);
                                        }
                                    }

                                    // Shift is tested before Control, so a click with both keys
                                    // held takes the Shift path.
                                    if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                                    {
                                        // With no rows selected, the stored selection and the
                                        // range anchor are reset, so the next Shift range starts
                                        // fresh.
                                        if (SelectedCount == 0)
                                        {
                                            if (m_previousSelectedRows != null)
                                            {
                                                m_previousSelectedRows.Clear();
                                                m_FirstIndex = -1;
                                            }
                                        }

                                        if (current != null)
                                        {
                                            // When no anchor exists, the last previously selected
                                            // index becomes the anchor. For example, a previous
                                            // list of [4, 9] gives m_FirstIndex 9. If the list is
                                            // empty, the anchor stays -1. Both lists are then
                                            // cleared and SelectAlarmEntry is called across the
                                            // whole record count.
                                            if ((m_previousSelectedRows != null) && (m_FirstIndex == -1))
                                            {
                                                int iRecordCount = grdEAC.Rows.Count;
                                                if (m_previousSelectedRows.Count > 0) m_FirstIndex = m_previousSelectedRows.Last();

                                                m_OldIndex = m_FirstIndex;
                                                m_previousSelectedRows.Clear();
                                                if (m_apiSelectedRows != null)
                                                {
                                                    m_apiSelectedRows.Clear();
                                                }

                                                m_HideAlarmManager.SelectAlarmEntry(0, 0, iRecordCount);
                                            }
                                            
                                           // Selects the range between the clicked row and the
                                           // anchor.
                                           SelectRowsWithShiftKey(current.Index, m_FirstIndex);
                                        }
                                    }
                                    else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                                    {
                                        // A Control click toggles the clicked index. An index
                                        // already held is removed from both lists and
                                        // SelectAlarmEntry is called with that single index as
                                        // both bounds; otherwise it is added to the previous list.
                                        if ((current != null) && (m_previousSelectedRows != null))
                                        {
                                            if (m_previousSelectedRows.Contains(current.Index))
                                            {
                                                m_previousSelectedRows.Remove(current.Index);
                                                if (m_apiSelectedRows != null)
                                                {
                                                    m_apiSelectedRows.Remove(current.Index);
                                                }
                                                int index = current.Index;
								                m_HideAlarmManager.SelectAlarmEntry(0, index, index);
                                            }
                                            else
                                            {
                                                m_previousSelectedRows.Add(current.Index);
                                            }

                                            // Any Control click drops the Shift anchor, so the
                                            // next Shift click re-derives it from the last
                                            // selected row.
                                            m_FirstIndex = -1; 
                                        }
                                    }
                                    else if ((Control.ModifierKeys & Keys.None) == 0)
                                    {
                                        m_FirstIndex = -1;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Raises the control's own MouseClick event for every click, whatever branch ran
            // above.
            this.OnMouseClick(e);
        }

        /// <summary>
        /// Occurs when mouse client control.
        /// </summary>
        /// <param name="sender">The event source object</param>
        /// <param name="e">Related event arguments.</param>
        void grdEAC_MouseUp(object sender, MouseEventArgs e)
        {
            // Mouse-up updates the selection only for left-button releases in distributed alarm
            // mode, with at least one selected grid row, and outside the scroll-arrow squares.
            MouseEventArgs me = (MouseEventArgs)e;
            
            if (e.Button == MouseButtons.Left)
            {
                if (IsDistributeAlarm())
                {
                    if (grdEAC.Selected.Rows.Count > 0)
                    {
                        if (!this.InUpRect(grdEAC.ActiveColScrollRegion.Rect, me.Location) &&
                            !this.InDownRect(grdEAC.ActiveColScrollRegion.Rect, me.Location))
                        {
                            if (!this.InLeftRect(grdEAC.ActiveColScrollRegion.Rect, me.Location) &&
                                !this.InRightRect(grdEAC.ActiveColScrollRegion.Rect, me.Location))
                            {
                                // Control is tested before Shift here, the opposite order to
                                // grdEAC_MouseClick. With both keys held, the click takes the
                                // Shift path and the mouse-up takes the Control path.
                                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                                {
                                    ControlShitfUpdateSelectedRows();
                                }
                                else if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                                {
                                    ShitfUpdateSelectedRows();
                                }
                                else if ((Control.ModifierKeys & Keys.None) == 0)
                                {
                                    if (m_previousSelectedRows != null) m_previousSelectedRows.Clear();
                                    if (m_apiSelectedRows != null) m_apiSelectedRows.Clear();
                                    UpdateSelectedRows();
                                }
                            }
                        }
                    }
                }
            }
            // The control's own MouseUp event is raised for every release.
            this.OnMouseUp(e);
        }

        /// <summary>
        /// Occurs when row filter changed.
        /// </summary>
        /// <param name="sender">The event source object</param>
        /// <param name="e">Related event arguments.</param>
        void grdEAC_AfterRowFilterChanged(object sender, AfterRowFilterChangedEventArgs e)
        {
            // Rebuilds the filtered data and returns to the first page after any column filter
            // change. Any exception is only logged, so a failed refilter leaves the grid as it was
            // at that point.
            try
            {       
                string str = string.Empty;
                // m_ColumnFilterStatus becomes true as soon as one band-0 column has at least one
                // filter condition. The paging code in grdEAC_Click also reads this flag.
                m_ColumnFilterStatus = false;

                for (int i = 0; i < GetGridEAC().DisplayLayout.Bands[0].Columns.Count; i++)
                {
                    if (GetGridEAC().DisplayLayout.Bands[0].ColumnFilters[i].FilterConditions.Count > 0)
                    {
                        m_ColumnFilterStatus = true;
                        break;
                    }
                }

                // The previous filtered table is always discarded, so a cleared filter leaves
                // m_runtimeFilteredtable null.
                if (m_runtimeFilteredtable != null)
                {
                    m_runtimeFilteredtable.Clear();
                    m_runtimeFilteredtable.Dispose();
                    m_runtimeFilteredtable = null;
                }

                // Without a runtime table there is nothing to filter or page; only the page
                // position is reset.
                if (m_runtimetable == null)
                {
                    m_currentposition = -1;
                    return;
                }

                if (m_ColumnFilterStatus)
                {
                    // DataTable.Clone copies the schema without rows, giving an empty table to
                    // collect the filtered rows into.
                    m_runtimeFilteredtable = m_runtimetable.Clone();
                    if (m_runtimeFilteredtable != null)
                    {
                        // The full runtime table is bound for a moment so the grid applies its
                        // filters to every runtime row. The filtered-in rows are copied through
                        // AddNewRow, and then m_bindedtable is bound again. BeginUpdate and
                        // SuspendRowSynchronization keep these temporary rebinds from being
                        // painted.
                        grdEAC.BeginUpdate();
                        grdEAC.SuspendRowSynchronization();
                        GetGridEAC().DataSource = m_runtimetable;
                        grdEAC.ResumeRowSynchronization();
                        grdEAC.EndUpdate();

                        UltraGridRow[] dsfilteredrows = grdEAC.Rows.GetFilteredInNonGroupByRows();

                        foreach (UltraGridRow i in dsfilteredrows)
                        {
                            DataRowView dr = (DataRowView)i.ListObject;

                            m_runtimeFilteredtable = AddNewRow(m_runtimeFilteredtable, dr.Row);
                        }

                        grdEAC.BeginUpdate();
                        grdEAC.SuspendRowSynchronization();
                        grdEAC.DataSource = m_bindedtable;
                        grdEAC.ResumeRowSynchronization();
                        grdEAC.EndUpdate();
                    }
                }

                // set default current page to first page.
                m_currentposition = -1;

                // The grid is rebound, the columns post-processed, the status bar refreshed and
                // all rows expanded only when a page was actually produced.
                if (ShowNextPageData())
                {
                    // It will rebind data to the control to update the UI
                    grdEAC.DataBind();
                    ColumnsManager.AfterDataBind();
                    m_AlarmStatusManager.SetStatusBarData();
                    grdEAC.Rows.ExpandAll(true);
                }
            }
            catch (Exception es)
            {
                MessageUtil.LogTraceMessage("Exception occured in the function grdEAC_AfterRowFilterChanged:" + es.Message.ToString());
            }
        }

        /// <summary>
        /// Occurs when row region scroll.
        /// </summary>
        /// <param name="sender">The event source object</param>
        /// <param name="e">Related event arguments.</param>
        void grdEAC_AfterRowRegionScroll(object sender, RowScrollRegionEventArgs e)
        {
            // The status bar is refreshed after scrolling only when the last visible row index is
            // above zero.
            if (m_AlarmStatusManager.GetIndexOfLastVisibleRow() > 0)
            {
                m_AlarmStatusManager.SetStatusBarData();
            }
        }
        /// <summary>
        /// A requery from the status bar reconnects through gridMgr.Connect.
        /// </summary>
        void StatusBar_Requary(object sender, EventArgs e)
        {
            gridMgr.Connect();
        }

        /// <summary>
        /// When row selection is set to "No", any selection the grid makes is undone at once.
        /// </summary>
        void grdEAC_AfterSelectChange(object sender, AfterSelectChangeEventArgs e)
        {
            if (m_RowSelection == "No")
            {
                this.UnSelectAll();
            }
        }

        /// <summary>
        /// With row selection "No", the active row is also cleared. The ActivateCell action is
        /// performed after every row activation.
        /// </summary>
        void grdEAC_AfterRowActivate(object sender, EventArgs e)
        {
            if (RowSelection == "No")
            {
                grdEAC.ActiveRow = null;
            }
            grdEAC.PerformAction(UltraGridAction.ActivateCell);
        }

        /// <summary>
        /// After a user moves a column, the stored column list is rebuilt in the grid's new visual
        /// order. The handler returns while loading or binding so that programmatic layout changes
        /// are not saved back.
        /// </summary>
        void grdEAC_AfterColPosChanged(object sender, AfterColPosChangedEventArgs e)
        {
            if (isLoading || isBinding)
            {
                return;
            }
            List<Column> columns = this.ColumnsManager.GetColumnList();
            List<Column> result=new List<Column>();
            List<Column> columns2 = new List<Column>();
            // index counts matched columns starting at 1 and supplies the Order for the InAlarm
            // and AckState columns.
            int index=1;
            HashSet<string> maps = new HashSet<string>();
            foreach (Column info in columns)
            {
                string lowerColumn = info.ColumnName.ToLower();
                foreach (UltraGridColumn c in this.grdEAC.DisplayLayout.Bands[0].Columns)
                {
                    // Matching ignores case and accepts hidden columns only when they are group-by
                    // columns. Order is the header's zero-based VisiblePosition plus one, so
                    // position 0 gives Order 1. Width is copied only for columns marked visible.
                    if ((!c.Hidden||c.IsGroupByColumn) && c.Key.ToLower().Equals(lowerColumn))
                    {
                        if (info.IsVisible)
                        {
                            info.Width = c.Width;
                        }
                        info.Order = c.Header.VisiblePosition + 1;
                        index++;
                        columns2.Add(info);
                        maps.Add(info.ColumnName);
                        break;
                    }
                }
                // A visible InAlarm or AckState column gets Order equal to the running index and
                // is added to columns2 in addition to the grid matching above.
                if (lowerColumn.Equals("InAlarm", StringComparison.InvariantCultureIgnoreCase) && info.IsVisible)
                {
                    info.Order = index;
                    columns2.Add(info);
                    maps.Add(info.ColumnName);
                    index++;
                }
                else if (lowerColumn.Equals("AckState", StringComparison.InvariantCultureIgnoreCase) && info.IsVisible)
                {
                    info.Order = index;
                    columns2.Add(info);
                    maps.Add(info.ColumnName);
                    index++;
                }
            }
            // columns2 is ordered with the Column type's own comparison.
            columns2.Sort();
            int j = 0;
            // The result keeps each non-visible column in its original slot and fills each slot of
            // a matched visible column with the next entry of sorted columns2. For example,
            // visible A and C with hidden B between them, after C is dragged in front of A,
            // becomes C, B, A. Visible columns absent from maps keep their place.
            for (int i = 0; i < columns.Count; i++)
            {
                if (!columns[i].IsVisible)
                {
                    result.Add(columns[i]);
                    continue;
                }
                
                if (maps.Contains(columns[i].ColumnName))
                {
                    if (j < columns2.Count)
                    {
                        result.Add(columns2[j]);
                        j++;
                    }
                }
                else
                {
                    result.Add(columns[i]);
                }
            }
            // The reordered list replaces the stored column list in the columns manager.
            this.ColumnsManager.AddColumnListToContext(result);
        }

        /// <summary>
        /// Records the grid's current sort as the SortColumn and SortOrder settings, and builds a
        /// sorting rule string from it. The handler returns while binding or loading.
        /// </summary>
        void grdEAC_AfterSortChange(object sender, BandEventArgs e)
        {
            if (isBinding || isLoading)
            {
                return;
            }
            var sortedColumnCount = e.Band.SortedColumns.Count;
            var sortColumnSetting = new SortColumn(null);
            var sortOrderSetting = new SortOrder();
            var sortingRule = string.Empty;
            for (int j = 0; j < sortedColumnCount; j++)
            {
                // Only the first four sorted columns (indexes 0 to 3) are recorded; any further
                // sorted columns are ignored.
                if (j > 3)
                {
                    break;
                }
                var column = e.Band.SortedColumns[j];
                if (column != null)
                {
                    bool isAscending = true;
                    switch (j)
                    {
                        case 0:
                            sortColumnSetting.First = column.Key;
                            // The order flag is true when the column's indicator is Descending,
                            // and that same flag is passed as the second argument of
                            // GenerateSortingRule.
                            sortOrderSetting.First = column.SortIndicator.Equals(SortIndicator.Descending);
                            isAscending = sortOrderSetting.First;
                            break;
                        case 1:
                            sortColumnSetting.Second = column.Key;
                            sortOrderSetting.Second = column.SortIndicator.Equals(SortIndicator.Descending);
                            isAscending = sortOrderSetting.Second;
                            break;
                        case 2:
                            sortColumnSetting.Third = column.Key;
                            sortOrderSetting.Third = column.SortIndicator.Equals(SortIndicator.Descending);
                            isAscending = sortOrderSetting.Third;
                            break;
                        case 3:
                            sortColumnSetting.Fourth = column.Key;
                            sortOrderSetting.Fourth = column.SortIndicator.Equals(SortIndicator.Descending);
                            isAscending = sortOrderSetting.Fourth;
                            break;
                        default:
                            break;
                    }

                    // Rules are joined with semicolons. For example, two sorted columns give
                    // "rule1;rule2", where each part is produced by GenerateSortingRule.
                    if (!string.IsNullOrEmpty(sortingRule))
                    {
                        sortingRule += ";";
                    }

                    sortingRule +=
                        SortingManager.GenerateSortingRule(column.Key,
                            isAscending, IsDistributeAlarm());
                }
            }

            // The freshly built settings receive this control as their ControlGrid when they have
            // none.
            this.SortColumn_Internal = sortColumnSetting;
            if (this.SortColumn_Internal.ControlGrid == null)
            {
                this.SortColumn_Internal.ControlGrid = this;
            }
            
            this.SortOrder = sortOrderSetting;
            if (this.SortOrder.ControlGrid == null)
            {
                this.SortOrder.ControlGrid = this;
            }

            // Outside distributed mode and design mode, the data is rebound only when
            // ColumnsManager.StartDataBind returns true.
            if (!IsDistributeAlarm() && !DesignMode)
            {
                if (ColumnsManager.StartDataBind())
                {
                    ReBindData();
                }
            }
            // This block is skipped only when distributed mode and design mode hold together. In
            // distributed mode, the rule and the current culture's LCID go to the alarm provider,
            // and NotifyChange receives true unless the status manager reports the view as frozen.
            // Otherwise, the columns and status bar are refreshed.
            if (!IsDistributeAlarm() || !DesignMode)
            {
                if (this.IsDistributeAlarm())
                {
                    if (alarmProvider != null)
                    {
                        alarmProvider.SFSetSortA(sortingRule, CultureInfo.CurrentCulture.LCID);
                        this.NotifyChange(!AlarmStatusManager.IsFrozen());
                    }
                }
                else
                {
                    ColumnsManager.AfterDataBind();
                    m_AlarmStatusManager.SetStatusBarData();
                }
            }
        }

        /// <summary>
        /// Occurs when a mouse buttom is clicket in the grid.
        /// </summary>
        /// <param name="sender">The event source object</param>
        /// <param name="e">Related event arguments.</param>
        void grdEAC_Click(object sender, EventArgs e)
        {
            // Paging by the scroll arrows applies only outside distributed mode and design mode,
            // and only when MaxDatabaseRecords is positive.
            if (!IsDistributeAlarm() && !DesignMode)
            {
                if (MaxDatabaseRecords > 0)
                {
                    MouseEventArgs me = (MouseEventArgs)e;
                    if (this.InUpRect(grdEAC.ActiveColScrollRegion.Rect, me.Location))
                    {
                        // The up arrow loads the previous page only when the first visible row is
                        // row 1, or when a column filter is active and the first visible row is
                        // not past 1.
                        if (AlarmStatusManager.GetIndexOfFirstVisibleRow() == 1 || 
                                (m_ColumnFilterStatus && !(AlarmStatusManager.GetIndexOfFirstVisibleRow() > 1)))
                        {
                            if (ShowPrevPageData())
                            {
                                grdEAC.DataBind();
                                ColumnsManager.AfterDataBind();
                                m_AlarmStatusManager.SetStatusBarData();
                                grdEAC.Rows.ExpandAll(true);
                            }
                        }                            
                    }
                    else if (this.InDownRect(grdEAC.ActiveColScrollRegion.Rect, me.Location))
                    {
                        // The down arrow loads the next page only when the last visible row equals
                        // the row count, or, with a column filter active and at least one
                        // filtered-in row, when the last visible row has reached the filtered-in
                        // count. For example, 50 rows with row 50 visible pages forward.
                        if (AlarmStatusManager.GetIndexOfLastVisibleRow() == grdEAC.Rows.Count ||
                                        (grdEAC.Rows.FilteredInRowCount > 0 &&
                                        (AlarmStatusManager.GetIndexOfLastVisibleRow() >= grdEAC.Rows.FilteredInRowCount &&
                                        m_ColumnFilterStatus)))
                        {
                            if (ShowNextPageData())
                            {
                                // Same refresh sequence as after a filter change: rebind,
                                // post-process the columns, update the status bar and expand all
                                // rows.
                                grdEAC.DataBind();
                                ColumnsManager.AfterDataBind();
                                m_AlarmStatusManager.SetStatusBarData();
                                grdEAC.Rows.ExpandAll(true);
                            }
                        }
                    }
                }
            }
            // The control's own Click event is raised for every click.
            this.OnClick(e);
        }

        /// <summary>
        /// When the control is Resized.
        /// </summary>
        /// <param name="sender">The event source object</param>
        /// <param name="e">Related event arguments.</param>
        void AlarmControlGrid_Resize(object sender, EventArgs e)
        {
            // The grid keeps equal margins on both sides. For example, a Width of 400 with grid
            // Left 5 gives a grid width of 390.
            grdEAC.Width = Width - grdEAC.Left * 2;
            // Fonts taller than 22 pixels make the status bar 4 pixels taller than the font;
            // otherwise its height is taken from m_columns.
            if (base.Font.Height > 22)
                staAlarmStatusBar.Height = base.Font.Height + 4;
            else
                staAlarmStatusBar.Height = m_columns;
            // The grid fills the height below its top, leaving room for the status bar only when
            // it is shown. The no-records label is sized from the grid height minus the band-0
            // header height.
            if (ShowStatusBar)
            {
                grdEAC.Height = Height - grdEAC.Top - staAlarmStatusBar.Height - 2;
                lblNoRecordMessage.Height = grdEAC.Height - staAlarmStatusBar.Height - GetGridEAC().DisplayLayout.Bands[0].Header.Height - 3;
            }
            else
            {
                grdEAC.Height = Height - grdEAC.Top - 2;
                lblNoRecordMessage.Height = grdEAC.Height - GetGridEAC().DisplayLayout.Bands[0].Header.Height - 3;
            }

            // The label is made 30 pixels narrower than the grid only when the grid is wider than
            // 30. Centring then gives (390 - 360) / 2 - 5 = 10 for a 390-pixel grid.
            if (grdEAC.Width > 30)
            {
                lblNoRecordMessage.Width = grdEAC.Width - 30;
            }
            
            lblNoRecordMessage.Left = (grdEAC.Width - lblNoRecordMessage.Width) / 2 - 5;
            // The label sits just below the column header when headings are shown, otherwise 3
            // pixels below the grid top.
            if (ShowHeading)
            {
                lblNoRecordMessage.Top = grdEAC.Top + GetGridEAC().DisplayLayout.Bands[0].Header.Height + 3;
            }
            else
            {
                lblNoRecordMessage.Top = grdEAC.Top + 3;
            }
            // The status bar is given the same resize notification so it can lay itself out after
            // its height change.
            staAlarmStatusBar.OnResize(sender, e);
        }

        /// <summary>
        /// Checks if the point is in the UpRect of the ActiveScrollRegion.
        /// </summary>
        /// <param name="rect">Rect.</param>
        /// <param name="point">Point.</param>
        /// <returns>True or false.</returns>
        private bool InUpRect(Rectangle rect, Point point)
        {
            // Tests a 17 by 17 square at the top-right corner of the region. For a region at (0,
            // 0) of size 200 by 100, the square spans x 183 to 199 and y 0 to 16.
            Rectangle upRect = new Rectangle(rect.X + rect.Width - 17, rect.Y,
                                17, 17);
            return upRect.Contains(point);
        }

        /// <summary>
        /// Checks if the point is in the DownRect of the ActiveScrollRegion.
        /// </summary>
        /// <param name="rect">Rect.</param>
        /// <param name="point">Point.</param>
        /// <returns>True or false.</returns>
        private bool InDownRect(Rectangle rect, Point point)
        {
            // The square sits 34 pixels above the region's bottom edge on the right side. For the
            // same 200 by 100 region, it starts at (183, 66).
            Rectangle downRect = new Rectangle(rect.X + rect.Width - 17, rect.Y + rect.Height - 34,
                                17, 17);
            return downRect.Contains(point);
        }

        /// <summary>
        /// Checks if the point is in the LeftRect of the ActiveScrollRegion.
        /// </summary>
        /// <param name="rect">Rect.</param>
        /// <param name="point">Point.</param>
        /// <returns>True or false.</returns>
        private bool InLeftRect(Rectangle rect, Point point)
        {
            // The square sits at the bottom-left corner. For a 200 by 100 region, it starts at (0,
            // 83).
            Rectangle leftRect = new Rectangle(rect.X, rect.Y + rect.Height - 17,
                                17, 17);
            return leftRect.Contains(point);
        }

        /// <summary>
        /// For sets widgets' enable property and state value.
        /// </summary>
        private void SetSelectState()
        {
            // Paints each row as highlighted when any of its cells is selected, and white with
            // black text otherwise.
            int total = grdEAC.Rows.Count;
            try
            {
                // BeginUpdate suspends grid painting during the per-cell appearance changes; the
                // finally block ensures EndUpdate runs even if a cell update throws.
                grdEAC.BeginUpdate();
                bool isSelected = false;
                foreach (UltraGridRow item in grdEAC.Rows)
                {
                    isSelected = false;

                    // The scan stops at the first selected cell, since one selected cell is enough
                    // to highlight the whole row.
                    foreach (UltraGridCell cell in item.Cells)
                    {
                        if (cell.Selected)
                        {
                            isSelected = true;
                            break;
                        }
                    }
                    if (isSelected)
                    {
                        foreach (UltraGridCell cell in item.Cells)
                        {
                            cell.Appearance.BackColor = SystemColors.Highlight;
                            cell.Appearance.ForeColor = Color.White;
                        }
                    }
                    else
                    {
                        foreach (UltraGridCell cell in item.Cells)
                        {
                            cell.Appearance.BackColor = Color.White;
                            cell.Appearance.ForeColor = Color.Black;
                        }
                    }
                }
            }
            finally
            {
                // Paired with BeginUpdate above, so painting resumes and the new colours are drawn
                // at once.
                grdEAC.EndUpdate();
            }
        }

        #endregion
    }
}
