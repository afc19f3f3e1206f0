/*
 * Lays out the alarm grid, the no-records label, the status bar and the virtual data source,
 * answers the host's IWellKnownClientControl calls, and resolves dynamic references inside alarm
 * queries. Initialize stores the site services, including the expression creator that every
 * reference step relies on. References written in the area or source segment of a "\galaxy" query
 * item are collected, turned into compiled expressions tagged "ref" in the shared
 * m_ExpressionDataList, and subscribed. Later, their current values are looked up by expression
 * string and written back into the query. Compile and GetExpressions walk the same list, so they
 * also see these "System" and "ref" entries.
 */
using Field = ElleLix.AlarmGrid.UI.Grid.ColumnsFields.Field;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Grid.GridManager;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.Shared;
using ElleLix.AlarmGrid.UI.Shared.Models;
using ElleLix.AlarmGrid.UI.Shared.ViewModels;
using Column = ElleLix.AlarmGrid.Entity.Configuration.Column;
using Filter = ElleLix.AlarmGrid.Entity.Configuration.Filter;
using FilterProperty = ElleLix.AlarmGrid.Entity.Configuration.FilterProperty;
using Sort = ElleLix.AlarmGrid.Entity.Configuration.Sort;
using Utility = ElleLix.AlarmGrid.UI.Grid.GridManager.Utility;
using Row = Infragistics.Win.UltraWinGrid.UltraGridRow;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using ElleLix.Visualization.GraphicLibraryPublic;
using ElleLix.AlarmGrid.Common.Providers;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.Common.Localization;
using Infragistics.Win.UltraWinDataSource;
using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.UI.Grid
{
/// <summary>
    /// Class name: AlarmClient.
    /// <para>Description: Alarm and event viewer WellKnownControls. </para>
    /// </summary>
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents,
        IExpressionDataChangeCallback, IUndoRedo
    {
        #region InitializeComponent
        /// <summary>
        /// Builds the child controls and their appearances. The two data source handlers are
        /// attached before BeginInit, so the virtual-mode callbacks are in place before any rows
        /// are requested. The grid cannot add, delete or update rows, and header clicks sort on
        /// several columns. The no-records label starts hidden and shares the grid's MouseClick
        /// handler. The grid docks Fill and the status bar docks Bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
            Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
            this.grdEAC = new EACGrid();
            this.lblNoRecordMessage = new System.Windows.Forms.Label();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.ultraDataSource1 = new Infragistics.Win.UltraWinDataSource.UltraDataSource(this.components);
            this.ultraDataSource1.CellDataRequested += new CellDataRequestedEventHandler(this.ultraDataSource1_CellDataRequested);
            this.ultraDataSource1.InitializeRowsCollection += new InitializeRowsCollectionEventHandler(this.ultraDataSource1_InitializeRowsCollection);
            this.staAlarmStatusBar = new AlarmStatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.grdEAC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // grdEAC
            // 
            appearance1.BackColor = System.Drawing.SystemColors.Window;
            appearance1.BorderColor = System.Drawing.SystemColors.InactiveCaption;
            this.grdEAC.DisplayLayout.Appearance = appearance1;
            this.grdEAC.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            this.grdEAC.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
            appearance2.BackColor = System.Drawing.SystemColors.ActiveBorder;
            appearance2.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
            appearance2.BorderColor = System.Drawing.SystemColors.Window;
            this.grdEAC.DisplayLayout.GroupByBox.Appearance = appearance2;
            appearance3.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdEAC.DisplayLayout.GroupByBox.BandLabelAppearance = appearance3;
            this.grdEAC.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
            appearance4.BackColor = System.Drawing.SystemColors.ControlLightLight;
            appearance4.BackColor2 = System.Drawing.SystemColors.Control;
            appearance4.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance4.ForeColor = System.Drawing.SystemColors.GrayText;
            this.grdEAC.DisplayLayout.GroupByBox.PromptAppearance = appearance4;
            this.grdEAC.DisplayLayout.MaxColScrollRegions = 1;
            this.grdEAC.DisplayLayout.MaxRowScrollRegions = 1;
            appearance5.BackColor = System.Drawing.SystemColors.Window;
            appearance5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grdEAC.DisplayLayout.Override.ActiveCellAppearance = appearance5;
            appearance6.BackColor = System.Drawing.SystemColors.Highlight;
            appearance6.ForeColor = System.Drawing.SystemColors.HighlightText;
            this.grdEAC.DisplayLayout.Override.ActiveRowAppearance = appearance6;
            this.grdEAC.DisplayLayout.Override.AllowAddNew = Infragistics.Win.UltraWinGrid.AllowAddNew.No;
            this.grdEAC.DisplayLayout.Override.AllowDelete = Infragistics.Win.DefaultableBoolean.False;
            this.grdEAC.DisplayLayout.Override.AllowUpdate = Infragistics.Win.DefaultableBoolean.False;
            this.grdEAC.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
            this.grdEAC.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
            appearance7.BackColor = System.Drawing.SystemColors.Window;
            this.grdEAC.DisplayLayout.Override.CardAreaAppearance = appearance7;
            appearance8.BorderColor = System.Drawing.Color.Silver;
            appearance8.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
            this.grdEAC.DisplayLayout.Override.CellAppearance = appearance8;
            this.grdEAC.DisplayLayout.Override.CellPadding = 0;
            appearance9.BackColor = System.Drawing.SystemColors.Control;
            appearance9.BackColor2 = System.Drawing.SystemColors.ControlDark;
            appearance9.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
            appearance9.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
            appearance9.BorderColor = System.Drawing.SystemColors.Window;
            this.grdEAC.DisplayLayout.Override.GroupByRowAppearance = appearance9;
            appearance10.TextHAlignAsString = "Left";
            this.grdEAC.DisplayLayout.Override.HeaderAppearance = appearance10;
            this.grdEAC.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
            this.grdEAC.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsVista;
            appearance11.BackColor = System.Drawing.SystemColors.Window;
            appearance11.BorderColor = System.Drawing.Color.Silver;
            this.grdEAC.DisplayLayout.Override.RowAppearance = appearance11;
            this.grdEAC.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
            appearance12.BackColor = System.Drawing.SystemColors.ControlLight;
            this.grdEAC.DisplayLayout.Override.TemplateAddRowAppearance = appearance12;
            this.grdEAC.DisplayLayout.Scrollbars = Infragistics.Win.UltraWinGrid.Scrollbars.Both;
            this.grdEAC.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
            this.grdEAC.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
            this.grdEAC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdEAC.Location = new System.Drawing.Point(0, 0);
            this.grdEAC.Name = "grdEAC";
            this.grdEAC.Size = new System.Drawing.Size(377, 233);
            this.grdEAC.TabIndex = 1;
            this.grdEAC.Text = "ultraGrid1";
            this.grdEAC.MouseEnter += new System.EventHandler(this.grdEAC_MouseEnter);
            this.grdEAC.MouseLeave += new System.EventHandler(this.grdEAC_MouseLeave);
            this.grdEAC.BeforeRowRegionScroll += new BeforeRowRegionScrollEventHandler(this.grdEAC_BeforeRowRegionScroll);
            this.grdEAC.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.grdEAC_MouseDoubleClick);
            this.grdEAC.Click += new System.EventHandler(this.grdEAC_Click);
            this.grdEAC.AfterSelectChange += new AfterSelectChangeEventHandler(this.grdEAC_AfterSelectChange);
            this.grdEAC.AfterColPosChanged += new AfterColPosChangedEventHandler(this.grdEAC_AfterColPosChanged);
            this.grdEAC.Enter += new System.EventHandler(this.grdEAC_Enter);
            this.grdEAC.AfterRowActivate += new System.EventHandler(this.grdEAC_AfterRowActivate);
            this.grdEAC.MouseClick += new System.Windows.Forms.MouseEventHandler(this.grdEAC_MouseClick);
            this.grdEAC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.grdEAC_MouseUp);
            this.grdEAC.DoubleClick += new System.EventHandler(this.grdEAC_DoubleClick);
            this.grdEAC.AfterRowRegionScroll += new RowScrollRegionEventHandler(this.grdEAC_AfterRowRegionScroll);
            this.grdEAC.FontChanged += new System.EventHandler(this.grdEAC_FontChanged);
            this.grdEAC.Leave += new System.EventHandler(this.grdEAC_Leave);
            this.grdEAC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.grdEAC_KeyDown);
            this.grdEAC.AfterSortChange += new BandEventHandler(this.grdEAC_AfterSortChange);
            this.grdEAC.LostFocus += new System.EventHandler(this.grdEAC_LostFocus);
            this.grdEAC.KeyUp += new System.Windows.Forms.KeyEventHandler(this.grdEAC_KeyUp);
            this.grdEAC.AfterRowFilterChanged += new AfterRowFilterChangedEventHandler(this.grdEAC_AfterRowFilterChanged);
            this.lblNoRecordMessage.BackColor = System.Drawing.Color.White;
            this.lblNoRecordMessage.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblNoRecordMessage.Location = new System.Drawing.Point(231, 84);
            this.lblNoRecordMessage.Name = "lblNoRecordMessage";
            this.lblNoRecordMessage.Size = new System.Drawing.Size(199, 199);
            this.lblNoRecordMessage.TabIndex = 3;
            this.lblNoRecordMessage.Text = "There are no items to show in this view.";
            this.lblNoRecordMessage.Visible = false;
            this.lblNoRecordMessage.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblNoRecordMessage.MouseClick += new System.Windows.Forms.MouseEventHandler(this.grdEAC_MouseClick);
            // 
            // staAlarmStatusBar
            // 
            this.staAlarmStatusBar.DBName = "";
            this.staAlarmStatusBar.DisplayItemAll = 0;
            this.staAlarmStatusBar.DisplayItemFrom = 0;
            this.staAlarmStatusBar.DisplayItemTo = 0;
            this.staAlarmStatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.staAlarmStatusBar.Frozen = false;

            this.staAlarmStatusBar.Location = new System.Drawing.Point(0, 233);
            this.staAlarmStatusBar.Name = "staAlarmStatusBar";
            this.staAlarmStatusBar.QueryName = "";
            this.staAlarmStatusBar.FilterName = "";
            this.staAlarmStatusBar.QueryProgress = 0;
            this.staAlarmStatusBar.ServerConnectionStatus = "";
            this.staAlarmStatusBar.ServerName = "";
            this.staAlarmStatusBar.Size = new System.Drawing.Size(377, 26);
            this.staAlarmStatusBar.SuppressedAlarms = 0;
            this.staAlarmStatusBar.TabIndex = 2;
            this.staAlarmStatusBar.TimeZone = null;
            this.staAlarmStatusBar.UnackedAlarms = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grdEAC);
            this.Controls.Add(this.staAlarmStatusBar);
            this.Controls.Add(this.lblNoRecordMessage);
            this.Name = "AlarmClient";
            this.Size = new System.Drawing.Size(377, 259);
            this.Resize += new System.EventHandler(this.AlarmControlGrid_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.grdEAC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ultraDataSource1)).EndInit();
            this.ResumeLayout(false);
        }
        
        #endregion 

        #region interface IWellKnownClientControl

        /// <summary>
        /// Hands the host's compiled data to every entry in m_ExpressionDataList, including the
        /// System and ref entries created at runtime.
        /// </summary>
        void IWellKnownClientControl.Compile(ICompiledData compiledData)
        {
            // Set the value on each expression data
            foreach (ExpressionData adata in m_ExpressionDataList)
            {
                // The cast needs every list entry to implement IExpression; an entry that does not
                // would throw InvalidCastException.
                IExpression expdata = (IExpression)adata;
                expdata.Compile(compiledData);
            }
        }

        [Browsable(false)]
        ICustomConfigurationData[] IWellKnownClientControl.CustomConfigurations
        {
            get
            {
                // A new array of six configuration objects is built on each get, and each one is
                // bound to this control instance.
                return new ICustomConfigurationData[]
                {
                    new ElleLix.AlarmGrid.UI.ConfigurationData.AlarmModeConfigData(this),
                    new ElleLix.AlarmGrid.UI.ConfigurationData.ColorsConfigData(this),
                    new ElleLix.AlarmGrid.UI.ConfigurationData.ColumnsDetailConfigData(this),
                    new ElleLix.AlarmGrid.UI.ConfigurationData.QueryFiltersConfigData(this),
                    new ElleLix.AlarmGrid.UI.ConfigurationData.TimeFormatAndZoneConfigData(this),
                    new ElleLix.AlarmGrid.UI.ConfigurationData.RuntimeBehaviorConfigData(this)
                };
            }
        }

        void IWellKnownClientControl.GetExpressions(
            out List<IExpression> expressions)
        {
            // The list is rebuilt on every call and follows the order of m_ExpressionDataList.
            expressions = new List<IExpression>();

            foreach (ExpressionData adata in m_ExpressionDataList)
            {
                expressions.Add(adata.Expression);
            }
        }

        void IWellKnownClientControl.GetLocalizedContent(out Dictionary<int, string> content)
        {
            // Keys are positions in the column list. For example, columns Time, Area and Priority
            // give 0→Time, 1→Area and 2→Priority display names.
            List<Column> columns = m_ColumnsManager.GetColumnList();
            content = new Dictionary<int, string>();
            for (int i = 0; i < columns.Count; i++ )
            {
                content.Add(i, columns[i].DisplayName);
            }
        }

        void IWellKnownClientControl.GetStringsForSubstitution(out List<int> content)
        {
            content = new List<int>();
            // colIdx counts only the columns that are not AlarmID, so an index here is not the
            // column's position. For example, the columns Time, AlarmID and Area yield [0, 1]. A
            // null column falls into the else branch and still receives an index.
            int colIdx = 0;
            List<Column> allColumns = m_ColumnsManager.GetColumnList();
            foreach (var column in allColumns)
            {
                if (column != null && column.ColumnName.Equals("AlarmID", StringComparison.OrdinalIgnoreCase))
                {
                }
                else
                {
                    content.Add(colIdx);
                    colIdx++;
                }
            }
        }

        [Browsable(false)]
        bool IWellKnownClientControl.HasErrors
        {
            get { return false; }
        }

        [Browsable(false)]
        bool IWellKnownClientControl.HasLocalizableContent
        {
            get
            {
                return true;
            }
        }

        void IWellKnownClientControl.Initialize(IGraphicSite site)
        {
            // The site is stored even when it is null. Each service is fetched with "as", so a
            // service that is missing or of the wrong type leaves its field null, which the later
            // null checks on m_expCreator rely on.
            m_graphicSite = site;

            if(site != null)
            {
                m_UndoService = site.GetService(typeof(IUndoRedoService)) as IUndoRedoService;
                m_SubscriptionService = site.GetService(typeof(IExpressionSubscription)) as IExpressionSubscription;
                m_StatusService = site.GetService(typeof(IUpdateErrorStatus)) as IUpdateErrorStatus;
                m_expCreator = site.GetService(typeof(IExpressionCreator)) as IExpressionCreator;
                m_containerHost = site.GetService(typeof(IContainerHost)) as IContainerHost;
            }

            // Runtime setup is skipped in the designer, so the services above are only captured
            // there.
            if (!DesignTimeMode)
            {
                InitialRuntime();
            }
        }
        #endregion

        #region private funciton

        /// <summary>
        /// Creates the system subscription.
        /// </summary>
        /// <param name="expressString">The express string.</param>
        private void CreateSystemSubscription(string expressString)
        {
            // Nothing is created when the site supplied no expression creator.
            if (m_expCreator != null)
            {
                IExpression exp = m_expCreator.CreateExpression();
                // An error is logged only when compiling changes HasError, so an expression
                // already in error before Compile is not reported.
                bool expressionErrorStateBeforeCompile = exp.HasError;
                exp.ExpressionString = expressString;
                exp.Compile(null);

                if (exp.HasError != expressionErrorStateBeforeCompile)
                {
                    MessageUtil.LogErrorMessage(
                        StringUtil.GetErrorMessage("Error_Compile_Expression", expressString));
                }

                // The entry is added even if compilation failed. The provider name "System" keeps
                // it out of GetRefValue, which only matches "ref" entries.
                ExpressionData expDat = new ExpressionData(exp, 0);
                // To indicate the expression belong to system 
                expDat.ProviderName = "System";
                m_ExpressionDataList.Add(expDat);
            }
        }
        /// <summary>
        /// Judge is it a reference string
        /// </summary>
        /// <param name="query">query</param>
        /// <returns></returns>
        private bool IsRelativeReference(string query)
        {
            // Returns false for a null or empty query. Otherwise it returns true when at least one
            // reference was found in a galaxy item's area or source segment.
            List<string> refStrList = GetAllRefString(query);

            if (refStrList == null)
            {
                return false;
            }
            else
            {
                return refStrList.Count > 0;
            }
        }


        /// <summary>
        /// Get the reference string
        /// reference string is &lt;XXXXXX&gt;
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        private List<string> GetAllRefString(string query)
        {
            // Returns null for a null or empty query, and otherwise a list that may be empty. Each
            // item from StringUtil.SplitQuerys is split on '!'. Segment 0 must end with "\galaxy",
            // segment 1 is the area and segment 2 is the source, and any further segments are
            // ignored. Duplicates are kept, because CreateRefExpression skips repeats.
            if (string.IsNullOrEmpty(query))
            {
                return null;
            }
            List<string> refStrList = new List<string>();

            int idx = 0;
            string[] serverInfos = StringUtil.SplitQuerys(query);
            for (int length = serverInfos.Length; idx < length; ++idx)
            {
                if (string.IsNullOrEmpty(serverInfos[idx]))
                {
                    continue;
                }

                string[] queryItem = serverInfos[idx].Split('!');
                // Lowercasing lets "\Galaxy" and "\galaxy" both match. Items of any other type are
                // skipped.
                string itemType = queryItem[0].ToLower();

                if (!itemType.EndsWith("\\galaxy"))
                {
                    continue;
                }
               
                string areaIDRef = "";
                if (queryItem.Length >= 2)
                {
                    // area id;
                    areaIDRef = queryItem[1].ToLower();
                    // Only one reference string is taken per segment, and it comes from the
                    // lowercased text.
                    if (ReferenceManager.IsStringContainRef(areaIDRef))
                    {
                        refStrList.Add(ReferenceManager.GetRefString(areaIDRef));
                    }
                }

                if (queryItem.Length >= 3)
                {
                    // Source ID
                    areaIDRef = queryItem[2].ToLower();
                    if (ReferenceManager.IsStringContainRef(areaIDRef))
                    {
                         refStrList.Add(ReferenceManager.GetRefString(areaIDRef));
                    }                       
                }
            }

            return refStrList;
        }


        /// <summary>
        /// Updates the local node for query.
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        private string UpdateLocalNodeForQuery(string query)
        {
            string str = string.Empty;
            if (string.IsNullOrEmpty(query)) 
            {
                return "";
            }
            //for 826136, check if the hot backup agent exist
            ElleLix.AlarmGrid.Common.HotBackUp.HotBackupHelper hotbackuphelr = new ElleLix.AlarmGrid.Common.HotBackUp.HotBackupHelper();
            string nodeName = System.Environment.MachineName;
            string[] serverInfos = StringUtil.SplitQuerys(query);
            for (int i = 0; i < serverInfos.Length; i++)
            {
                if (string.IsNullOrEmpty(serverInfos[i]))
                {
                    continue;
                }

                
                // Items with no "\\" (-1) or with "\\" at the start (0) are left as they are. Only
                // items whose "\\" appears later get "\\" plus the local machine name put in
                // front.
                if (!hotbackuphelr.CheckHotBackupExist(serverInfos[i]))
                {
                    int index_temp = serverInfos[i].IndexOf(@"\\");
                    if (index_temp > 0)
                    {
                        serverInfos[i] = @"\\" + nodeName + serverInfos[i];
                    }
                }
            }

            // Rejoins the items with single spaces, so the original separators are normalised.
            // Empty items still take part and add extra spaces. If the split produced no items,
            // the input query is returned unchanged.
            for (int i = 0; i < serverInfos.Length; i++)
            {
                if (i > 0)
                {
                    query += (" " + serverInfos[i]);
                }
                else 
                {
                    query = serverInfos[i];
                }
            }
            return query;
        }
        /// <summary>
        /// Update the reference string
        /// reference string is &lt;XXXXXX&gt;
        /// </summary>
        /// <param name="query"></param>
        /// <returns></returns>
        private string ReplaceReferenceQuery(string query)
        {
            // For each galaxy item, replaces the reference in the area and source segments with
            // its current value from GetRefValue. When the value is empty or "nodata" in any case,
            // the segment is left untouched and the raw reference stays in the query.
            if (string.IsNullOrEmpty(query))
            {
                return "";
            }

            string[] serverInfos = StringUtil.SplitQuerys(query);
            for (int i = 0; i < serverInfos.Length; i++)
            {
                if (string.IsNullOrEmpty(serverInfos[i]))
                {
                    continue;
                }

                string[] queryItem = serverInfos[i].Split('!');
                string itemType = queryItem[0].ToLower();

                //for 877221
                // Only support LG mode for the dynamic reference
                if (!itemType.EndsWith("\\galaxy"))
                {
                    continue;
                }

                string areaIDRef = "";
                string areaRef = "";
                string areaValue = "";
                if (queryItem.Length >= 2)
                {
                    // area id;
                    areaIDRef = queryItem[1].ToLower();
                    
                    // A replaced segment is rebuilt from the lowercased text. For example, if the
                    // reference is "area" and its value is "Plant1", "<Area>_X" becomes
                    // "Plant1_x".
                    if (ReferenceManager.IsStringContainRef(areaIDRef))
                    {
                        areaRef = ReferenceManager.GetRefString(areaIDRef);
                        areaValue = GetRefValue(areaRef);
                        if (!string.IsNullOrEmpty(areaValue) && !string.Equals(areaValue, "nodata", StringComparison.InvariantCultureIgnoreCase))
                        {
                           queryItem[1] = areaIDRef.Replace("<" + areaRef.ToLower() + ">", areaValue);
                        }
                        
                    }
                }

                if (queryItem.Length >= 3)
                {
                    // Sourc ID
                    areaIDRef = queryItem[2].ToLower();
                    if (ReferenceManager.IsStringContainRef(areaIDRef))
                    {
                        areaRef = ReferenceManager.GetRefString(areaIDRef);
                        areaValue = GetRefValue(areaRef);
                        if (!string.IsNullOrEmpty(areaValue) && !string.Equals(areaValue, "nodata", StringComparison.InvariantCultureIgnoreCase))
                        {
                            queryItem[2] = areaIDRef.Replace("<" + areaRef.ToLower() + ">", areaValue);
                        }
                         
                    }
                }


                // Reassembles the item with '!' between its segments, keeping every segment,
                // including those past the source.
                for (int xx = 0; xx < queryItem.Length; xx++)
                {
                    if (xx > 0)
                    {
                        serverInfos[i] += "!" + queryItem[xx];

                    }
                    else
                    {
                        serverInfos[i] = queryItem[xx];
                    }
                }
            }
            // Joins the items with single spaces, the same way as UpdateLocalNodeForQuery.
            for (int i = 0; i < serverInfos.Length; i++)
            {
                if (i > 0)
                {
                    query += (" " + serverInfos[i]);
                }
                else
                {
                    query = serverInfos[i];
                }
            }

            MessageUtil.LogTraceMessage("ReplaceReferenceQuery: return result=" + query);
            return query;
        }

        /// <summary>
        /// Gets the reference value.
        /// </summary>
        /// <param name="refStr">The reference string.</param>
        /// <returns></returns>
        private string GetRefValue(string refStr)
        {
            // Returns the value of the first "ref" entry whose expression string matches refStr,
            // ignoring case. System entries are skipped, and an empty string is returned when
            // nothing matches. GetRefValue treats that empty result the same as "nodata".
            foreach (ExpressionData adata in m_ExpressionDataList)
            {
                if (adata.ProviderName.ToLower() == "ref")
                {
                    if (adata.Expression.ExpressionString.ToLower() == refStr.ToLower())
                    {
                        return adata.Value;
                    }
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Creates the reference expression.
        /// </summary>
        /// <param name="refStr">The reference string.</param>
        private void CreateRefExpression(string refStr)
        {
            // Creates the list if needed and returns early when an expression with the same string
            // already exists (case-insensitive). This way duplicate references from
            // GetAllRefString yield a single subscription.
            if (m_ExpressionDataList == null)
                m_ExpressionDataList = new List<ExpressionData>();

            foreach (ExpressionData exData in m_ExpressionDataList)
            {
                if (exData  != null && !string.IsNullOrEmpty(exData.Expression.ExpressionString) && exData.Expression.ExpressionString.ToLower() == refStr.ToLower())
                {
                    return ;
                }
            }

            // m_expCreator is used without a null check here; StartSubscribeReference returns
            // before this point when it is null.
            IExpression exp = m_expCreator.CreateExpression();
            bool expressionErrorStateBeforeCompile = exp.HasError;
            string areaIDStr = refStr;  
            exp.ExpressionString = areaIDStr;
            exp.Compile(null);

            if (exp.HasError != expressionErrorStateBeforeCompile)
            {
                MessageUtil.LogErrorMessage(
                    StringUtil.GetErrorMessage("Error_Compile_Expression", areaIDStr));
            }
            ExpressionData expDataAreaId = new ExpressionData(exp, 0);
            //support for the ref string
            expDataAreaId.ProviderName = "ref";

            m_ExpressionDataList.Add(expDataAreaId);
        }

        /// <summary>
        /// We Subscribe Refernce String in EAC,which string like "&lt;tttt&gt;".
        /// create an express "ref.!ddd." tell express it need to be compile.,
        /// if compile success, the refence string like "&lt;Area&gt;" will be replace with
        /// the value of Area.
        /// </summary>
        private void StartSubscribeReference()
        {
            // Does nothing in design mode or without an expression creator. Otherwise it creates
            // ref expressions from either the distributed-alarm query or the selected filter, then
            // subscribes them.
            if (DesignTimeMode || m_expCreator == null)
            {
                return;
            }
            //for the 652418
            //There are two scenarios 
            // 1. For Distriute Alarm mode
            // 2. for Alarm Server Mode Alarm 
            if (this.IsDistributeAlarm())
            {
                // The query in effect at subscription time is kept in m_SubscribeAlarmQuery.
                m_SubscribeAlarmQuery = GetQuery(); // must save Query, because the query of IAlarmClientDataProvider may be change.

                bool bNeedSubscribe = false;              

                // After this quick containment check, the parse below may still find no
                // galaxy-item references. In that case no expressions are created, but
                // SubscribeOperator is still called.
                if (ReferenceManager.IsStringContainRef(m_SubscribeAlarmQuery))
                {
                    List<string> refStrList = GetAllRefString(m_SubscribeAlarmQuery);
                    for (int k = refStrList.Count, i = 0; i < k; i++)
                    {
                        //create express string "ref.!DDDD."
                        CreateRefExpression(refStrList[i]);
                    }
                    bNeedSubscribe = true;
                }
                if (bNeedSubscribe)
                {
                    SubscribeOperator();
                }
            }
            else // Alarm Server.
            {
                // Falls back to DefaultFilter when no filter matches FavoritesName.
                Filter filter = QueryFilters.GetFilterByName(FavoritesName);
                if (filter == null) filter = QueryFilters.DefaultFilter;

                bool bNeedSubscribe = false;

                if(filter.IsRelativeReference())
                {
                    List<string> refStrList = filter.GetRefStrs();
                    for (int k = refStrList.Count, i = 0; i < k; i++)
                    {
                        CreateRefExpression(refStrList[i]);
                    }
                    bNeedSubscribe = true;
                }
                if (bNeedSubscribe)
                {
                    SubscribeOperator();
                }
            }
        }

        /// <summary>
        /// replace "me.tagname" with m_CurrentTagRef,
        /// Replace "me.area" with m_CurrentAreaRef
        /// </summary>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        private string ReplaceRef(string query)
        {
            // Replace is case-sensitive, so only these exact lowercase forms are substituted. If
            // m_CurrentTagRef or m_CurrentAreaRef is null, string.Replace removes the matched text
            // instead of inserting a value.
            query = query.Replace("me.tagname", m_CurrentTagRef);
            query = query.Replace("mytagname", m_CurrentTagRef);
            query = query.Replace("me.area", m_CurrentAreaRef);
            query = query.Replace("myarea", m_CurrentAreaRef);
            return query;
        }
        #endregion
    }
}
