/*
 * Restores and persists the alarm grid control's configuration, either from a versioned binary
 * stream or from XML nodes. Load reads a format version first and sends it to a chain of loaders.
 * Each newer loader calls the next older one and then reads the fields its format appended, so the
 * stream is consumed strictly in the order it was written. Save writes only the newest layout,
 * whose order matches the full chain reached through LoadLatestVersion. After every binary load
 * the column bindings, context menu items and status bar are refreshed. The XML helpers read
 * optional elements and attributes and leave a property unchanged when its node is absent.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using System.Xml;

using ElleLix.Visualization.GraphicLibraryPublic;

using ElleLix.AlarmGrid.Common;
using ElleLix.AlarmGrid.Common.Resources;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Common.Log;

using ElleLix.AlarmGrid.Data;
using ElleLix.AlarmGrid.UI.Shared.Forms;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.RuntimeClients;
using ElleLix.AlarmGrid.RuntimeClients.DataWrapper;
using ElleLix.AlarmGrid.RuntimeClients.Shared.DataProvider;
using ElleLix.AlarmGrid.RuntimeClients.Grid.AddIn;
using ElleLix.AlarmGrid.AlarmClientRPC;
using ElleLix.AlarmGrid.UI.Grid.Forms;
using ElleLix.AlarmGrid.Common.Util;



#endregion

namespace ElleLix.AlarmGrid.UI.Grid
{
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents, IExpressionDataChangeCallback, IUndoRedo

    {

        #region IWellKnownClientControl interface

        /// <summary>
        /// Load using stream
        /// </summary>
        /// <param name="reader">data</param>
        void IWellKnownClientControl.Load(IBinaryReader reader)
        {
            Logger.GetLog().Trace("Load(IBinaryReader reader) begin");
            WTSUtil.WriteLog("Load(IBinaryReader reader) begin-------------");

            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to load column list");
            // isLoading stays true from here until the last line of this method, covering every
            // property assignment the loaders make.
            isLoading = true;
            // add Older version behavior
            // need to make old alarmgrid always reload
            AlaramQueryChangeAtDesignTime = true;

            // AlarmClientLoadSave.Load consumes the header written by AlarmClientLoadSave.Save and
            // returns the format version that every later read depends on.
            // AlaramQueryChangeAtDesignTime was just set to true and is only read back for
            // versions above 106, so any older stream loads with it true.
            uint EACVersion = AlarmClientLoadSave.Load(reader);

            // Versions map to loaders as follows: 107 and up go to LoadLatestVersion, 106 to
            // LoadVersion106, 105 to LoadVersion105, 103 and 104 to LoadVersion104, 102 to
            // LoadVersion103, 100 and 101 to LoadVersion101, and anything below 100 to
            // LoadOldVersion. For example, version 104 runs LoadVersion104, which calls
            // LoadVersion103, which calls LoadVersion101. The stream is then read as base fields,
            // then the shelve signature flag, then the shelve colors.
            if (EACVersion > 106u)
            {
                LoadLatestVersion(reader, EACVersion);
            }
            else if (EACVersion > 105u)
            {
                LoadVersion106(reader, EACVersion);
            }
            else if (EACVersion > 104u)
            {
                LoadVersion105(reader, EACVersion);
            }
            else if (EACVersion >= 103u)
            {
                LoadVersion104(reader, EACVersion);
            }
            else if (EACVersion >= 102u)
            {
                LoadVersion103(reader, EACVersion);
            }
            else if (EACVersion >= 100u)
            {
                LoadVersion101(reader, EACVersion);
            }
            else
            {
                LoadOldVersion(reader, EACVersion);
            }

            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to bind Column");
            try
            {
                // Binding uses whatever column list the loader left in m_ColumnsManager, either
                // the one read from the stream or the default list. A binding failure is logged
                // and does not stop the status bar step.
                m_ColumnsManager.BindColumns();
            }
            catch (Exception e)
            {
                MessageUtil.LogTraceMessage("Load(IBinaryReader reader) bind columns error:" + e.Message);
            }

            if (!DesignTimeMode)
            {
                Logger.GetLog().Trace("Load(IBinaryReader reader): Start to query alarm");
            }

            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to set status bar");

            try
            {
                // The context menu items are reset before the status bar data is set. A failure in
                // either is logged, and the method still reaches its end and clears isLoading.
                contextMenu.ResetItems();
                m_AlarmStatusManager.SetStatusBarData();
            }
            catch (Exception e)
            {
                MessageUtil.LogTraceMessage("Load(IBinaryReader reader) status bar error:" + e.Message);
            }

            Logger.GetLog().Trace("Load(IBinaryReader reader) end");
            isLoading = false;
        }

        /// <summary>
        /// Reads the RetrieveUsingREST flag, which sits between the alarm color block and the query
        /// filters in the stream, and then refreshes the column list. A version 100 stream has no
        /// such flag, so nothing is read and UpdateColumnList is skipped too.
        /// </summary>
        private void LoadVersion(IBinaryReader reader, uint EACVersion)
        {
            // ===============================================================
            // ID103
            //    New export
            // ===============================================================
            if (EACVersion >= 101u)
            {
                RetrieveUsingREST = reader.ReadBoolean();

                // update the column list
                UpdateColumnList();
            }

        }

        /// <summary>
        /// Reads streams older than version 100. The field order matches the first part of
        /// LoadVersion101 but has no RetrieveUsingREST flag and no ACK signature fields, and the
        /// context menu is always read in its old layout. Each group of reads sits in its own try
        /// block, so a failure in one group is logged and loading goes on with the next group.
        /// </summary>
        private void LoadOldVersion(IBinaryReader reader, uint EACVersion)
        {
            // create a local column list.  On success the DesignTime Column List will be used.
            try
            {
                // On any exception the default column list replaces the one being read, so binding
                // in Load still has columns to work with.
                LoadColumnList(reader);
            }
            catch (Exception e)
            {
                MessageUtil.LogTraceMessage("Load(IBinaryReader reader) LoadColumnList error:" + e.Message);
                GetDefaultColumnList();
            }
            
            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to add column list to context");
            try
            {
                // A list produced by CloneColumnList from the current columns is stored in the UI
                // context under the OrigialColumnList key. If this step fails, the default column
                // list is loaded again.
                m_UIContext.AddParameter(ContextKey.OrigialColumnList.ToString(), m_ColumnsManager.CloneColumnList(m_ColumnsManager.GetColumnList()));
            }
            catch (Exception e)
            {
                MessageUtil.LogTraceMessage("Load(IBinaryReader reader) add originalcolumnlist error:" + e.Message);
                GetDefaultColumnList();
            }

            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to load properties");
            try
            {
                WTSUtil.WriteLog("interface Load(IBinaryReader reader) begin!!!");

                // Every read below must follow the exact order Save writes in, because the binary
                // stream carries no field names. One missing or extra read shifts every later
                // value.
                AllowColumnResize = reader.ReadBoolean();
                AutoResumeDuration = reader.ReadInt32();
                AutoScroll = reader.ReadBoolean();
                Domain = reader.ReadString();
                m_FavoritesName = reader.ReadString();
                FlashUnAckAlarms = reader.ReadBoolean();
                Font = reader.ReadString();
                // Colors are stored as RGB strings and turned back into colors with
                // StringUtil.ConvertRGBToColor; Save uses ConvertColorToRGB for the reverse.
                GridColor = StringUtil.ConvertRGBToColor(reader.ReadString());

                // must match load sequence (refreshonevery action)
                bool _RefreshOnEveryAction = reader.ReadBoolean();
                // The refresh flag and device group read here are kept only in locals and never
                // applied. Save writes true and an empty string into these slots, so the reads
                // only keep the stream position aligned.
                string _DeviceGroup = reader.ReadString();

                HideErrors = reader.ReadBoolean();
                MaxDatabaseRecords = reader.ReadInt32();
                NewAlarmEventMode = reader.ReadInt32();

                // must match load sequence (refreshonrecordlimitexceeded)
                bool _RefreshOnRecordsExceeded = reader.ReadBoolean();

                // Like the device group, this value is read only to consume its slot and is not
                // applied.
                string _DevicePath = reader.ReadString();

                QueryStartup = reader.ReadBoolean();
                RetainHidden = reader.ReadBoolean();
                ShowContextMenu = reader.ReadBoolean();
                ShowGrid = reader.ReadBoolean();
                ShowHeading = reader.ReadBoolean();
                NoRecordsMessage.Enabled = reader.ReadBoolean();

                ShowStatusBar = reader.ReadBoolean();
                Time.Type = reader.ReadBoolean();
                Time.Format = reader.ReadString();
                UpdateToCurrentTime = reader.ReadBoolean();
                Visible = reader.ReadBoolean();
                WindowColor = StringUtil.ConvertRGBToColor(reader.ReadString());

                // SetTimeZone receives the stored zone string, and the empty check below then
                // decides whether to fall back to another zone.
                SetTimeZone(reader.ReadString());

                // when time zone cant be read or is empty
                // set it to client's timezone
                if (TimeZone.m_TimeZone == "")
                {
                    // An empty stored zone marks the control as following the client's time zone.
                    // The actual zone is filled in only outside design mode, so in design mode
                    // TimeZone stays empty.
                    isClientTimeZone = true;
                    if (!DesignTimeMode)
                    {
                        SetTimeZone(DateUtil.GetCurrentTimeZone());
                    }
                }

                AlarmQuery_Internal = reader.ReadString();
                RowSelection = reader.ReadString();
                AckComment.DefaultValue = reader.ReadString();
                AckComment.UseDefault = reader.ReadBoolean();
                Database.Authentication = reader.ReadString();
                Database.Name = reader.ReadString();
                Database.Password = reader.ReadString();
                Database.ServerName = reader.ReadString();
                Database.UserID = reader.ReadString();
                EventColor.BackGround = StringUtil.ConvertRGBToColor(reader.ReadString());
                EventColor.ForeGround = StringUtil.ConvertRGBToColor(reader.ReadString());
                HeadingColor.BackGround = StringUtil.ConvertRGBToColor(reader.ReadString());
                HeadingColor.ForeGround = StringUtil.ConvertRGBToColor(reader.ReadString());
                // Each sort value is assigned to both the active sort setting and its Default
                // counterpart in one chained assignment, so both receive the same string or flag
                // read from the stream.
                SortColumn_Internal.First = DefaultFirstSortColumn = reader.ReadString();
                SortColumn_Internal.Second = DefaultSecondSortColumn = reader.ReadString();
                SortColumn_Internal.Third = DefaultThirdSortColumn = reader.ReadString();
                SortOrder.First = DefaultFirstSortOrder = reader.ReadBoolean();
                SortOrder.Second = DefaultSecondSortOrder = reader.ReadBoolean();
                SortOrder.Third = DefaultThirdSortOrder = reader.ReadBoolean();

                // The time range picker reads its own fields from the same stream. It sits between
                // the sort orders and the no-records message, matching where SaveTimeRangePicker
                // writes it.
                LoadTimeRangePicker(reader);
                NoRecordsMessage.Message = reader.ReadString();
                WTSUtil.WriteLog("interface Load(IBinaryReader reader) begin to load menu!!!");
                // Old streams always hold the context menu in its old layout, followed by the
                // alarm color data.
                ContextMenu.LoadOldVersion(reader);
                AlarmColor.Load(reader);
            }
            catch (Exception e)
            {
                WTSUtil.WriteLog("interface Load(IBinaryReader reader) error in the process!!!");
                MessageUtil.LogTraceMessage("Load(IBinaryReader reader) load properties error:" + e.Message);
            }

            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to load query filter");
            try
            {
                // QueryFilters.Load returns the object that replaces the current QueryFilters.
                // ConvertDefaultFilter then runs only outside design mode.
                QueryFilters = QueryFilters.Load(reader);

                if (!DesignTimeMode)
                    ConvertDefaultFilter();
            }
            catch (Exception e)
            {
                MessageUtil.LogTraceMessage("Load(IBinaryReader reader) load query filter error:" + e.Message);
            }

            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to load Client Mode");
            try
            {
                int mode = reader.ReadInt32();
                // The client mode is stored as an integer. Values 2 to 5 map to the recent and
                // historical modes below, and any other value, for example 0, 1 or 7, falls back
                // to CurrentAlarms.
                switch (mode)
                {
                    case 2:
                        m_ClientMode = AlarmControlType.RecentAlarmsAndEvents;
                        break;
                    case 3:
                        m_ClientMode = AlarmControlType.HistoricalAlarms;
                        break;
                    case 4:
                        m_ClientMode = AlarmControlType.HistoricalEvents;
                        break;
                    case 5:
                        m_ClientMode = AlarmControlType.HistoricalAlarmsAndEvents;
                        break;
                    default:
                        m_ClientMode = AlarmControlType.CurrentAlarms;
                        break;
                }
                // This boolean follows the client mode in the stream, matching the
                // m_TimeFormat.Type write in Save.
                m_TimeFormat.Type = reader.ReadBoolean();
            } 
            catch (Exception e)
            {
                MessageUtil.LogTraceMessage("Load(IBinaryReader reader)  load client mode error:" + e.Message);
            }

            try
            {
                // ShowGroupByHeader has its own try block, so a stream that ends before it only
                // logs and leaves the property at its current value.
                ShowGroupByHeader = reader.ReadBoolean();
            }
            catch (Exception e)
            {
                MessageUtil.LogTraceMessage("Load(IBinaryReader reader)  load ShowRowHeader error:" + e.Message);
            }
        }

        /// <summary>
        /// Handles version 107 and above: the full version 106 layout, then one trailing flag that
        /// replaces the true set at the start of Load.
        /// </summary>
        private void LoadLatestVersion(IBinaryReader reader, uint EACVersion)
        {
            LoadVersion106(reader, EACVersion);
            // new setting in 109
            AlaramQueryChangeAtDesignTime = reader.ReadBoolean();
        }

        /// <summary>
        /// Reads the version 105 layout, then four user query filter settings that follow the
        /// fourth sort column in the stream.
        /// </summary>
        private void LoadVersion106(IBinaryReader reader, uint EACVersion)
        {
            LoadVersion105(reader, EACVersion);

            DisableFileBrowsing = reader.ReadBoolean();
            SaveUserQueryFilter = reader.ReadBoolean();
            UserQueryFilterFilePath = reader.ReadString();
            OverwriteDesigntimeQueriesFilters = reader.ReadBoolean();

            // load the query filters
            if (!DesignTimeMode)
            {
                // load query filters
                QueryFilters.Load(this);
            }
        }

        /// <summary>
        /// Adds the fourth sort column and order after the version 104 fields, setting both the
        /// active and default values as the first three sorts do.
        /// </summary>
        private void LoadVersion105(IBinaryReader reader, uint EACVersion)
        {
            LoadVersion104(reader, EACVersion);
            DefaultFourthSortColumn = SortColumn_Internal.Fourth = reader.ReadString();
            DefaultFourthSortOrder = SortOrder.Fourth = reader.ReadBoolean();
        }

        /// <summary>
        /// Adds the shelve background and foreground colors, each stored as an RGB string.
        /// </summary>
        private void LoadVersion104(IBinaryReader reader, uint EACVersion)
        {
            LoadVersion103(reader, EACVersion);

            //ShelveColor
            ShelveColor.BackGround = StringUtil.ConvertRGBToColor(reader.ReadString());
            ShelveColor.ForeGround = StringUtil.ConvertRGBToColor(reader.ReadString());
        }

        /// <summary>
        /// Adds the shelve signature flag after the base fields. This loader is reached directly
        /// for version 102 and through the chain for newer versions.
        /// </summary>
        private void LoadVersion103(IBinaryReader reader, uint EACVersion)
        {
            LoadVersion101(reader, EACVersion);

            // load new stuff
            RequiresShelveSignature = reader.ReadBoolean();
        }


        /// <summary>
        /// Reads the base layout for versions 100 and up. Its order is: column list, display and
        /// database properties, context menu, alarm colors, the RetrieveUsingREST flag, query
        /// filters, client mode, the group-by header flag and the ACK signature settings. Failures
        /// while loading columns, properties, filters or mode are logged as warnings and loading
        /// continues.
        /// </summary>
        private void LoadVersion101(IBinaryReader reader, uint EACVersion)
        {
            // create a local column list.  On success the DesignTime Column List will be used.
            try
            {
                LoadColumnList(reader);
            }
            catch (Exception e)
            {
                MessageUtil.LogWarningMessage("Alarm client failed to load column list: " + e);
                GetDefaultColumnList();
            }

            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to add column list to context");
            try
            {
                m_UIContext.AddParameter(ContextKey.OrigialColumnList.ToString(), m_ColumnsManager.CloneColumnList(m_ColumnsManager.GetColumnList()));
            }
            catch (Exception e)
            {
                MessageUtil.LogWarningMessage("Alarm client failed to set column list: " + e);
                GetDefaultColumnList();
            }

            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to load properties");
            try
            {
                WTSUtil.WriteLog("interface Load(IBinaryReader reader) begin!!!");

                AllowColumnResize = reader.ReadBoolean();
                AutoResumeDuration = reader.ReadInt32();
                AutoScroll = reader.ReadBoolean();
                Domain = reader.ReadString();
                m_FavoritesName = reader.ReadString();
                FlashUnAckAlarms = reader.ReadBoolean();
                Font = reader.ReadString();
                GridColor = StringUtil.ConvertRGBToColor(reader.ReadString());

                // must match load sequence (refreshonevery action)
                bool refreshOnEveryAction = reader.ReadBoolean();
                // As in the old loader, these values are consumed into locals and not applied,
                // because Save writes fixed placeholders here.
                string deviceGroup = reader.ReadString();

                HideErrors = reader.ReadBoolean();
                MaxDatabaseRecords = reader.ReadInt32();
                NewAlarmEventMode = reader.ReadInt32();

                // must match load sequence (refreshonrecordlimitexceeded)
                bool refreshOnRecordsExceeded = reader.ReadBoolean();

                string devicePath = reader.ReadString();

                QueryStartup = reader.ReadBoolean();
                RetainHidden = reader.ReadBoolean();
                ShowContextMenu = reader.ReadBoolean();
                ShowGrid = reader.ReadBoolean();
                ShowHeading = reader.ReadBoolean();
                NoRecordsMessage.Enabled = reader.ReadBoolean();

                ShowStatusBar = reader.ReadBoolean();
                Time.Type = reader.ReadBoolean();
                Time.Format = reader.ReadString();
                UpdateToCurrentTime = reader.ReadBoolean();
                Visible = reader.ReadBoolean();
                WindowColor = StringUtil.ConvertRGBToColor(reader.ReadString());

                SetTimeZone(reader.ReadString());

                // when time zone cant be read or is empty
                // set it to client's timezone
                if (string.IsNullOrEmpty(TimeZone.m_TimeZone))
                {
                    isClientTimeZone = true;
                    if (!DesignTimeMode)
                    {
                        SetTimeZone(DateUtil.GetCurrentTimeZone());
                    }
                }

                AlarmQuery_Internal = reader.ReadString();
                RowSelection = reader.ReadString();
                AckComment.DefaultValue = reader.ReadString();
                AckComment.UseDefault = reader.ReadBoolean();
                Database.Authentication = reader.ReadString();
                Database.Name = reader.ReadString();
                Database.Password = reader.ReadString();
                Database.ServerName = reader.ReadString();
                Database.UserID = reader.ReadString();
                EventColor.BackGround = StringUtil.ConvertRGBToColor(reader.ReadString());
                EventColor.ForeGround = StringUtil.ConvertRGBToColor(reader.ReadString());
                HeadingColor.BackGround = StringUtil.ConvertRGBToColor(reader.ReadString());
                HeadingColor.ForeGround = StringUtil.ConvertRGBToColor(reader.ReadString());
                SortColumn_Internal.First = DefaultFirstSortColumn = reader.ReadString();
                SortColumn_Internal.Second = DefaultSecondSortColumn = reader.ReadString();
                SortColumn_Internal.Third = DefaultThirdSortColumn = reader.ReadString();
                SortOrder.First = DefaultFirstSortOrder = reader.ReadBoolean();
                SortOrder.Second = DefaultSecondSortOrder = reader.ReadBoolean();
                SortOrder.Third = DefaultThirdSortOrder = reader.ReadBoolean();

                LoadTimeRangePicker(reader);
                NoRecordsMessage.Message = reader.ReadString();
                WTSUtil.WriteLog("interface Load(IBinaryReader reader) begin to load menu!!!");
                // Called once the column list and properties are set, before the context menu is
                // read.
                HideInAlarmAndAckStateColumns();

                // The context menu format depends on the version: 102 and above use
                // ContextMenu.Load, while 100 and 101 use LoadOldVersion.
                if (EACVersion > 101u)
                {
                    ContextMenu.Load(reader);
                }
                else
                {
                    ContextMenu.LoadOldVersion(reader);
                }
                AlarmColor.Load(reader);
            }
            catch (Exception e)
            {
                MessageUtil.LogWarningMessage("Alarm client failed to load properties: " + e);
            }

            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to load query filter");
            // LoadVersion reads the RetrieveUsingREST flag outside any try block. InitQueryFilter
            // then runs, and QueryFilters.Load returns the replacement filters from the stream.
            LoadVersion(reader, EACVersion);
            try
            {
                InitQueryFilter();
                QueryFilters = QueryFilters.Load(reader);

                if (!DesignTimeMode)
                    ConvertDefaultFilter();
            }
            catch (Exception e)
            {
                MessageUtil.LogWarningMessage("Alarm client failed to load query filter:" + e);
            }

            Logger.GetLog().Trace("Load(IBinaryReader reader): Start to load Client Mode");
            try
            {
                int mode = reader.ReadInt32();
                switch (mode)
                {
                    case 2:
                        m_ClientMode = AlarmControlType.RecentAlarmsAndEvents;
                        break;
                    case 3:
                        m_ClientMode = AlarmControlType.HistoricalAlarms;
                        break;
                    case 4:
                        m_ClientMode = AlarmControlType.HistoricalEvents;
                        break;
                    case 5:
                        m_ClientMode = AlarmControlType.HistoricalAlarmsAndEvents;
                        break;
                    default:
                        m_ClientMode = AlarmControlType.CurrentAlarms;
                        break;
                }
                m_TimeFormat.Type = reader.ReadBoolean();
            }
            catch (Exception e)
            {
                MessageUtil.LogWarningMessage("Alarm client failed to load client mode: " + e);
            }

            // From here to the end of the method the reads are not inside a try block, so a stream
            // that ends early raises an exception out of Load.
            ShowGroupByHeader = reader.ReadBoolean();
            //  ------------------------------------------------------
            // ID 106
            //    ACK Signature
            //  ------------------------------------------------------
            AckSignature.Required = reader.ReadBoolean();
            // The minimum and maximum priorities follow the Required flag as two Int32 values.
            // Unlike the XML path, no range check is applied here.
            AckSignature.MinPriority = reader.ReadInt32();
            AckSignature.MaxPriority = reader.ReadInt32();
      

        }

        /// <summary>
        /// Save using stream
        /// </summary>
        /// <param name="writer">target</param>
        void IWellKnownClientControl.Save(IBinaryWriter writer)
        {
            // The field layout written is always the newest one, whichever format was loaded. The
            // write order must mirror the chain reached through LoadLatestVersion: base fields,
            // RetrieveUsingREST, filters, mode, group-by flag, ACK signature, then the fields each
            // later version added.
            try
            {
                AlarmClientLoadSave.Save(writer);

                SaveColumnList(writer);

                writer.Write(m_AllowColumnResize);
                writer.Write(m_AutoResumeDuration);
                writer.Write(m_AutoScroll);
                writer.Write(m_Domain);
                writer.Write(m_FavoritesName);
                writer.Write(m_FlashUnAckAlarms);
                writer.Write(m_Font);
                writer.Write(StringUtil.ConvertColorToRGB(m_GridColor));
                // These four slots are fixed placeholders. Every loader reads them into locals and
                // discards them, but they must stay so that the later reads remain aligned.
                writer.Write(true); // m_RefreshOnEveryAction - no longer used by designer (will always use LastQueryFilter)
                writer.Write(""); // m_DeviceGroup - no longer used by designer (will always use LastQueryFilter)
                writer.Write(m_HideErrors);
                writer.Write(m_MaxDatabaseRecords);
                writer.Write(m_NewAlarmEventMode);
                writer.Write(true); // m_RefreshOnRecordsExceeded - no longer used by designer (will always use LastQueryFilter)
                writer.Write("");// m_DevicePath- no longer used by designer (will always use LastQueryFilter)
                writer.Write(m_QueryStartup);
                writer.Write(m_RetainHidden);
                writer.Write(m_ShowContextMenu);
                writer.Write(m_ShowGrid);
                writer.Write(m_ShowHeading);
                writer.Write(m_NoRecordsMessage.Enabled);
                writer.Write(m_ShowStatusBar);
                writer.Write(Time.Type);
                writer.Write(m_TimeFormat_Format);
                writer.Write(m_UpdateToCurrentTime);
                writer.Write(m_Visible);
                writer.Write(StringUtil.ConvertColorToRGB(m_WindowColor));
                // This is the zone string SetTimeZone receives on load; an empty one makes the
                // loader treat the control as following the client's zone.
                writer.Write(m_TimeZone.m_TimeZone);
                writer.Write(m_AlarmQuery);
                writer.Write(m_RowSelection);
                writer.Write(AckComment.DefaultValue);
                writer.Write(AckComment.UseDefault);
                writer.Write(Database.Authentication);
                writer.Write(Database.Name);
                writer.Write(Database.Password);
                writer.Write(Database.ServerName);
                writer.Write(Database.UserID);
                writer.Write(StringUtil.ConvertColorToRGB(EventColor.BackGround));
                writer.Write(StringUtil.ConvertColorToRGB(EventColor.ForeGround));
                writer.Write(StringUtil.ConvertColorToRGB(HeadingColor.BackGround));
                writer.Write(StringUtil.ConvertColorToRGB(HeadingColor.ForeGround));
                writer.Write(SortColumn_Internal.First);
                writer.Write(SortColumn_Internal.Second);
                writer.Write(SortColumn_Internal.Third);
                writer.Write(SortOrder.First);
                writer.Write(SortOrder.Second);
                writer.Write(SortOrder.Third);
                SaveTimeRangePicker(writer);
                writer.Write(m_NoRecordsMessage.Message);
                // ContextMenu.Save output is read back with ContextMenu.Load for versions above
                // 101.
                ContextMenu.Save(writer);
                AlarmColor.Save(writer);

                // ===============================================================
                // ID103
                //    New export
                // ===============================================================
                writer.Write(RetrieveUsingREST);
                
                // QueryFilters.Save writes the block that QueryFilters.Load(reader) returns on
                // load.
                QueryFilters.Save(writer);
                //Save Client Mode
                writer.Write(ClientMode);
                writer.Write(m_TimeFormat.Type);

                writer.Write(m_ShowGroupByHeader);
                //  ------------------------------------------------------
                // ID 106
                //    ACK Signature
                //  ------------------------------------------------------
                writer.Write(AckSignature.Required);
                writer.Write(AckSignature.MinPriority);
                writer.Write(AckSignature.MaxPriority);
                
                // new prop
                writer.Write(RequiresShelveSignature);
                
                //ShelveColor
                writer.Write(StringUtil.ConvertColorToRGB(ShelveColor.BackGround));
                writer.Write(StringUtil.ConvertColorToRGB(ShelveColor.ForeGround));

                // New sorting column added after
                writer.Write(SortColumn_Internal.Fourth);
                writer.Write(SortOrder.Fourth);
                writer.Write(DisableFileBrowsing);
                writer.Write(SaveUserQueryFilter);
                writer.Write(UserQueryFilterFilePath);
                writer.Write(OverwriteDesigntimeQueriesFilters);
                // This must remain the last value, because only loaders for versions above 106
                // read it.
                writer.Write(AlaramQueryChangeAtDesignTime);
            }
            catch (Exception e)
            {
                // The error is shown through RuntimeBehaviorManager, and the stack trace and any
                // inner exception message are written to the log. The exception does not propagate
                // to the caller.
                RuntimeBehaviorManager.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_Save_BinaryFile", new object[] { e.Message }));
                WTSUtil.WriteLog(e.StackTrace);
                if (e.InnerException != null)
                {
                    WTSUtil.WriteLog(e.InnerException.Message);
                }
            }

        }

        #endregion

        #region Load/Save Intermediate version

        /// <summary>
        /// Loads all the time setting properties.
        /// </summary>
        /// <param name="nodeIn">The XmlNode from which properties get deserialized.</param>
        private void LoadTimeSettings(XmlNode nodeIn)
        {
            // Each attribute is optional, and a missing or empty one leaves the current value in
            // place. The time format also skips whitespace-only text, while a blank non-empty
            // value such as a single space still reaches bool.Parse and throws FormatException.
            if (null != nodeIn)
            {
                XmlNode item = nodeIn.Attributes.GetNamedItem(XmlUseNETFormat);
                if ((null != item) && !string.IsNullOrEmpty(item.Value))
                {
                    Time.Type = bool.Parse(item.Value);
                }

                item = nodeIn.Attributes.GetNamedItem(XmlTimeFormat);
                if ((null != item) && !string.IsNullOrWhiteSpace(item.Value))
                {
                    Time.Format = item.Value;
                }

                item = nodeIn.Attributes.GetNamedItem(XmlTimeZone);
                if ( (null != item) && !string.IsNullOrEmpty(item.Value))
                {
                    //356999: handle older timezone to new timezone format upgrade
                    SetTimeZone(GetTimeZoneStandardName(item.Value));

                    // GetTimeZoneStandardName converts the stored text before SetTimeZone sees it.
                    // If TimeZone is still empty afterwards, the client's current zone is used and
                    // a warning names the rejected value. Unlike the binary loaders, this fallback
                    // also runs in design mode and does not set isClientTimeZone.
                    if (string.IsNullOrEmpty(TimeZone.m_TimeZone))
                    {
                        //355175: are other invalid timezone strings possible in visualstudio migration case
                        SetTimeZone(DateUtil.GetCurrentTimeZone());
                        MessageUtil.LogWarningMessage(string.Format("AlarmClient: Invalid time zone {0}", item.Value));
                    }
                }
            }
        }

        /// <summary>
        /// Save all the time setting properties
        /// </summary>
        /// <param name="doc">doc for create new XmlNode</param>
        /// <param name="nodeIn">The XmlNode to which properties get serialized.</param>
        private void SaveTimeSettingXML(XmlDocument doc, XmlNode nodeIn)
        {
            // The three attributes are written with SetNamedItem, which replaces an attribute of
            // the same name, so saving onto a node that already has them overwrites rather than
            // duplicates them.
            XmlAttribute item = doc.CreateAttribute(XmlTimeZone);
            item.Value = m_TimeZone.TimeZone;
            nodeIn.Attributes.SetNamedItem(item);

            item = doc.CreateAttribute(XmlTimeFormat);
            item.Value = m_TimeFormat_Format;
            nodeIn.Attributes.SetNamedItem(item);

            item = doc.CreateAttribute(XmlUseNETFormat);
            item.Value = Time.Type.ToString();
            nodeIn.Attributes.SetNamedItem(item);
        }


        /// <summary>
        /// Loads all the runtime behavior properties.
        /// </summary>
        /// <param name="nodeIn">The XmlNode from which properties get deserialized.</param>
        private void LoadRuntimeBehavior(XmlNode nodeIn)
        {
            // Each child element found overwrites its property, and each missing one leaves the
            // property as it was. bool.Parse and int.Parse throw on malformed text and nothing
            // here catches it, so one bad element stops all later reads in this method.
            if (nodeIn == null)
            {
                return;
            }

            XmlNode node = null;

            // Show Heading
            //
            node = nodeIn.SelectSingleNode(XMLShowHeading);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                ShowHeading = bool.Parse(node.InnerText);
            }

            // Show Grid
            //
            node = nodeIn.SelectSingleNode(XMLShowGrid);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                ShowGrid = bool.Parse(node.InnerText);
            }

            // Show Status Bar
            //
            node = nodeIn.SelectSingleNode(XMLShowStatusBar);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                ShowStatusBar = bool.Parse(node.InnerText);
            }

            // Query on Startup
            //
            node = nodeIn.SelectSingleNode(XMLQueryOnStartup);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                QueryStartup = bool.Parse(node.InnerText);
            }

            // Autoscroll to New Alarms
            //
            node = nodeIn.SelectSingleNode(XMLAutoscrollToNewAlarms);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                AutoScroll = bool.Parse(node.InnerText);
            }

            // Hide Errors / Warnings
            //
            node = nodeIn.SelectSingleNode(XMLHideErrorsWarnings);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                HideErrors = bool.Parse(node.InnerText);
            }

            // Allow Column Resizing
            //
            node = nodeIn.SelectSingleNode(XMLAllowColumnResizing);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                AllowColumnResize = bool.Parse(node.InnerText);
            }

            // Retain Hidden
            //
            node = nodeIn.SelectSingleNode(XMLRetainHidden);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                RetainHidden = bool.Parse(node.InnerText);
            }

            // Auto-Resume Duration
            //
            node = nodeIn.SelectSingleNode(XMLAutoResume);
            // Parsed with CultureInfo.CurrentCulture; text that is not an integer throws
            // FormatException.
            if (node != null)
            {
                // Value can be parsed into an int
                //
                AutoResumeDuration = int.Parse(node.InnerText, CultureInfo.CurrentCulture);
            }

            node = nodeIn.SelectSingleNode(XMLDisableFileBrowsing);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                DisableFileBrowsing = bool.Parse(node.InnerText);
            }

            node = nodeIn.SelectSingleNode(XMLAlaramQueryChangeAtDesignTime);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                AlaramQueryChangeAtDesignTime = bool.Parse(node.InnerText);
            }

            node = nodeIn.SelectSingleNode(XMLSaveUserQueriesFilters);
            if (node != null)
            {
                // Value can be parsed into a bool
                //
                SaveUserQueryFilter = bool.Parse(node.InnerText);

                // The file path is an attribute on the same element and is only looked at when
                // that element exists. A missing attribute keeps the current path.
                XmlNode attributeNode = node.Attributes.GetNamedItem(XMLUserQueryFilterFilePath);
                if (attributeNode != null)
                {
                    UserQueryFilterFilePath = attributeNode.Value;
                }
            }

            node = nodeIn.SelectSingleNode(XMLOverwriteDesignTimeQueriesFilters);
            if (node != null)
            {
                // Value can be parsed into a bool
                OverwriteDesigntimeQueriesFilters = bool.Parse(node.InnerText);
            }

            node = nodeIn.SelectSingleNode(XMLCustomNoRecordsMsg);
            if (node != null)
            {
                // No records customization is enabled
                //
                NoRecordsMessage.Enabled = bool.Parse(node.InnerText);
                // The enabled flag is the element text and the message is its XMLMessage
                // attribute, the same two values the binary format stores in separate slots.
                XmlNode attributeNode = node.Attributes.GetNamedItem(XMLMessage);
                if (attributeNode != null)
                {
                    NoRecordsMessage.Message = attributeNode.Value;
                }
            }

            node = nodeIn.SelectSingleNode(XMLRowSelection);
            if (node != null)
            {
                RowSelection = node.InnerText;
            }
            //  ------------------------------------------------------
            // ID 106
            //    ACK Signature
            //  ------------------------------------------------------

            node = nodeIn.SelectSingleNode(XMLRequiresAckSignature);
            if (node != null)
            {
                // When Required parses as false, the stored priorities are left unchanged.
                AckSignature.Required = bool.Parse(node.InnerText);
                if (AckSignature.Required)
                {
                    // Priorities default to 0 and are applied only when the minimum is strictly
                    // below the maximum. For example, 2 and 5 are applied, while two missing
                    // attributes give 0 and 0, which is rejected with a warning and keeps the
                    // previous priorities.
                    int minPriority = 0;
		            int maxPriority = 0;

		            XmlNode attributeNode = node.Attributes.GetNamedItem(XMLMinPriority);
		            if (attributeNode != null)
		            {
		                minPriority = int.Parse(attributeNode.Value, CultureInfo.CurrentCulture);
		            }
		
		            attributeNode = node.Attributes.GetNamedItem(XMLMaxPriority);
		            if (attributeNode != null)
		            {
		                maxPriority = int.Parse(attributeNode.Value, CultureInfo.CurrentCulture);
		            }
		
		            if (minPriority < maxPriority)
		            {
		                AckSignature.MinPriority = minPriority;
		                AckSignature.MaxPriority = maxPriority;
		            }
		            else
		            {
		                MessageUtil.LogWarningMessage("AlarmClient: Invalid ACK Signature Priorities.  Max priority should be greater than Min Priority");
		            }
                }
            }

            node = nodeIn.SelectSingleNode(XMLRequiresShelveSignature);
            if (node != null)
            {
                RequiresShelveSignature = bool.Parse(node.InnerText);
            }
            
            node = nodeIn.SelectSingleNode(XMLContextMenu);
            if (node != null)
            {
                // The XMLShowMenu attribute sets ShowContextMenu. The whole element is then passed
                // to ContextMenu.Load, whether or not that attribute was present.
                XmlNode attributeNode = node.Attributes.GetNamedItem(XMLShowMenu);
                if (attributeNode != null)
                {
                    ShowContextMenu = bool.Parse(attributeNode.Value);
                }
                ContextMenu.Load(node);
            }
        }
        #endregion
    }
}
