/*
 * Bridges the alarm grid control's settings and live tag data. Entity properties gather the
 * control's live settings into cached objects when read; when assigned, they record an undo
 * snapshot of the current state and then copy the new values back. Expression subscriptions are
 * kept in m_ExpressionDataList, and each one is subscribed with its index as the callback's
 * userData. OnExpressionDataChange uses that index to update operator login parameters or to
 * re-run queries that hold references. The GetCurrentValueAndQuality overloads look up cached tag
 * values and add a subscription when none is found. The remaining helpers format values, localize
 * quality text and turn the alarm query into an equivalent default filter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.UI.UnredoEntity;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace ElleLix.AlarmGrid.UI.Grid
{
    /// <summary>
    /// The Alarm Grid control that allows operators to interact with &amp; maintain alarms
    /// </summary> 
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents,
        IExpressionDataChangeCallback, IUndoRedo
    {
        /// <summary>
        /// Each read refreshes the one cached instance from the control's current properties, so
        /// every caller gets the same object, showing the latest state.
        /// </summary>
        internal RuntimeBehaviorProperty RuntimeBehaviorProperty
        {
            get
            {
                if (m_RuntimeBehaviorProperty == null)
                    m_RuntimeBehaviorProperty = new RuntimeBehaviorProperty();
                m_RuntimeBehaviorProperty.AllowColumnResize = AllowColumnResize;
                m_RuntimeBehaviorProperty.AutoResumeDuration = AutoResumeDuration;
                m_RuntimeBehaviorProperty.AutoScroll = AutoScroll;
                m_RuntimeBehaviorProperty.CustomMessage.CustomMessage = NoRecordsMessage.Message;
                m_RuntimeBehaviorProperty.HideErrors = HideErrors;
                m_RuntimeBehaviorProperty.QueryStartup = QueryStartup;
                m_RuntimeBehaviorProperty.RetainHidden = RetainHidden;
                m_RuntimeBehaviorProperty.RowSelection = RowSelection;
                m_RuntimeBehaviorProperty.ShowContextMenu = ShowContextMenu;
                m_RuntimeBehaviorProperty.ShowGrid = ShowGrid;
                m_RuntimeBehaviorProperty.ShowHeading = ShowHeading;
                m_RuntimeBehaviorProperty.ShowMessage = NoRecordsMessage.Enabled;
                m_RuntimeBehaviorProperty.ShowStatusBar = ShowStatusBar;
                m_RuntimeBehaviorProperty.ContextMenu = ContextMenu;
                m_RuntimeBehaviorProperty.RequiresShelveSignature = RequiresShelveSignature;
                m_RuntimeBehaviorProperty.RequiresACKSignature = AckSignature.Required;
                m_RuntimeBehaviorProperty.FromPriority = AckSignature.MinPriority;
                m_RuntimeBehaviorProperty.ToPriority = AckSignature.MaxPriority;
                // The acknowledgement priority range is reset to 1..999 when it is inverted; for
                // example, min 500 and max 100 become 1 and 999.
                if (m_RuntimeBehaviorProperty.FromPriority > m_RuntimeBehaviorProperty.ToPriority)
                {
                    m_RuntimeBehaviorProperty.FromPriority = 1;
                    m_RuntimeBehaviorProperty.ToPriority = 999;
                }
                m_RuntimeBehaviorProperty.DisableFileBrowsing = DisableFileBrowsing;
                m_RuntimeBehaviorProperty.AlaramQueryChangeAtDesignTime = AlaramQueryChangeAtDesignTime;
                m_RuntimeBehaviorProperty.SaveUserQueriesNFilters = SaveUserQueryFilter;
                m_RuntimeBehaviorProperty.SaveUserQNFPath = UserQueryFilterFilePath;
                m_RuntimeBehaviorProperty.OverwritedesigntimequeriesNfilters = OverwriteDesigntimeQueriesFilters;
                return m_RuntimeBehaviorProperty;
            }
            set
            {
                // The undo snapshot is taken before any property changes, so undo restores the
                // state from before this assignment.
                if (m_UndoService != null)
                {
                    // The snapshot is built in a fresh object, so an assigned cached instance keeps
                    // the caller's edits.
                    m_RuntimeBehaviorProperty = null;
                    m_UndoService.AddUndoRedo(XMLRuntimeBehavior,
                        RuntimeBehaviorProperty.Clone(), EAC_Description.RuntimeBehavior_Undo_Descrition, this);
                }
                // The values are copied one by one into the control's own properties, so any side
                // effects of those setters run for each value.
                AllowColumnResize = value.AllowColumnResize;
                AutoResumeDuration = value.AutoResumeDuration;
                AutoScroll = value.AutoScroll;
                NoRecordsMessage.Message = value.CustomMessage.CustomMessage;
                HideErrors = value.HideErrors;
                QueryStartup = value.QueryStartup;
                RetainHidden = value.RetainHidden;
                RowSelection = value.RowSelection;
                ShowContextMenu = value.ShowContextMenu;
                ShowGrid = value.ShowGrid;
                ShowHeading = value.ShowHeading;
                NoRecordsMessage.Enabled = value.ShowMessage;
                ShowStatusBar = value.ShowStatusBar;
                ContextMenu = value.ContextMenu;
                RequiresShelveSignature = value.RequiresShelveSignature;
                AckSignature.Required = value.RequiresACKSignature;
                AckSignature.MinPriority = value.FromPriority;
                AckSignature.MaxPriority = value.ToPriority;
                // The same inverted-range reset as in the getter is applied to AckSignature after
                // the copy, so the control never keeps min greater than max.
                if (AckSignature.MinPriority > AckSignature.MaxPriority)
                {
                    AckSignature.MinPriority = 1;
                    AckSignature.MaxPriority = 999;
                }
                DisableFileBrowsing = value.DisableFileBrowsing;
                AlaramQueryChangeAtDesignTime = value.AlaramQueryChangeAtDesignTime;
                SaveUserQueryFilter = value.SaveUserQueriesNFilters;
                UserQueryFilterFilePath = value.SaveUserQNFPath;
                OverwriteDesigntimeQueriesFilters = value.OverwritedesigntimequeriesNfilters;
                // The assigned object becomes the cache, so the next read refreshes and returns
                // this same instance.
                m_RuntimeBehaviorProperty = value;
            }
        }

        /// <summary>
        /// Like the other entity getters, this rebuilds the cached object from the control's live
        /// mode, query, database and time settings on every read.
        /// </summary>
        internal AlarmModeEntity AlarmModeEntity
        {
            get
            {
                if (m_alarmModeEntity == null)
                    m_alarmModeEntity = new AlarmModeEntity(this);
                m_alarmModeEntity.ClientMode = ClientMode;
                m_alarmModeEntity.AckComment = AckComment;
                m_alarmModeEntity.AlarmQuery = AlarmQuery_Internal;
                m_alarmModeEntity.Database = Database;
                m_alarmModeEntity.Domain = Domain;
                m_alarmModeEntity.MaxDatabaseRecords = MaxDatabaseRecords;
                m_alarmModeEntity.TimeRangePicker = TimeSelector;
                m_alarmModeEntity.UpdateToCurrentTime = UpdateToCurrentTime;
                return m_alarmModeEntity;
            }
            set
            {
                // The getter is read before any change here, so the undo snapshot holds the
                // previous mode settings.
                if (m_UndoService != null)
                {
                    m_UndoService.AddUndoRedo(XMLAlarmMode,
                        AlarmModeEntity.Clone(), EAC_Description.AlarmModeControl_Description, this);
                }
                // ClientMode is assigned first because the next branch reads it to decide how the
                // query is stored.
                ClientMode = value.ClientMode;
                AckComment = value.AckComment;
                // For modes up to 2, the query goes through the AlarmQuery property, and only when
                // it differs. Higher modes write only the m_AlarmQuery field and skip the property
                // setter.
                if (ClientMode <= 2)
                {
                    if (AlarmQuery != value.AlarmQuery)
                        AlarmQuery = value.AlarmQuery;
                }
                else
                    m_AlarmQuery = value.AlarmQuery;
                Database = value.Database;
                Domain = value.Domain;
                MaxDatabaseRecords = value.MaxDatabaseRecords;
                TimeSelector = value.TimeRangePicker;
                UpdateToCurrentTime = value.UpdateToCurrentTime;
                // Invalidate asks the control to repaint after the mode settings change.
                Invalidate();
            }
        }

        /// <summary>
        /// The getter copies the zone, format and format type into the cached entity on every read.
        /// </summary>
        internal TimeFormatAndZoneEntity TimeFormatAndZoneEntity
        {
            get
            {
                if (m_timeFormatAndZoneEntity == null)
                    m_timeFormatAndZoneEntity = new TimeFormatAndZoneEntity();
                m_timeFormatAndZoneEntity.TimeZone = TimeZone.m_TimeZone;                
                m_timeFormatAndZoneEntity.TimeFormat = Time.Format;
                m_timeFormatAndZoneEntity.TimeFormatType = m_TimeFormatType;
                return m_timeFormatAndZoneEntity;
            }
            set
            {
                // The undo entry uses the literal key "TimeFormatAndZone" and a clone of the
                // current settings, taken before SetTimeZone runs.
                if (m_UndoService != null)
                {
                    m_UndoService.AddUndoRedo("TimeFormatAndZone",
                        TimeFormatAndZoneEntity.Clone(),
                        EAC_Description.TimeFormatAndZoneControl_Description, this);
                }
                // The zone is applied through SetTimeZone, while the format type and format are
                // written straight to their backing fields.
                SetTimeZone(value.TimeZone);
                m_TimeFormatType = value.TimeFormatType;
                m_TimeFormat_Format = value.TimeFormat;
            }
        }

        /// <summary>
        /// Gets/Sets the ColumnsDetail entity of the AlarmClient control
        /// </summary>        
        public ColumnsDetailEntity ColumnsDetailEntity
        {
            // ColumnList is rebuilt from ColumnsManager on each read, so the entity always shows
            // the columns currently in the context.
            get
            {
                if (m_columnsDetailEntity == null)
                    m_columnsDetailEntity = new ColumnsDetailEntity();
                m_columnsDetailEntity.ColumnList = ColumnsManager.GetColumnList();
                m_columnsDetailEntity.SortColumn = SortColumn_Internal;
                m_columnsDetailEntity.SortOrder = SortOrder;
                return m_columnsDetailEntity;
            }
            set
            {
                if (m_UndoService != null)
                {
                    // This trace reads ColumnList[2], so it is written only when the current list
                    // has at least three columns. The matching trace after the change does the
                    // same for the assigned list.
                    if (ColumnsDetailEntity.ColumnList.Count > 2)
                        MessageUtil.LogTraceMessage("Column Add UndoRedo, before:" + ColumnsDetailEntity.ColumnList[2].ColumnName + ColumnsDetailEntity.ColumnList[2].Width.ToString());
                    // The snapshot is cloned from the getter, so undo gets the column list as it
                    // was before AddColumnListToContext replaces it.
                    m_UndoService.AddUndoRedo("ColumnsDetail",
                        ColumnsDetailEntity.Clone(), EAC_Description.ColumnsDetail_Undo_Descrition, this);
                }
                // The new columns are pushed to the context before the sort settings, so the sort
                // column is set once the column list is in place.
                ColumnsManager.AddColumnListToContext(value.ColumnList);
                SortColumn_Internal = value.SortColumn;
                SortOrder = value.SortOrder;
                if (value.ColumnList.Count > 2)
                    MessageUtil.LogTraceMessage("Column Add UndoRedo, after:" + value.ColumnList[2].ColumnName + value.ColumnList[2].Width.ToString());
            }
        }

        /// <summary>
        /// The getter returns the live QueryFilters object with no copy.
        /// </summary>
        internal FilterProperty QueryFiltersEntity
        {
            get
            {
                return QueryFilters;
            }
            set
            {
                // Because NoQuerySelect keeps its default of true, assigning through this property
                // never changes the alarm query.
                UpdateQueryFiltersEntity(value);
            }
        }

        /// <summary>
        /// Replaces the query filters with an undo record. With NoQuerySelect false, at runtime,
        /// for distributed alarms, it also switches the alarm query to the one converted from the
        /// new filters.
        /// </summary>
        public void UpdateQueryFiltersEntity(FilterProperty value, bool NoQuerySelect = true)
        {
            // A null value resets to a fresh filter set with the default columns and returns
            // early, so no undo entry is recorded.
            if (value == null)
            {
                InitQueryFilter();
                MessageUtil.LogTraceMessage(DateUtil.GetLocalCurrentTime().ToString() + " Save null Favorite Filters");
                return;
            }
            if (m_UndoService != null)
            {
                MessageUtil.LogTraceMessage(DateUtil.GetLocalCurrentTime().ToString() + " this.m_UndoService.AddUndoRedo(ConstValues.PROPERTY_NAME_QUERYFILTERS");
                MessageUtil.LogTraceMessage(DateUtil.GetLocalCurrentTime().ToString() + " Before Save Favorite Filters Count=" + m_QueryFilters.FavoriteFilters.Count.ToString());
                // An error while cloning or recording undo is logged and not rethrown, so the new
                // filters are still applied.
                try
                {
                    m_UndoService.AddUndoRedo(XMLQueryFilter,
                        m_QueryFilters.Clone(), EAC_Description.QueryFilter_Undo_Descrition, this);
                }
                catch (Exception e)
                {
                    MessageUtil.LogTraceMessage(DateUtil.GetLocalCurrentTime().ToString() + " " + e.Message);
                    MessageUtil.LogTraceMessage(DateUtil.GetLocalCurrentTime().ToString() + " " + e.StackTrace.ToString());
                }
                MessageUtil.LogTraceMessage(DateUtil.GetLocalCurrentTime().ToString() + " after this.m_UndoService.AddUndoRedo(ConstValues.PROPERTY_NAME_QUERYFILTERS");
            }
            m_QueryFilters = value;
            // Only distributed alarms derive a new query, and it is applied only when it is
            // non-blank, differs from the current one, is not in design mode, and NoQuerySelect is
            // false.
            if (IsDistributeAlarm())
            {
                string newQuery = GetConvertQuery();
                if (newQuery.Trim() != "" && newQuery.Trim() != AlarmQuery_Internal)
                {
                    if (!DesignTimeMode && !NoQuerySelect)
                       AlarmQuery_Internal = newQuery;
                }                
            }
            // This reads m_QueryFilters, which by now holds value, so it logs the count for the
            // new filters.
            MessageUtil.LogTraceMessage(DateUtil.GetLocalCurrentTime().ToString() + " After Save Favorite Filters Count=" + m_QueryFilters.FavoriteFilters.Count.ToString());
        }

        /// <summary>
        /// The filter set is built with no column list and then given the default columns through
        /// QueryFilters.
        /// </summary>
        private void InitQueryFilter()
        {
            m_QueryFilters = new FilterProperty((List<Column>)null);
            QueryFilters.SetColumns(BuildDefaultColumnList());
        }

        #region IExpressionDataChangeCallback for dynamically filter on operator
        //IExpressionDataChangeCallback implemnation
        void IExpressionDataChangeCallback.OnExpressionDataChange(int userData)
        {
            // bNeedRedo is set only by the ref-provider branch, and it decides whether the stored
            // value is updated and a query is re-run.
            bool bNeedRedo = false;
            // Once SetIsClosing has run, change notifications are ignored.
            if (isClosing)
                return;
            // userData is the list index passed to Subscribe. An index past the end is ignored,
            // and any other failure to read the entry is logged in the catch below.
            if (userData > m_ExpressionDataList.Count - 1)
            {
                return;
            }
            IExpression exp;
            try
            {
                exp = m_ExpressionDataList[userData].Expression;
            }
            catch (Exception ex)
            {
                MessageUtil.LogTraceMessage("OnExpressionDataChange: Get expression error, reason:" + ex.Message);
                return;
            }
            try
            {
                if (exp != null)
                {
                    // Both strings start empty and are filled only when the expression has a
                    // value. strNoneClasssVal keeps the raw text, while strVal may later become
                    // "nodata".
                    string strVal = "";
                    string strNoneClasssVal = "";
                    if (exp.Value != null)
                    {
                        strNoneClasssVal = IDataString(exp.Value);
                        strVal = IDataString(exp.Value);
                    }
                    // The expression and provider names are lower-cased so the literal comparisons
                    // below ignore case.
                    string strExp = exp.ExpressionString.ToLower();
                    string strProvider = m_ExpressionDataList[userData].ProviderName.ToLower();
                    // System-provider entries only refresh login context parameters. An operator
                    // value of null or "none" in any case is stored as an empty string, and the
                    // method returns without re-querying.
                    if (strProvider == "system")
                    {
                        if (strExp == "intouch:$operator")
                        {
                            if (strVal == null || string.Compare(strVal, "none", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                m_UIContext.AddParameter(ContextKey.LoginOperator.ToString(), "");
                            }
                            else
                            {
                                m_UIContext.AddParameter(ContextKey.LoginOperator.ToString(), strNoneClasssVal);
                            }
                        }
                        else if (strExp == "intouch:$operatorname")
                        {
                            if (strVal == null || string.Compare(strVal, "none", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                m_UIContext.AddParameter(ContextKey.LoginOperatorName.ToString(), "");
                            }
                            else
                            {
                                m_UIContext.AddParameter(ContextKey.LoginOperatorName.ToString(), strNoneClasssVal);
                            }
                        }
                        else if (strExp == "intouch:$operatordomain")
                        {
                            if (strVal == null || string.Compare(strVal, "none", StringComparison.OrdinalIgnoreCase) == 0)
                            {
                                m_UIContext.AddParameter(ContextKey.LoginOperatorDomain.ToString(), "");
                            }
                            else
                            {
                                m_UIContext.AddParameter(ContextKey.LoginOperatorDomain.ToString(), strNoneClasssVal);
                            }
                        }
                        return;
                    }
                    else if(strProvider == "ref")
                    {                        
                        if (IsDistributeAlarm())
                        {
                            if (ElleLix.AlarmGrid.UI.Grid.GridManager.ReferenceManager.IsStringContainRef(GetQuery()))
                            {
                                bNeedRedo = true;
                            }
                        }
                        else
                        {
                            Filter filter = QueryFilters.GetFilterByName(FavoritesName);
                            if (filter == null)
                                filter = QueryFilters.DefaultFilter;
                            if (filter.IsRelativeReference())
                            {
                                bNeedRedo = true;
                            }
                        }
                    }

                    if (bNeedRedo)
                    {
                        // An empty value or "no data" in any case is stored as "nodata" so the
                        // reference is replaced with a fixed token and not with an empty string.
                        if (string.IsNullOrEmpty(strVal) || string.Compare(strVal, "no data", StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            strVal = "nodata";
                        }
                        string strQuery = "";
                        // The new value is written into the entry first, because both query
                        // rebuilds read the stored values.
                        m_ExpressionDataList[userData].Value = strVal;
                        if (IsDistributeAlarm())
                        {
                            // The subscribed query is rebuilt from m_SubscribeAlarmQuery, and it
                            // is applied only when no references are left in it. While any
                            // referenced value is still pending, the current query stays in place.
                            strQuery = ReplaceReferenceQuery(m_SubscribeAlarmQuery);
                            if (!ElleLix.AlarmGrid.UI.Grid.GridManager.ReferenceManager.IsStringContainRef(strQuery))
                            {
                                AlarmQuery_Internal = strQuery;
                            }
                        }
                        else
                        {
                            Filter flt = QueryFilters.GetFilterByName(FavoritesName);
                            if (flt == null)
                            {
                                flt = QueryFilters.DefaultFilter;
                            }
                            // For non-distributed alarms, a requery starts only when
                            // ReplaceSqlScriptExpression reports that it changed the filter
                            // script.
                            if (flt.ReplaceSqlScriptExpression(m_ExpressionDataList[userData]))
                                StartRequery("");
                        }
                        return;
                    }
                }
            }
            catch (Exception e)
            {
                // Any error during processing is logged and swallowed, so the notification never
                // throws back into the subscription service.
                MessageUtil.LogTraceMessage("OnExpressionChange error:" + e.Message);
            }
        }

        /// <summary>
        /// Searches the subscribed expressions for one matching the tag, node and provider, all
        /// compared case-insensitively, and reports whether a match was found.
        /// </summary>
        private bool GetCurrentValueAndQuality(string tagName, string provider, string node, string type, ref string currentValue, ref string quality, bool isBoolean = false)
        {
            if (m_ExpressionDataList == null)
            {
                return false;
            }            
            string expString;
            bool bFound = false;
            foreach (ExpressionData expData in m_ExpressionDataList)
            {
                try
                {
                    expString = expData.Expression.ExpressionString;
                    if (string.IsNullOrEmpty(expString))
                    {
                        continue;
                    }
                    // An eight-character prefix matched case-insensitively is removed before
                    // comparison, so stored expressions with the prefix match tag names given
                    // without it.
                    if (expString.Length >= 8)
                    {
                        if (string.Compare(expString.Substring(0, 8), "intouch:", true) == 0)
                        {
                            expString = expString.Substring(8, expString.Length - 8);
                        }
                    }
                    // A null or empty node on either side is turned into an empty string so the
                    // comparison treats them as equal. The stored entry is changed in place.
                    if (string.IsNullOrEmpty(expData.Node))
                    {
                        expData.Node = "";
                    }
                    if (string.IsNullOrEmpty(node))
                    {
                        node = "";
                    }
                    // The tag is put through GetTagName first, so an alarm tag such as
                    // "Tank1.HiHi" matches the subscribed "Tank1".
                    if (string.Compare(expString, GetTagName(tagName, type, isBoolean), true) == 0 &&
                        string.Compare(expData.Node, node, true) == 0 && 
                        string.Compare(expData.ProviderName, provider, true) == 0)
                    {
                        bFound = true;
                        if (expData.Expression == null || expData.Expression.Value == null)
                        {
                            currentValue = "";
                        }
                        else
                        {
                            currentValue = IDataString(expData.Expression.Value);
                        }
                        // An empty value or "no data" counts as found, but both outputs are
                        // cleared and the method returns before the quality is read.
                        if (string.IsNullOrEmpty(currentValue) || string.Compare(currentValue, "no data", true) == 0)
                        {
                            currentValue = "";
                            quality = "";
                            return true;
                        }
                        quality = expData.Expression.Quality.GraphicLibraryQuality.ToString();
                        break;
                    }
                }
                catch (Exception e)
                {
                    MessageUtil.LogInfoMessage("Find error in GetCurrentValueAndQuality, reason is:" + e.Message + " trace is:" + e.StackTrace);
                }
            }
            return bFound;
        }

        /// <summary>
        /// Clears both outputs first, so a miss always leaves them empty.
        /// </summary>
        private bool GetCurrentValueAndQuality(ref ElleLix.AlarmGrid.Entity.Alarm.Alarm alarm, ref string currentValue, ref string quality, bool isBoolean = false)
        {
            currentValue = string.Empty;
            quality = string.Empty;
            if (GetCurrentValueAndQuality(alarm.TagName, alarm.Provider, alarm.Node, alarm.Type, ref currentValue, ref quality, isBoolean))
            {
                return true;
            }
            // On a miss, a subscription is created for the alarm's tag, so a later call can find
            // its value once data arrives. This call still returns false.
            BuildExpression(alarm.Type, ref alarm, isBoolean);
            return false;
        }

        /// <summary>
        /// Builds, subscribes and activates an expression for an alarm tag, or does nothing for
        /// tags that are skipped.
        /// </summary>
        private void BuildExpression(string type, ref ElleLix.AlarmGrid.Entity.Alarm.Alarm alarm, bool isBoolean = false)
        {
            if (m_expCreator == null)
                return;
            try
            {
                // Tags holding " from " or starting with "$" are skipped. An empty tag name makes
                // Substring throw, and the catch below logs that.
                if (alarm.TagName.ToLower().IndexOf(" from ") >= 0 || alarm.TagName.Substring(0, 1) == "$" )
                {
                    return;
                }
                // Event-class alarms are skipped.
                if (string.Compare(alarm.Class, AlarmClass.Event.ToString(), true) == 0)
                {
                    return;                    
                }
                // if it is intouch but not native node, just skipped
                if (string.Compare(alarm.Provider, "intouch", true) == 0 && 
                    string.Compare(alarm.Node, global::System.Net.Dns.GetHostName(), true) != 0)
                {
                    return;
                }
                bool oldBad;
                string tagName;
                // Providers named "galaxy", or starting with "galaxy_", use the bare tag name; any
                // other provider is written as "provider:tag".
                if (string.Compare(alarm.Provider, "galaxy", true) == 0 || alarm.Provider.StartsWith("galaxy_", StringComparison.CurrentCultureIgnoreCase))
                {
                    tagName = alarm.TagName;
                }
                else
                {
                    tagName = alarm.Provider + ":" + alarm.TagName;
                }
                string strTagName = GetTagName(tagName, type, isBoolean);

                IExpression exp = m_expCreator.CreateExpression();
                // HasError is read before and after Compile, and an error is logged only when the
                // flag changes across compilation. The expression is still added either way.
                oldBad = exp.HasError;
                exp.ExpressionString = strTagName;
                exp.Compile(null);
                if (exp.HasError != oldBad)
                {
                    MessageUtil.LogErrorMessage(
                        StringUtil.GetErrorMessage("Error_Compile_Expression", strTagName));
                }
                ExpressionData expData = new ExpressionData(exp, 0);
                expData.ProviderName = alarm.Provider;
                if (alarm.Node == null)
                    expData.Node = "";
                else
                    expData.Node = alarm.Node;
                // The entry's list index becomes the subscription's userData. For example, if the
                // list held 3 entries, the new one is at index 3 and is subscribed with dataCount
                // - 1 = 3, which OnExpressionDataChange uses to find it.
                m_ExpressionDataList.Add(expData);
                int dataCount = m_ExpressionDataList.Count;
                m_SubscriptionService.Subscribe(expData.Expression, this, dataCount - 1, out expData.SubscriptionHandle);
                expData.IsSubscribed = true;
                m_SubscriptionService.Activate(expData.SubscriptionHandle);
                expData.IsActivated = true;
                
            }
            catch (Exception ex)
            {
                MessageUtil.LogTraceMessage("BuildExpression error:" + ex.Message);
            }
        }

        /// <summary>
        /// Maps an alarm tag name to the name of the value to subscribe to.
        /// </summary>
        private string GetTagName(string tagName, string type, bool isBoolean = false)
        {
            // System-type tags with a dot are split at the first dot. Four alarm suffixes,
            // compared in upper case, map to their monitored value. For example,
            // "Node1.CPULoadHiAlarm" gives the key ".CPULOADHIALARM" and returns "Node1.CPULoad".
            // Other suffixes keep the full name.
            if (type.Equals("System", StringComparison.InvariantCultureIgnoreCase) && (tagName.IndexOf('.') != -1))
            {
                int firstFullStopPosition = tagName.IndexOf('.');
                string strHost = tagName.Substring(0, firstFullStopPosition);
                string tagKey = tagName.Substring(firstFullStopPosition).ToUpper();
                string sysTagName = string.Empty;

                switch (tagKey)
                {
                    #region System Alarm
                    case ".DISKSPACEFREELOALARM":
                        sysTagName = strHost + ".DiskSpaceFree[]";
                        break;
                    case ".CPULOADHIALARM":
                        sysTagName = strHost + ".CPULoad";
                        break;
                    case ".RAMAVAILABLELOALARM":
                        sysTagName = strHost + ".RAM";
                        break;
                    case ".PAGEFAULTSHIALARM":
                        sysTagName = strHost + ".PageFaultsAvg";
                        break;
                    #endregion
                    default:
                        sysTagName = tagName;
                        break;
                }
                return sysTagName;
            }
            // .booleanAlarm need parse later
            else if (isBoolean)
            {
                // Boolean tag names are returned unchanged.
                return tagName;
            }
            else
            {
                // Non-DSC tags with a dot lose the first matching suffix in array order. EndsWith
                // is case-sensitive here. For example, "Tank1.HiHi" skips ".LoLo" and ".Lo",
                // matches ".HiHi" and returns "Tank1". Names with no listed suffix are returned
                // whole.
                if ((type != "DSC") && System.Text.RegularExpressions.Regex.Matches(tagName, @"\.").Count >= 1)
                {
                    // not display full tag name
                    int dotPosition = 0;
                    string[] tagKeys = new string[] { ".LoLo", ".Lo", ".HiHi", ".Hi", ".Roc", "HiAlarm", ".Dev.Major", ".Dev.Minor", ".Roc.IncreasingHi", ".Roc.DecreasingHi" };
                    foreach (string key in tagKeys)
                    {
                        if (tagName.EndsWith(key))
                        {
                            dotPosition = tagName.LastIndexOf(key, StringComparison.OrdinalIgnoreCase);                            
                            if (dotPosition >= 0)
                            {
                                return (tagName.Substring(0, dotPosition));
                            }
                        }
                    }
                }                
                return (tagName);
            }
        }

        #endregion
        /// <summary>
        /// Subscribes and activates the system-provider and ref-provider entries not already done,
        /// skipping closing and an empty list. Each entry uses its own index as userData, so
        /// callbacks map back to it.
        /// </summary>
        private void SubscribeOperator()
        {
            if (isClosing)
                return;
            try
            {
                string strProV;
                int dataCount = m_ExpressionDataList.Count;
                if (dataCount <= 0)
                {
                    return;
                }
                for (int i = 0; i < dataCount; i++)
                {
                    strProV = m_ExpressionDataList[i].ProviderName;
                    if (string.Compare(strProV, "system", true) == 0 || string.Compare(strProV, "ref", true) == 0)
                    {
                        if (!m_ExpressionDataList[i].IsSubscribed)
                        {
                            m_SubscriptionService.Subscribe(m_ExpressionDataList[i].Expression, this, i,
                                out m_ExpressionDataList[i].SubscriptionHandle);
                            m_ExpressionDataList[i].IsSubscribed = true;
                            MessageUtil.LogTraceMessage("SubscribeOperator : expression data=" +
                                m_ExpressionDataList[i].Expression.ExpressionString + " Handle=" +
                                m_ExpressionDataList[i].SubscriptionHandle);
                        }
                        if (!m_ExpressionDataList[i].IsActivated)
                        {
                            MessageUtil.LogTraceMessage("SubscribeOperator Active : expression data=" +
                                m_ExpressionDataList[i].Expression.ExpressionString + " Handle=" +
                                m_ExpressionDataList[i].SubscriptionHandle);
                            m_SubscriptionService.Activate(m_ExpressionDataList[i].SubscriptionHandle);
                            m_ExpressionDataList[i].IsActivated = true;
                        }                        
                    }                    
                }

            }
            catch (Exception e)
            {
                MessageUtil.LogErrorMessage(StringUtil.GetErrorMessage("Error_Subscribe_Expression", e.Message));
            }
        }

        /// <summary>
        /// Turns an IData value into text.
        /// </summary>
        private string IDataString(IData idatavalue)
        {
            // Array elements are joined with commas, so [1, 2, 3] gives "1,2,3" and an empty array
            // gives "".
            if (idatavalue.IsArray)
            {
                string strVal = String.Empty;
                Array iarray = idatavalue.Array;
                foreach (object som in iarray)
                {
                    strVal += som.ToString() + ",";
                }
                if (strVal.Length > 0)
                    return strVal.Substring(0, strVal.Length - 1);
                else
                    return strVal;
            }
            else
            {
                // Double, float and integer values are formatted with ToString; every other type
                // uses the value's String property.
                switch (idatavalue.DataType)
                {
                    case aaDataType.aaDataType_Double:
                        return idatavalue.Double.ToString();
                    case aaDataType.aaDataType_Float:
                        return idatavalue.Float.ToString();
                    case aaDataType.aaDataType_Integer:
                        return idatavalue.Integer.ToString();
                    default:
                        return idatavalue.String;
                }
            }
        }

        /// <summary>
        /// Localizes the five known quality words, compared case-insensitively. Any other text is
        /// returned unchanged, and null or empty becomes "".
        /// </summary>
        private string GetLocalizedQualty(string quality)
        {
            if (string.IsNullOrEmpty(quality))
            {
                return "";
            }
            string strQa = quality.ToLower();
            if (strQa == "bad")
            {
                quality = StringUtil.GetLocalizationString("Quality_Bad");
            }
            else if (strQa == "good")
            {
                quality = StringUtil.GetLocalizationString("Quality_Good");
            }
            else if (strQa == "initializing")
            {
                quality = StringUtil.GetLocalizationString("Quality_Initializing");
            }
            else if (strQa == "uncertain")
            {
                quality = StringUtil.GetLocalizationString("Quality_Uncertain");
            }
            else if (strQa == "unknown")
            {
                quality = StringUtil.GetLocalizationString("Quality_Unknown");
            }
            return (quality);
        }
        #region equivalent query string
        /// <summary>
        /// Rewrites the default filter criteria from the alarm query only when the alarm group file
        /// is found (its path comes back through strAlmgrp) and at least one query part resolves to
        /// providers.
        /// </summary>
        private void ConvertDefaultFilter()
        {
            string strAlmgrp = "";
            int cnt = 0;
            bool isFinished = ElleLix.AlarmGrid.Common.Util.Util.IsAlrmgrpFileExist(ref strAlmgrp);
            if (isFinished)
            {
                cnt = GetInTouchAlmGroupCount(strAlmgrp);
                if (cnt > 0)
                {
                    QueryFilters.DefaultFilter.FilterCriteria = FilterConvert(AlarmQuery, strAlmgrp);
                }
            }
        }

        /// <summary>
        /// Counts the non-blank query parts with no backslash and no "!" whose provider lookup
        /// gives a non-null first entry.
        /// </summary>
        private int GetInTouchAlmGroupCount(string Almgrppath)
        {
            int iCount = 0;
            string[] mypqymes = ElleLix.AlarmGrid.Common.Util.StringUtil.SplitQuerys(AlarmQuery);
            for (int i = 0; i < mypqymes.Length; i++)
            {
                if (mypqymes[i].Trim() != "")
                {
                    if (mypqymes[i].IndexOf("\\") < 0 && mypqymes[i].IndexOf("!") < 0)
                    {
                        string[] strtmp = ElleLix.AlarmGrid.Common.Util.Util.GetProviderStrs(mypqymes[i], Almgrppath);
                        if (strtmp[0] != null)
                        {
                            iCount++;
                        }
                    }
                }
            }
            return iCount;
        }

        /// <summary>
        /// Builds the default filter criteria from the query parts that resolve through the alarm
        /// group file, starting from the current criteria.
        /// </summary>
        private string FilterConvert(string AlmQuery, string Almgrppath)
        {
            string strFilter = QueryFilters.DefaultFilter.FilterCriteria;
            string[] mypqymes = ElleLix.AlarmGrid.Common.Util.StringUtil.SplitQuerys(AlmQuery);
            string strwith = string.Empty;
            if (mypqymes.Length > 0)
            {
                int count = 0;//valid query count
                int k = 0; // loop count
                for (int i = 0; i < mypqymes.Length; i++)
                {
                    if (mypqymes[i].Trim() != "")
                    {
                        string converFilter = "";
                        count++;
                        ElleLix.AlarmGrid.Entity.Filter.QueryFilterConverter _queryConverter = new ElleLix.AlarmGrid.Entity.Filter.QueryFilterConverter(ColumnsManager.GetColumnList());
                        // Only parts with no backslash and no "!" are looked up; other parts leave
                        // the criteria as they are.
                        if (mypqymes[i].IndexOf("\\") < 0 && mypqymes[i].IndexOf("!") < 0)
                        {
                            string[] strtmp = ElleLix.AlarmGrid.Common.Util.Util.GetProviderStrs(mypqymes[i], Almgrppath);
                            k = 0;
                            // The provider array is read until its first null entry. Each provider
                            // string is turned into saved filter script, and the results are
                            // joined with " OR ".
                            for (; strtmp[k] != null; k++)
                            {
                                string strconvert = "";
                                strconvert = _queryConverter.ConvertQuery(strtmp[k]).GetScriptForSave();
                                if (k == 0)
                                {
                                    converFilter = strconvert;
                                }
                                else
                                {
                                    converFilter = converFilter + " OR " + strconvert;
                                }
                            }
                            // strwith collects the converted text of every part processed so far,
                            // joined with " OR ".
                            if (!string.IsNullOrEmpty(strwith))
                            {
                                strwith += " OR ";
                            }
                            strwith += converFilter;

                            // If the criteria hold "Provider = 'part'", that clause is replaced by
                            // the parenthesized conversion. Otherwise the whole criteria become
                            // the text collected so far; for example, when "A" is missing, the
                            // criteria become the conversion of "A".
                            if (!string.IsNullOrEmpty(converFilter))
                            {
                                string strfind = "Provider = '" + mypqymes[i] + "'";
                                if (strFilter.Contains(strfind))
                                {
                                    converFilter = "(" + converFilter + ")";
                                    strFilter = strFilter.Replace(strfind, converFilter);
                                }
                                else
                                {
                                    strFilter = strwith;
                                }
                            }
                        }
                    }
                }
            }
            return (strFilter);
        }
        #endregion
        /// <summary>
        /// Returns an empty name when no container host is set; otherwise the host supplies the
        /// name.
        /// </summary>
        public void GetFullyQualifiedName(out string sfullyqualifiedname)
        {
            // init;
            sfullyqualifiedname = string.Empty;

            // sanity check;
            if (m_containerHost != null)
            {
                m_containerHost.GetFullyQualifiedName(out sfullyqualifiedname);
            }
        }
        #region Property Query
        /// <summary>
        /// Gets/Sets the RetrieveUsingREST of the Alarm control for REST calls
        /// </summary>        
        internal bool RetrieveUsingREST
        {
            get
            {
                return (bRetrieveUsingREST);
            }

            // PropertyChanged is raised only when the value actually changes.
            set
            {
                if (bRetrieveUsingREST != value)
                {
                    bRetrieveUsingREST = value;
                    OnPropertyChanged("RetrieveUsingREST");
                }
            }            
        }

        /// <summary>
        /// Gets the flag that identifies if the REST flag has been changed
        /// </summary>        
        internal bool IsRESTflagChanged
        {
            get
            {
                return (isRESTflagChanged);
            }

            // The flag is stored as given, with no change notification.
            set
            {
                isRESTflagChanged = value;
            }
        }

        /// <summary>
        /// Gets the alarm data provider of the control
        /// </summary>
        public AlarmMgrDataProviderCOM.AlarmMgrDataProvider AlarmProvider
        {
            get
            {
                return (alarmProvider);
            }
        }

        /// <summary>
        /// Returns 0 until the runtime filtered table exists; after that, its current row count.
        /// </summary>
        public int GetFilteredRowCount()
        {
            int count = 0;
            if (m_runtimeFilteredtable != null)
            {
                count = m_runtimeFilteredtable.Rows.Count;
            }
            return count;
        }
        #endregion property AlarmQuery

        /// <summary>
        /// A plain accessor for the connected server name, with no validation or notification.
        /// </summary>
        public string ConnectedServer
        {
            get
            {
                return (this._serverConnected);
            }
            set
            {
                this._serverConnected = value;
            }
        }

        /// <summary>
        /// A plain accessor for the historian node, with no change notification.
        /// </summary>
        public EACConfiguration.HistorianNode HistorianServerNode
        {
            get
            {
                return (this._historianNode);
            }
            set
            {
                this._historianNode = value;
            }
        }

        /// <summary>
        /// The flag is one-way: once set, OnExpressionDataChange and SubscribeOperator return at
        /// once.
        /// </summary>
        internal void SetIsClosing()
        {
            isClosing = true;
        }

        #region Property let it Public
        /// <summary>
        /// A read-only view of the shelved-alarm subscription flag.
        /// </summary>
        public bool IsAlarmProviderSubscribedForShelvedAlarms
        {
            get { return (this.isAlarmProviderSubscribedForShelvedAlarms); }
        }
        #endregion
    }    
}
