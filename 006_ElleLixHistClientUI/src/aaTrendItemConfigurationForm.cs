/*
 * Edits one trend item's display, target region, retrieval and expression settings in a tabbed
 * WinForms dialog. Assigning TrendItem loads every control from the item, its chart and its tag's
 * server, and from then on the change handlers only mark the dialog dirty by enabling Apply.
 * OnApply runs for both OK and Apply: it checks the typed values, writes them back to the item,
 * and then asks the chart to rescale, redraw or refetch data depending on what changed.
 * Target-region edits go to a private copy, m_targetRegion, which the list view, clipboard
 * commands and file loading change and which OnApply hands to the item. The static
 * aaRetrievalStyles members are shared with the retrieval style list, so the setter points
 * aaRetrievalStyles.retrievalTrendItem at the item being edited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections;
using System.Globalization;
using System.Text;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;
using ElleLix.HistClient.TagPicker;
using ElleLix.Diagnostics;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Summary description for aaTrendItemConfigurationForm.
    /// </summary>
    internal class aaTrendItemConfigurationForm : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ErrorProvider tlErrorProvider;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Item being edited. It is set only through the TrendItem property, whose setter loads
        /// every control from it.
        /// </summary>
        aaTrendItem             m_trendItem;  
        /// <summary>
        /// Set by the expression box's TextChanged handler and cleared once OnApply has written the
        /// expression to the tag, so an expression is validated and pushed only after it changes.
        /// </summary>
        bool                    IsExpressionEdited = false;
        bool                    IsAliasEdited = false;//If name is edited, the item will retrieve data using the new name
        /// <summary>
        /// Receives the new expression and alias through UpdateListViewItemTagName after an apply.
        /// It comes from the TrendItemEditor property and must be set before an expression or alias
        /// edit is applied.
        /// </summary>
        aaTrendItemEditor       m_trendItemEditor;
        private System.Windows.Forms.TabControl tabControlTrendItemConfiguration;
        private System.Windows.Forms.ComboBox cboXAxisTag;
        private System.Windows.Forms.Label lblXAxisTag;
        private System.Windows.Forms.TextBox txtTimeOffset;
        private System.Windows.Forms.Label lblTimeOffset;
        private System.Windows.Forms.Label lblType;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.Label lblDecimalPlaces;
        private System.Windows.Forms.DateTimePicker dtStartTime;
        private System.Windows.Forms.Label lblStartTime;
        private System.Windows.Forms.ComboBox cboDecimalPlaces;
        private System.Windows.Forms.ComboBox cboTrendType;
        private System.Windows.Forms.GroupBox grpTrendPen;
        private System.Windows.Forms.ComboBox cboFormat;
        private System.Windows.Forms.GroupBox grpValueAxisRange;
        private System.Windows.Forms.TextBox txtTopY;
        private System.Windows.Forms.TextBox txtBottomY;
        private System.Windows.Forms.Label lblTop;
        private System.Windows.Forms.Label lblBottom;
        private System.Windows.Forms.TabPage tabTargetRegion;
        private System.Windows.Forms.TabPage tabGeneral;
        private System.Windows.Forms.TabPage tabEditExpression;
        private System.Windows.Forms.CheckBox chkShowTargetRegion;
        private System.Windows.Forms.Button btnTargetRegionAdd;
        private System.Windows.Forms.Button btnTargetRegionUp;
        private System.Windows.Forms.Button btnTargetRegionDown;
        private System.Windows.Forms.Button btnTargetRegionLoadFile;
        /// <summary>
        /// Working copy of the item's target region. The list view, clipboard commands and file
        /// loading change only this copy. OnApply hands it to the item, and Apply then takes a
        /// fresh copy so that later edits stay separate from the applied region.
        /// </summary>
        private aaTargetRegion m_targetRegion = null;
        /// <summary>
        /// AdaptToTargetRegion clears this when the region asks for more than two editing prompts
        /// per row.
        /// </summary>
        private bool m_bIsXYTargetRegion = true;
        /// <summary>
        /// Hidden text box that the list view's StartEditing uses as its in-place cell editor. It
        /// sits on the target region tab so that it can be placed over a cell.
        /// </summary>
        private System.Windows.Forms.TextBox m_EditControl;

        /// <summary>
        /// Shared localizer for every user-facing message and list entry here. The retrieval style
        /// matching also compares against its aaTrend_CustomRetrievalStyle string.
        /// </summary>
        private static readonly aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cboItemRetrievalStyle;
        private aaRetrievalTabControl aaRetrievalTabControlItem;
        private System.Windows.Forms.TabPage tabPageItemRetrieval;
        private aaPenEditor trendPen;
        private System.Windows.Forms.Label lblExpression;
        private System.Windows.Forms.TextBox txtExpression;
        private System.Windows.Forms.Label lblAlias;
        private System.Windows.Forms.TextBox txtAlias;
        /// <summary>
        /// Lower limit, in pixels, that SizeColumnsToData applies after a column has been
        /// auto-sized to its content.
        /// </summary>
        private const int MINIMUM_TARGET_REGION_COLUMN_WIDTH = 40;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnClearAll;

        /// <summary>
        /// Retrieval style seen by the last style change. The style handler calls EnableControls on
        /// the tab control only when the new style differs from this one.
        /// </summary>
        private aaRetrievalStyle m_LastSelectedRetrievalStyle;

        private aaEditableListView lvTargetRegion;
        private System.Windows.Forms.ContextMenu targetRegionContextMenu;
        private System.Windows.Forms.MenuItem mnuItemCut;
        private System.Windows.Forms.MenuItem mnuItemCopy;
        private System.Windows.Forms.MenuItem mnuItemPaste;
        private CheckBox ChkAutoPrecision;
        /// <summary>
        /// Checks ExpressionName in OnApply before an edited expression or alias is written to the
        /// tag.
        /// </summary>
        private ExpressionValidator m_ExpressionValidator;
        /// <summary>
        /// Result of the last OnApply. It is true after any early return, so OK and Apply can keep
        /// the dialog open and leave Apply enabled.
        /// </summary>
        private bool m_bApplyFailed = false;
        /// <summary>
        /// Becomes the expression box's MaxLength, so typed or pasted expressions are cut off at
        /// this many characters.
        /// </summary>
        private const int MAX_EXPRESSION_lENGTH = 4000;
        #region aaTrendItemConfigurationForm Construction & Destruction

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, ControlThread=true)]
        public aaTrendItemConfigurationForm()
        {
            // Makes resource lookups use the same culture as number and date formatting, so the
            // localized labels match the formats that double.Parse and ToString use later on.
            System.Threading.Thread.CurrentThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentCulture;

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Creates the cell editor used by lvTargetRegion_DoubleClick. It stays hidden until
            // the list view starts editing a cell.
            m_EditControl = new TextBox();
            m_EditControl.Visible = false;
            tabTargetRegion.Controls.Add(m_EditControl);

            m_bIsXYTargetRegion = true;

            // The decimal-place entries are int items, so TrendItem's setter and OnApply select
            // and read them as boxed ints.
            cboDecimalPlaces.Items.AddRange(aaTrendItem.GetTrendItemDecimalPlaces());

            // Each format entry is a pair: its DisplayString is shown, and its Object is the
            // aaTrendValueFormat that is read back through SelectedValue.
            cboFormat.DataSource = aaTrendItem.GetTrendItemValueFormats();
            cboFormat.DisplayMember = "DisplayString";
            cboFormat.ValueMember = "Object";

            // Doesn't appear that resx can handle these
            lblStartTime.Bounds = lblTimeOffset.Bounds;
            // The start-time picker and the time-offset box occupy the same spot. The TrendItem
            // setter shows only the pair that fits the chart's date mode.
            dtStartTime.Bounds = txtTimeOffset.Bounds;

            // This is a default until a trend item is assigned. The TrendItem setter replaces it
            // with the style that is actually selected.
            m_LastSelectedRetrievalStyle = aaRetrievalStyle.AppSetting;

            //Suppress
            aaRetrievalTabControlItem.EnablePhantomCycle = false;
            // Phantom cycle options are switched off here, and again after every retrieval style
            // load or selection change.
            aaRetrievalTabControlItem.ShowPhantomFilter = false;
            m_ExpressionValidator = new ExpressionValidator();

        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Application.Idle is a static event, so the handler that AdaptToTargetRegion adds
            // must be removed here. Otherwise the application would keep calling OnIdle on this
            // form after it is gone.
            Application.Idle -= new EventHandler(OnIdle);

            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        // Begin Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Security.Permissions.UIPermission(System.Security.Permissions.SecurityAction.Assert, Window=System.Security.Permissions.UIPermissionWindow.AllWindows)]
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, UnmanagedCode=true)]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(aaTrendItemConfigurationForm));
            ElleLix.HistClient.aaPenProperties aaPenProperties4 = new ElleLix.HistClient.aaPenProperties();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tlErrorProvider = new ErrorProvider(components);
            this.tabControlTrendItemConfiguration = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.tabEditExpression = new System.Windows.Forms.TabPage();
            this.ChkAutoPrecision = new System.Windows.Forms.CheckBox();
            this.lblStartTime = new System.Windows.Forms.Label();
            this.lblDecimalPlaces = new System.Windows.Forms.Label();
            this.lblXAxisTag = new System.Windows.Forms.Label();
            this.cboXAxisTag = new System.Windows.Forms.ComboBox();
            this.lblType = new System.Windows.Forms.Label();
            this.grpValueAxisRange = new System.Windows.Forms.GroupBox();
            this.txtTopY = new System.Windows.Forms.TextBox();
            this.txtBottomY = new System.Windows.Forms.TextBox();
            this.lblTop = new System.Windows.Forms.Label();
            this.lblBottom = new System.Windows.Forms.Label();
            this.cboTrendType = new System.Windows.Forms.ComboBox();
            this.lblFormat = new System.Windows.Forms.Label();
            this.lblTimeOffset = new System.Windows.Forms.Label();
            this.grpTrendPen = new System.Windows.Forms.GroupBox();
            this.trendPen = new ElleLix.HistClient.UI.aaPenEditor();
            this.dtStartTime = new System.Windows.Forms.DateTimePicker();
            this.cboFormat = new System.Windows.Forms.ComboBox();
            this.txtTimeOffset = new System.Windows.Forms.TextBox();
            this.cboDecimalPlaces = new System.Windows.Forms.ComboBox();
            this.tabTargetRegion = new System.Windows.Forms.TabPage();
            this.lvTargetRegion = new ElleLix.HistClient.TagPicker.aaEditableListView();
            this.targetRegionContextMenu = new System.Windows.Forms.ContextMenu();
            this.mnuItemCut = new System.Windows.Forms.MenuItem();
            this.mnuItemCopy = new System.Windows.Forms.MenuItem();
            this.mnuItemPaste = new System.Windows.Forms.MenuItem();
            this.btnTargetRegionDown = new System.Windows.Forms.Button();
            this.btnTargetRegionUp = new System.Windows.Forms.Button();
            this.chkShowTargetRegion = new System.Windows.Forms.CheckBox();
            this.btnTargetRegionAdd = new System.Windows.Forms.Button();
            this.btnClearAll = new System.Windows.Forms.Button();
            this.btnTargetRegionLoadFile = new System.Windows.Forms.Button();
            this.tabPageItemRetrieval = new System.Windows.Forms.TabPage();
            this.aaRetrievalTabControlItem = new ElleLix.HistClient.UI.aaRetrievalTabControl();
            this.cboItemRetrievalStyle = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnApply = new System.Windows.Forms.Button();
            this.lblExpression = new System.Windows.Forms.Label();
            this.txtExpression = new System.Windows.Forms.TextBox();
            this.lblAlias = new System.Windows.Forms.Label();
            this.txtAlias = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.tlErrorProvider)).BeginInit();
            this.tabControlTrendItemConfiguration.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabEditExpression.SuspendLayout();
            this.grpValueAxisRange.SuspendLayout();
            this.grpTrendPen.SuspendLayout();
            this.tabTargetRegion.SuspendLayout();
            this.tabPageItemRetrieval.SuspendLayout();
            this.SuspendLayout();
            //
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // tlErrorProvider
            // 
            this.tlErrorProvider.ContainerControl = this;
            resources.ApplyResources(this.tlErrorProvider, "tlErrorProvider");
            // 
            // tabControlTrendItemConfiguration
            // 
            this.tabControlTrendItemConfiguration.Controls.Add(this.tabGeneral);
            this.tabControlTrendItemConfiguration.Controls.Add(this.tabTargetRegion);
            this.tabControlTrendItemConfiguration.Controls.Add(this.tabPageItemRetrieval);
            this.tabControlTrendItemConfiguration.Controls.Add(this.tabEditExpression);
            resources.ApplyResources(this.tabControlTrendItemConfiguration, "tabControlTrendItemConfiguration");
            this.tabControlTrendItemConfiguration.Name = "tabControlTrendItemConfiguration";
            this.tabControlTrendItemConfiguration.SelectedIndex = 0;
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.ChkAutoPrecision);
            this.tabGeneral.Controls.Add(this.lblStartTime);
            this.tabGeneral.Controls.Add(this.lblDecimalPlaces);
            this.tabGeneral.Controls.Add(this.lblXAxisTag);
            this.tabGeneral.Controls.Add(this.cboXAxisTag);
            this.tabGeneral.Controls.Add(this.lblType);
            this.tabGeneral.Controls.Add(this.grpValueAxisRange);
            this.tabGeneral.Controls.Add(this.cboTrendType);
            this.tabGeneral.Controls.Add(this.lblFormat);
            this.tabGeneral.Controls.Add(this.lblTimeOffset);
            this.tabGeneral.Controls.Add(this.grpTrendPen);
            this.tabGeneral.Controls.Add(this.dtStartTime);
            this.tabGeneral.Controls.Add(this.cboFormat);
            this.tabGeneral.Controls.Add(this.txtTimeOffset);
            this.tabGeneral.Controls.Add(this.cboDecimalPlaces);
            resources.ApplyResources(this.tabGeneral, "tabGeneral");
            this.tabGeneral.Name = "tabGeneral";
            // 
            // tabEditExpression
            // 
            this.tabEditExpression.Controls.Add(this.lblExpression);
            this.tabEditExpression.Controls.Add(this.txtExpression);
            this.tabEditExpression.Controls.Add(this.lblAlias);
            this.tabEditExpression.Controls.Add(this.txtAlias);
            resources.ApplyResources(this.tabEditExpression, "tabEditExpression");
            this.tabEditExpression.Name = "tabEditExpression";
            // 
            // ChkAutoPrecision
            // 
            resources.ApplyResources(this.ChkAutoPrecision, "ChkAutoPrecision");
            this.ChkAutoPrecision.Name = "ChkAutoPrecision";
            this.ChkAutoPrecision.UseVisualStyleBackColor = true;
            this.ChkAutoPrecision.CheckedChanged += new System.EventHandler(this.ChkAutoPrecision_CheckedChanged);
            // 
            // lblStartTime
            // 
            resources.ApplyResources(this.lblStartTime, "lblStartTime");
            this.lblStartTime.Name = "lblStartTime";
            // 
            // lblDecimalPlaces
            // 
            resources.ApplyResources(this.lblDecimalPlaces, "lblDecimalPlaces");
            this.lblDecimalPlaces.BackColor = System.Drawing.SystemColors.Control;
            this.lblDecimalPlaces.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblDecimalPlaces.Name = "lblDecimalPlaces";
            // 
            // lblXAxisTag
            // 
            resources.ApplyResources(this.lblXAxisTag, "lblXAxisTag");
            this.lblXAxisTag.BackColor = System.Drawing.SystemColors.Control;
            this.lblXAxisTag.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblXAxisTag.Name = "lblXAxisTag";
            // 
            // cboXAxisTag
            // 
            this.cboXAxisTag.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cboXAxisTag.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboXAxisTag, "cboXAxisTag");
            this.cboXAxisTag.Name = "cboXAxisTag";
            this.cboXAxisTag.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.cboXAxisTag_DrawItem);
            this.cboXAxisTag.SelectedIndexChanged += new System.EventHandler(this.cboXAxisTag_SelectedIndexChanged);
            // 
            // lblType
            // 
            resources.ApplyResources(this.lblType, "lblType");
            this.lblType.BackColor = System.Drawing.SystemColors.Control;
            this.lblType.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblType.Name = "lblType";
            // 
            // grpValueAxisRange
            // 
            this.grpValueAxisRange.BackColor = System.Drawing.SystemColors.Control;
            this.grpValueAxisRange.Controls.Add(this.txtTopY);
            this.grpValueAxisRange.Controls.Add(this.txtBottomY);
            this.grpValueAxisRange.Controls.Add(this.lblTop);
            this.grpValueAxisRange.Controls.Add(this.lblBottom);
            this.grpValueAxisRange.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.grpValueAxisRange, "grpValueAxisRange");
            this.grpValueAxisRange.Name = "grpValueAxisRange";
            this.grpValueAxisRange.TabStop = false;
            // 
            // txtTopY
            // 
            resources.ApplyResources(this.txtTopY, "txtTopY");
            this.txtTopY.Name = "txtTopY";
            this.txtTopY.TextChanged += new System.EventHandler(this.ValueAxisRangeChanged);
            // 
            // txtBottomY
            // 
            resources.ApplyResources(this.txtBottomY, "txtBottomY");
            this.txtBottomY.Name = "txtBottomY";
            this.txtBottomY.TextChanged += new System.EventHandler(this.ValueAxisRangeChanged);
            // 
            // lblTop
            // 
            resources.ApplyResources(this.lblTop, "lblTop");
            this.lblTop.BackColor = System.Drawing.SystemColors.Control;
            this.lblTop.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblTop.Name = "lblTop";
            // 
            // lblBottom
            // 
            resources.ApplyResources(this.lblBottom, "lblBottom");
            this.lblBottom.BackColor = System.Drawing.SystemColors.Control;
            this.lblBottom.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblBottom.Name = "lblBottom";
            // 
            // cboTrendType
            // 
            this.cboTrendType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboTrendType, "cboTrendType");
            this.cboTrendType.Name = "cboTrendType";
            this.cboTrendType.SelectedIndexChanged += new System.EventHandler(this.TrendTypeChanged);
            // 
            // lblFormat
            // 
            resources.ApplyResources(this.lblFormat, "lblFormat");
            this.lblFormat.BackColor = System.Drawing.SystemColors.Control;
            this.lblFormat.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblFormat.Name = "lblFormat";
            // 
            // lblTimeOffset
            // 
            resources.ApplyResources(this.lblTimeOffset, "lblTimeOffset");
            this.lblTimeOffset.BackColor = System.Drawing.SystemColors.Control;
            this.lblTimeOffset.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblTimeOffset.Name = "lblTimeOffset";
            // 
            // grpTrendPen
            // 
            this.grpTrendPen.BackColor = System.Drawing.SystemColors.Control;
            this.grpTrendPen.Controls.Add(this.trendPen);
            this.grpTrendPen.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.grpTrendPen, "grpTrendPen");
            this.grpTrendPen.Name = "grpTrendPen";
            this.grpTrendPen.TabStop = false;
            // 
            // trendPen
            // 
            this.trendPen.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.trendPen, "trendPen");
            this.trendPen.Name = "trendPen";
            this.trendPen.PenColor = System.Drawing.Color.Transparent;
            aaPenProperties4.Color = System.Drawing.Color.Transparent;
            aaPenProperties4.DashStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            aaPenProperties4.Style = ElleLix.HistClient.Util.aaDashStyle.Solid;
            aaPenProperties4.Width = 1;
            this.trendPen.PenProperties = aaPenProperties4;
            this.trendPen.PenStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.trendPen.PenWidth = 1;
            this.trendPen.PenColorChanged += new ElleLix.HistClient.UI.aaPenEditor.PenColorChangedDelegate(this.OnPenChanged);
            this.trendPen.PenWidthChanged += new ElleLix.HistClient.UI.aaPenEditor.PenWidthChangedDelegate(this.OnPenChanged);
            this.trendPen.PenStyleChanged += new ElleLix.HistClient.UI.aaPenEditor.PenStyleChangedDelegate(this.OnPenChanged);
            // 
            // dtStartTime
            // 
            resources.ApplyResources(this.dtStartTime, "dtStartTime");
            this.dtStartTime.Name = "dtStartTime";
            this.dtStartTime.Value = new System.DateTime(2006, 4, 14, 8, 56, 52, 375);
            this.dtStartTime.ValueChanged += new System.EventHandler(this.dtStartTime_ValueChanged);
            // 
            // cboFormat
            // 
            this.cboFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboFormat, "cboFormat");
            this.cboFormat.Name = "cboFormat";
            this.cboFormat.SelectedIndexChanged += new System.EventHandler(this.FormatChanged);
            // 
            // txtTimeOffset
            // 
            resources.ApplyResources(this.txtTimeOffset, "txtTimeOffset");
            this.txtTimeOffset.Name = "txtTimeOffset";
            this.txtTimeOffset.TextChanged += new System.EventHandler(this.TimeOffsetChanged);
            //
            // txtExpression
            // 
            resources.ApplyResources(this.txtExpression, "txtExpression");
            this.txtExpression.Name = "txtExpression";
            this.txtExpression.TextChanged += new EventHandler(this.ExpressionEdited);
            this.txtExpression.MaxLength = MAX_EXPRESSION_lENGTH;
            // 
            // txtAlias
            // 
            resources.ApplyResources(this.txtAlias, "txtAlias");
            this.txtAlias.Name = "txtAlias";
            this.txtAlias.TextChanged += new EventHandler(this.AliasEdited);
            // 
            // cboDecimalPlaces
            // 
            this.cboDecimalPlaces.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboDecimalPlaces, "cboDecimalPlaces");
            this.cboDecimalPlaces.Name = "cboDecimalPlaces";
            this.cboDecimalPlaces.SelectedIndexChanged += new System.EventHandler(this.DecimalPlacesChanged);
            // 
            // tabTargetRegion
            // 
            this.tabTargetRegion.Controls.Add(this.lvTargetRegion);
            this.tabTargetRegion.Controls.Add(this.btnTargetRegionDown);
            this.tabTargetRegion.Controls.Add(this.btnTargetRegionUp);
            this.tabTargetRegion.Controls.Add(this.chkShowTargetRegion);
            this.tabTargetRegion.Controls.Add(this.btnTargetRegionAdd);
            this.tabTargetRegion.Controls.Add(this.btnClearAll);
            this.tabTargetRegion.Controls.Add(this.btnTargetRegionLoadFile);
            resources.ApplyResources(this.tabTargetRegion, "tabTargetRegion");
            this.tabTargetRegion.Name = "tabTargetRegion";
            // 
            // lvTargetRegion
            // 
            resources.ApplyResources(this.lvTargetRegion, "lvTargetRegion");
            this.lvTargetRegion.AllowRowDragAndDrop = false;
            this.lvTargetRegion.AutoArrange = false;
            this.lvTargetRegion.ContextMenu = this.targetRegionContextMenu;
            this.lvTargetRegion.DeleteRowOnValidationFailure = false;
            this.lvTargetRegion.FullRowSelect = true;
            this.lvTargetRegion.GridLines = true;
            this.lvTargetRegion.HideSelection = false;
            this.lvTargetRegion.Name = "lvTargetRegion";
            this.lvTargetRegion.SeqName = null;
            this.lvTargetRegion.UseCompatibleStateImageBehavior = false;
            this.lvTargetRegion.View = System.Windows.Forms.View.Details;
            this.lvTargetRegion.OnHScroll += new HScrollEvent(this.lvTargetRegion_OnHScroll);
            this.lvTargetRegion.OnVScroll += new VScrollEvent(this.lvTargetRegion_OnVScroll);
            this.lvTargetRegion.SubItemchanged += new SubItemChangedEventHandler(this.lvTargetRegion_SubItemchanged);
            this.lvTargetRegion.ValidateControlValue += new aaEditableListView.ValidateControlValueEvent(this.lvTargetRegion_ValidateControlValue);
            this.lvTargetRegion.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvTargetRegion_ColumnClick);
            this.lvTargetRegion.DoubleClick += new System.EventHandler(this.lvTargetRegion_DoubleClick);
            this.lvTargetRegion.KeyDown += new System.Windows.Forms.KeyEventHandler(this.lvTargetRegion_KeyDown);
            this.lvTargetRegion.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lvTargetRegion_MouseDown);
            // 
            // targetRegionContextMenu
            // 
            this.targetRegionContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuItemCut,
            this.mnuItemCopy,
            this.mnuItemPaste});
            // 
            // mnuItemCut
            // 
            this.mnuItemCut.Index = 0;
            resources.ApplyResources(this.mnuItemCut, "mnuItemCut");
            this.mnuItemCut.Click += new System.EventHandler(this.mnuItemCut_Click);
            // 
            // mnuItemCopy
            // 
            this.mnuItemCopy.Index = 1;
            resources.ApplyResources(this.mnuItemCopy, "mnuItemCopy");
            this.mnuItemCopy.Click += new System.EventHandler(this.mnuItemCopy_Click);
            // 
            // mnuItemPaste
            // 
            this.mnuItemPaste.Index = 2;
            resources.ApplyResources(this.mnuItemPaste, "mnuItemPaste");
            this.mnuItemPaste.Click += new System.EventHandler(this.mnuItemPaste_Click);
            // 
            // btnTargetRegionDown
            // 
            resources.ApplyResources(this.btnTargetRegionDown, "btnTargetRegionDown");
            this.btnTargetRegionDown.Name = "btnTargetRegionDown";
            this.btnTargetRegionDown.Click += new System.EventHandler(this.btnTargetRegionDown_Click);
            // 
            // btnTargetRegionUp
            // 
            resources.ApplyResources(this.btnTargetRegionUp, "btnTargetRegionUp");
            this.btnTargetRegionUp.Name = "btnTargetRegionUp";
            this.btnTargetRegionUp.Click += new System.EventHandler(this.btnTargetRegionUp_Click);
            // 
            // chkShowTargetRegion
            // 
            resources.ApplyResources(this.chkShowTargetRegion, "chkShowTargetRegion");
            this.chkShowTargetRegion.Name = "chkShowTargetRegion";
            this.chkShowTargetRegion.CheckedChanged += new System.EventHandler(this.chkShowTargetRegion_CheckedChanged);
            // 
            // btnTargetRegionAdd
            // 
            resources.ApplyResources(this.btnTargetRegionAdd, "btnTargetRegionAdd");
            this.btnTargetRegionAdd.Name = "btnTargetRegionAdd";
            this.btnTargetRegionAdd.Click += new System.EventHandler(this.btnTargetRegionAdd_Click);
            // 
            // btnClearAll
            // 
            resources.ApplyResources(this.btnClearAll, "btnClearAll");
            this.btnClearAll.Name = "btnClearAll";
            this.btnClearAll.Click += new System.EventHandler(this.btnClearAll_Click);
            // 
            // btnTargetRegionLoadFile
            // 
            resources.ApplyResources(this.btnTargetRegionLoadFile, "btnTargetRegionLoadFile");
            this.btnTargetRegionLoadFile.Name = "btnTargetRegionLoadFile";
            this.btnTargetRegionLoadFile.Click += new System.EventHandler(this.btnTargetRegionLoadFile_Click);
            // 
            // tabPageItemRetrieval
            // 
            this.tabPageItemRetrieval.Controls.Add(this.aaRetrievalTabControlItem);
            this.tabPageItemRetrieval.Controls.Add(this.cboItemRetrievalStyle);
            this.tabPageItemRetrieval.Controls.Add(this.label4);
            resources.ApplyResources(this.tabPageItemRetrieval, "tabPageItemRetrieval");
            this.tabPageItemRetrieval.Name = "tabPageItemRetrieval";
            // 
            // aaRetrievalTabControlItem
            // 
            this.aaRetrievalTabControlItem.AnalogFilter = "";
            this.aaRetrievalTabControlItem.CycleCount = 0;
            this.aaRetrievalTabControlItem.EnableAnalogFilter = false;
            this.aaRetrievalTabControlItem.EnablePhantomCycle = false;
            this.aaRetrievalTabControlItem.FireApplyEvent = false;
            this.aaRetrievalTabControlItem.FireResolutionEventOnTextChange = true;
            this.aaRetrievalTabControlItem.HistoryVersion = ElleLix.HistClient.Database.aaRetrievalVersion.Default;
            this.aaRetrievalTabControlItem.InterpolationType = ElleLix.HistClient.Database.aaInterpolationType.Undefined;
            resources.ApplyResources(this.aaRetrievalTabControlItem, "aaRetrievalTabControlItem");
            this.aaRetrievalTabControlItem.Name = "aaRetrievalTabControlItem";
            this.aaRetrievalTabControlItem.PhantomCycleSelected = false;
            this.aaRetrievalTabControlItem.PredictiveOpacity = 70;
            this.aaRetrievalTabControlItem.QualityRule = ElleLix.HistClient.Database.aaQualityRules.DefaultAtCycleBoundaries;
            this.aaRetrievalTabControlItem.Resolution = 0;
            this.aaRetrievalTabControlItem.RetrievalMode = ElleLix.HistClient.Database.aaRetrievalMode.Cyclic;
            this.aaRetrievalTabControlItem.RowLimit = 0;
            this.aaRetrievalTabControlItem.Server = null;
            this.aaRetrievalTabControlItem.ShowAnalogFilter = false;
            this.aaRetrievalTabControlItem.ShowPhantomFilter = false;
            this.aaRetrievalTabControlItem.State = "";
            this.aaRetrievalTabControlItem.StateCalculation = ElleLix.HistClient.Database.aaStateCalculation.DefaultAtCycleBoundaries;
            this.aaRetrievalTabControlItem.TimeDeadband = 0;
            this.aaRetrievalTabControlItem.TimeStampRule = ElleLix.HistClient.Database.aaTimeStampRules.DefaultAtCycleBoundaries;
            this.aaRetrievalTabControlItem.TrendItemLevelSelected = false;
            this.aaRetrievalTabControlItem.UIForAddIn = ElleLix.HistClient.Database.ExpectedUI.TrendItem;
            this.aaRetrievalTabControlItem.UseAutoCycles = true;
            this.aaRetrievalTabControlItem.UserCanToggleAutoCycles = true;
            this.aaRetrievalTabControlItem.UserCanToggleStateUsage = false;
            this.aaRetrievalTabControlItem.UserDefinedConfigMode = false;
            this.aaRetrievalTabControlItem.UseResolution = false;
            this.aaRetrievalTabControlItem.UseState = true;
            this.aaRetrievalTabControlItem.UseStringHistory = false;
            this.aaRetrievalTabControlItem.ValueDeadband = 0;
            this.aaRetrievalTabControlItem.SelectionChanged += new ElleLix.HistClient.UI.aaRetrievalTabControl.SelectionChangedDelegate(this.aaRetrievalTabControlItem_SelectionChanged);
            this.aaRetrievalTabControlItem.ResolutionControlEvent += new ElleLix.HistClient.UI.aaRetrievalTabControl.ResolutionPickerEventDelegate(this.aaRetrievalTabControlItem_ResolutionControlEvent);
            // 
            // cboItemRetrievalStyle
            // 
            this.cboItemRetrievalStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.cboItemRetrievalStyle, "cboItemRetrievalStyle");
            this.cboItemRetrievalStyle.Name = "cboItemRetrievalStyle";
            this.cboItemRetrievalStyle.SelectedIndexChanged += new System.EventHandler(this.cboItemRetrievalStyle_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // lblExpression
            // 
            resources.ApplyResources(this.lblExpression, "lblExpression");
            this.lblExpression.Name = "lblExpression";
            //
            // lblAlias
            // 
            resources.ApplyResources(this.lblAlias, "lblAlias");
            this.lblAlias.Name = "lblAlias";
            // 
            // btnApply
            // 
            resources.ApplyResources(this.btnApply, "btnApply");
            this.btnApply.Name = "btnApply";
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // aaTrendItemConfigurationForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.btnCancel;
            this.MaximizeBox = false;
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.tabControlTrendItemConfiguration);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "aaTrendItemConfigurationForm";
            this.Activated += new System.EventHandler(this.aaTrendItemConfigurationForm_Activated);
            this.Load += new EventHandler(this.aaTrendItemConfigurationForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tlErrorProvider)).EndInit();
            this.tabControlTrendItemConfiguration.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabGeneral.PerformLayout();
            this.tabEditExpression.ResumeLayout(false);
            this.tabEditExpression.PerformLayout();
            this.grpValueAxisRange.ResumeLayout(false);
            this.grpValueAxisRange.PerformLayout();
            this.grpTrendPen.ResumeLayout(false);
            this.tabTargetRegion.ResumeLayout(false);
            this.tabPageItemRetrieval.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #region GUI Code (including all the event handlers)

        /// <summary>
        /// Every change handler ends here with true, so Apply becomes clickable on the first edit.
        /// The TrendItem setter ends with false to undo the enabling caused by its own loading.
        /// </summary>
        private void EnableApply(bool bEnable)
        {
            btnApply.Enabled = bEnable;
        }
        /// <summary>
        /// Only AliasEdited changes OK, and it uses this to block an empty alias.
        /// </summary>
        private void EnableOK(bool bEnable)
        {
            btnOK.Enabled = bEnable;
        }

        /// <summary>
        /// Reconfigures the retrieval tab for the newly chosen style. For the app-setting and
        /// user-defined styles it also copies chart-wide options into the tab for display. The item
        /// itself changes only in OnApply, except for the user-defined query.
        /// </summary>
        private void cboItemRetrievalStyle_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // SelectedValue is the aaRetrievalStyle stored in the entry's Object member. The
            // displayed text is read separately through SelectedItem.ToString().
            aaRetrievalStyle styleType = (aaRetrievalStyle)cboItemRetrievalStyle.SelectedValue;

            //Clear the legacy flag so that the UI comes up correctly.
            switch (styleType)
            {
                // The app-setting style hides the retrieval tab because the chart-wide options
                // copied in below decide retrieval.
                case aaRetrievalStyle.AppSetting:
                    aaRetrievalTabControlItem.SpecialStyleConfigMode = false;
                    aaRetrievalTabControlItem.UserDefinedConfigMode = false;
                    aaRetrievalTabControlItem.Visible = false;
                    aaRetrievalTabControlItem.LoadTransformationData(false, false);
                    break;

                // Custom entries are told apart by their display text. An entry containing "Custom
                // style" loads the custom-style transformation data; the others load the ordinary
                // data.
                case aaRetrievalStyle.Custom:
                    aaRetrievalTabControlItem.SpecialStyleConfigMode = false;
                    aaRetrievalTabControlItem.UserDefinedConfigMode = false;
                    aaRetrievalTabControlItem.Visible = true;
                    if(cboItemRetrievalStyle.SelectedItem.ToString().Contains("Custom style"))
                    {
                        aaRetrievalTabControlItem.LoadTransformationDataforCustomStyle(true, true);
                    }
                    else
                    {
                        aaRetrievalTabControlItem.LoadTransformationData(false, false);
                    }
                    break;

                // XML-defined styles switch the tab control into its special-style mode. A style
                // whose text contains "BestFit" loads transformation data with both flags set.
                case aaRetrievalStyle.XMLDefined:
                    aaRetrievalTabControlItem.SpecialStyleConfigMode = true;
                    aaRetrievalTabControlItem.UserDefinedConfigMode = false;
                    aaRetrievalTabControlItem.Visible = true;
                    if (cboItemRetrievalStyle.SelectedItem.ToString().Contains("BestFit"))
                    {
                        aaRetrievalTabControlItem.LoadTransformationData(true, true);
                    }
                    else
                    {
                        aaRetrievalTabControlItem.LoadTransformationData(false, false);
                    }
                    break;

                // The user-defined query is copied to the item from the shared aaRetrievalStyles
                // state as soon as the style is picked, before Apply.
                case aaRetrievalStyle.UserDefined:
                    TrendItem.ItemUserDefinedQuery = aaRetrievalStyles.UserDefinedQuery;
                    aaRetrievalTabControlItem.SpecialStyleConfigMode = false;
                    aaRetrievalTabControlItem.Visible = true;
                    aaRetrievalTabControlItem.UserDefinedConfigMode = true;
                    aaRetrievalTabControlItem.LoadTransformationData(false, false);
                    break;

                // Unknown styles just hide the tab control.
                default:
                    aaRetrievalTabControlItem.Visible = false;
                    break;
            }

            // Controls are re-enabled only on a real style change, so reselecting the same style
            // keeps the tab's current enable state.
            if (styleType != m_LastSelectedRetrievalStyle)
                aaRetrievalTabControlItem.EnableControls();

            m_LastSelectedRetrievalStyle = styleType;           

            // The trend's Options hold the chart-wide retrieval settings that the app-setting and
            // user-defined styles display.
            aaChartControl  trend = TrendItem.Trend;

            // App setting mirrors every chart-wide option into the tab, so the tab shows what
            // retrieval will actually use.
            if( styleType == aaRetrievalStyle.AppSetting)
            {
                aaRetrievalTabControlItem.RetrievalMode = trend.Options.RetrievalMode;
                aaRetrievalTabControlItem.RowLimit = trend.Options.RowLimit;

                aaRetrievalTabControlItem.UseAutoCycles = trend.Options.UseAutoCycles;
                aaRetrievalTabControlItem.UseResolution = trend.Options.UseResolution;
                aaRetrievalTabControlItem.CycleCount = trend.Options.CycleCount;
                aaRetrievalTabControlItem.Resolution = trend.Options.Resolution;
                aaRetrievalTabControlItem.InterpolationType = trend.Options.InterpolationType;
                aaRetrievalTabControlItem.TimeDeadband = trend.Options.TimeDeadband;
                aaRetrievalTabControlItem.ValueDeadband = trend.Options.ValueDeadband;
                aaRetrievalTabControlItem.HistoryVersion = trend.Options.HistoryVersion;
                aaRetrievalTabControlItem.TimeStampRule = trend.Options.TimeStampRule;
                aaRetrievalTabControlItem.QualityRule = trend.Options.QualityRule;
                aaRetrievalTabControlItem.StateCalculation = trend.Options.StateCalculation;
                aaRetrievalTabControlItem.State = trend.Options.State;
                aaRetrievalTabControlItem.AnalogFilter = trend.Options.AnalogFilter;
                aaRetrievalTabControlItem.PredictiveOpacity = trend.Options.PredictiveOpacity;

            }

            // The user-defined style copies the same options except retrieval mode, row limit,
            // interpolation, analog filter and predictive opacity.
            if (styleType == aaRetrievalStyle.UserDefined)
            {
                aaRetrievalTabControlItem.UseAutoCycles = trend.Options.UseAutoCycles;
                aaRetrievalTabControlItem.UseResolution = trend.Options.UseResolution;
                aaRetrievalTabControlItem.CycleCount = trend.Options.CycleCount;
                aaRetrievalTabControlItem.Resolution = trend.Options.Resolution;
                aaRetrievalTabControlItem.TimeDeadband = trend.Options.TimeDeadband;
                aaRetrievalTabControlItem.ValueDeadband = trend.Options.ValueDeadband;
                aaRetrievalTabControlItem.HistoryVersion = trend.Options.HistoryVersion;
                aaRetrievalTabControlItem.TimeStampRule = trend.Options.TimeStampRule;
                aaRetrievalTabControlItem.QualityRule = trend.Options.QualityRule;
                aaRetrievalTabControlItem.StateCalculation = trend.Options.StateCalculation;
                aaRetrievalTabControlItem.State = trend.Options.State;
            }

            //Supress
            aaRetrievalTabControlItem.EnablePhantomCycle = false;
            // The phantom options are forced off after the loads above, so these are the last
            // values set on them.
            aaRetrievalTabControlItem.ShowPhantomFilter = false;
            
            EnableApply(true);               
          
        }
        /// <summary>
        /// Any change on the retrieval tab marks the dialog dirty and forces the phantom options
        /// back off.
        /// </summary>
        private void aaRetrievalTabControlItem_SelectionChanged(object sender,System.EventArgs args)
        {
            //Supress
            aaRetrievalTabControlItem.EnablePhantomCycle = false;
            aaRetrievalTabControlItem.ShowPhantomFilter = false;
            EnableApply(true);
        }

        /// <summary>
        /// While the resolution control has focus the dialog has no accept button, so pressing
        /// Enter there does not click OK. Leaving the control restores btnOK.
        /// </summary>
        private void aaRetrievalTabControlItem_ResolutionControlEvent(object sender, ResolutionControlEventArgs args)
        {
            if (args.m_bEntering)
                AcceptButton = null;
            else
                AcceptButton = btnOK;
        }

        /// <summary>
        /// Shared handler for the pen editor's colour, width and style events. The pen is compared
        /// and written back only in OnApply.
        /// </summary>
        private void OnPenChanged(object sender, System.EventArgs args)
        {
            EnableApply(true);  
        }

        private void TrendTypeChanged(object sender, System.EventArgs e)
        {
            EnableApply(true);
        }

        private void DecimalPlacesChanged(object sender, System.EventArgs e)
        {
            EnableApply(true);
        }

        private void FormatChanged(object sender, System.EventArgs e)
        {
            EnableApply(true);
        }

        private void ValueAxisRangeChanged(object sender, System.EventArgs e)
        {
            // Shared by the top and bottom boxes. Typing clears any parse error that OnApply left
            // on the box that changed.
            tlErrorProvider.SetError((Control)sender, "");  
            EnableApply(true);
        }

        private void TimeOffsetChanged(object sender, System.EventArgs e)
        {
            // Clears the parse error that OnApply sets on this box when it rejects the offset
            // text.
            tlErrorProvider.SetError((Control)sender, "");  
            EnableApply(true);
        }

        private void ExpressionEdited(object sender, EventArgs e)
        {
            // Records the edit so that OnApply validates the expression and writes it to the tag.
            IsExpressionEdited = true;
            ExpressionName = txtExpression.Text;
            EnableApply(true);
        }

        private void AliasEdited(object sender, EventArgs e)
        {
            IsAliasEdited = true;
            EditedAliasName = txtAlias.Text;
            // EditedAliasName trims its text, so an alias of only spaces counts as empty. Such an
            // alias disables both Apply and OK until a non-blank alias is typed.
            if (string.IsNullOrEmpty(EditedAliasName))//To avoid null or whitespace alias name
            {
                EnableApply(false);
                EnableOK(false);
            }
            else
            {
                EnableApply(true);
                EnableOK(true);
            }
        }

        /// <summary>
        /// Drops the expression and alias tab from the tab control. The text boxes on it still
        /// exist and keep whatever the TrendItem setter put in them.
        /// </summary>
        internal void EnableDisableTab()
        {
            //Add In Aliases not implemented for Trenditem configuration form
            tabControlTrendItemConfiguration.TabPages.Remove(tabEditExpression);
        }

        private void cboXAxisTag_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Clears the error that OnApply sets when the chosen X axis item is no longer valid.
            tlErrorProvider.SetError((Control)sender, "");  
            EnableApply(true);
        }

        private void cboXAxisTag_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Owner-draws the X axis list. Index 0 is the blank "no X axis" entry, and -1 is drawn
            // when nothing is selected, so both get only the background and focus rectangle. Every
            // other entry is a trend item drawn in its own pen colour.
            e.DrawBackground();
            if (e.Index > 0) // skip blank
            {
                aaTrendItem item = (aaTrendItem)cboXAxisTag.Items[e.Index];
                // A new brush is made for each call and disposed once its item is drawn.
                using (Brush brush = new SolidBrush(item.PenColor))
                {
                    e.Graphics.DrawString(item.ToString(), e.Font, brush, e.Bounds);
                }
            }
            e.DrawFocusRectangle();
        }

        #endregion

        /// <summary>
        /// Checks the dialog's values and writes them to the trend item in a fixed order. First it
        /// parses the time offset and axis limits and checks the X axis item. Then it applies pen,
        /// scale, format, precision, type, X axis, target region and retrieval properties, and
        /// finally refreshes data once. A parse or check failure returns with m_bApplyFailed set
        /// and the item untouched. An expression that fails validation returns after the other
        /// changes are already written.
        /// </summary>
        private void OnApply(object sender, System.EventArgs e)
        {
            aaChartControl trend = TrendItem.Trend;

            // Assume failure, so that each early return below leaves the flag set for the OK and
            // Apply handlers.
            m_bApplyFailed = true;
            // Time offset
            TimeSpan timeOffset = new TimeSpan(0);
            // In absolute date mode the offset is typed as text. Otherwise it is derived from the
            // picked start date against the chart's time range.
            if( trend.IsAbsoluteDateMode)
            {
                try
                {
                    timeOffset = aaTimeOffsetFormat.ParseTimeOffset(txtTimeOffset.Text);
                }
                catch(Exception ex)
                {
                    tlErrorProvider.SetError(txtTimeOffset, s_localizer.GetString("aaTrend_TimeOffsetValue"));
                    Logger.LogError("txtTimeOffset error: " + ex.Message);
                    return;
                }
            }
            else
            {
                timeOffset = trend.TimeOffsetFromStartTime(dtStartTime.Value);
            }

            // Top Y
            double topY = double.NaN;
            try
            {
                // double.Parse follows the current culture, as does the setter's ToString with
                // ValueFormattingString. Blank or non-numeric text throws, and the error is
                // reported on the box.
                topY = double.Parse(txtTopY.Text.Trim());
            }
            catch(Exception ex)
            {
                tlErrorProvider.SetError(txtTopY, s_localizer.GetString("aaTrend_FloatingPointValue"));
                Logger.LogError("txtTopY error: " + ex.ToString());
                return;
            }

            // Bottom Y
            double bottomY = double.NaN;
            try
            {
                bottomY = double.Parse(txtBottomY.Text.Trim());
            }
            catch(Exception ex)
            {
                tlErrorProvider.SetError(txtBottomY, s_localizer.GetString("aaTrend_FloatingPointValue"));
                Logger.LogError("txtBottomY error: " + ex.ToString());
                return;
            }

            // X Axis tag
            if (!ValidXAxisTrendItem(XAxisTrendItem))
            {
                // A stale X axis choice is flagged, and the list is rebuilt from the current trend
                // items. A choice is stale when the item has left the trend or can no longer take
                // part.
                tlErrorProvider.SetError(cboXAxisTag, s_localizer.GetString("aaTrendItemConfigurationForm_InvalidXAxisTag"));
                // The selection handler is detached during the rebuild because it would clear the
                // error just set and re-enable Apply.
                cboXAxisTag.SelectedIndexChanged -= new EventHandler(cboXAxisTag_SelectedIndexChanged);
                PopulateXAxisTagComboBox();
                cboXAxisTag.SelectedIndexChanged += new EventHandler(cboXAxisTag_SelectedIndexChanged);
                return;
            }

            // All typed values are valid from here on. The expression check near the end is the
            // only later failure.
            m_bApplyFailed = false;

            // pen changed
            if( TrendItem.PenColor != trendPen.PenColor ||
                TrendItem.PenWidth != trendPen.PenWidth ||
                TrendItem.PenDashStyle != trendPen.PenStyle )
            {
                // SetTrendPen runs only when at least one of colour, width or dash style differs
                // from the item.
                TrendItem.PenColor = trendPen.PenColor;
                TrendItem.PenWidth = trendPen.PenWidth;
                TrendItem.PenDashStyle = trendPen.PenStyle;
                trend.SetTrendPen( TrendItem );
            }

            // Changing either limit rescales the item and redraws the value axis grid and labels.
            if (TrendItem.TopY != topY || TrendItem.BottomY != bottomY)
            {
                TrendItem.TopY = topY;
                TrendItem.BottomY = bottomY;
                trend.ScaleItem(TrendItem);
                trend.SetValueAxisGridAndLabels();
            }

            // Value Format
            if( (cboFormat.SelectedItem != null)
                && (TrendItem.ValueFormat != (aaTrendValueFormat)cboFormat.SelectedValue) )
            {
                TrendItem.ValueFormat = (aaTrendValueFormat)cboFormat.SelectedValue;
            }

            // Auto precision derives DecimalPlaces from the spread of the item's valid points, or
            // from the axis limits when there are none; see GetAutoPrecisionValue. Without auto
            // precision, the picked list value is used when one is selected.
            if (ChkAutoPrecision.Checked)
            {
                ArrayList PointsList = TrendItem.GetValidPoints();
                if (PointsList.Count > 0)
                {
                    double minVal = aaTrendPoint.GetMinimumValue(PointsList);
                    double maxVal = aaTrendPoint.GetMaximumValue(PointsList);
                    double AutoPrecisionVal = GetAutoPrecisionValue(minVal, maxVal);
                    TrendItem.DecimalPlaces = (int)AutoPrecisionVal;     
                }
                else
                {
                    // With no points, the axis limits stand in. These are the limits already
                    // stored on the item, so they include any change made above.
                    double AutoPrecisionVal = GetAutoPrecisionValue(TrendItem.BottomY, TrendItem.TopY);
                    TrendItem.DecimalPlaces = (int)AutoPrecisionVal;
                }
            }
            else if (cboDecimalPlaces.SelectedItem != null
                && TrendItem.DecimalPlaces != (int) cboDecimalPlaces.SelectedItem)
            {
                TrendItem.DecimalPlaces = (int)cboDecimalPlaces.SelectedItem;
            }

            // The flag is stored whichever branch ran, so the next opening of the dialog restores
            // the checkbox.
            TrendItem.AutoPrecision = ChkAutoPrecision.Checked;

            // Trend type
            if((cboTrendType.SelectedItem != null)
                && (TrendItem.TrendType != (aaTrendType)cboTrendType.SelectedValue) )
            {
                TrendItem.TrendType = (aaTrendType)cboTrendType.SelectedValue;
            }

            // X Axis tag
            if (cboXAxisTag.Visible && TrendItem.XAxisTrendItem != XAxisTrendItem)
            {
                // RemoveUnneededData runs on any change of X axis item, whether to a new item or
                // to none.
                TrendItem.XAxisTrendItem = XAxisTrendItem;
                trend.RemoveUnneededData();
                if (TrendItem.XAxisTrendItem == null)
                {
                    // drop existing points if we are no longer in an XY scatter plot
                    TrendItem.ResetPoints();
                }
            }

            // Target Region
            if (chkShowTargetRegion.Checked != TrendItem.TargetRegionVisible)
            {
                TrendItem.TargetRegionVisible = chkShowTargetRegion.Checked;
            }

            // HasTargetRegionChanged compares the working copy with the item's region, so an
            // unchanged region is not reassigned.
            if (TrendItem.HasTargetRegionChanged(m_targetRegion))
            {
                TrendItem.TargetRegion = m_targetRegion; // implicit copy
            }

            // Snapshot of every per-item retrieval property, taken before SetStyleProperties
            // overwrites them. The comparison below turns any difference into bDataChanged.
            string itemStyleSelect = TrendItem.ItemStyleSelection;
            aaRetrievalMode itemRetrievalMode = TrendItem.ItemRetrievalMode;
            int itemRowLimit = TrendItem.ItemRowLimit;
            bool itemUseAutoCycles = TrendItem.ItemUseAutoCycles;
            bool itemUseResolution = TrendItem.ItemUseResolution;
            int itemCycleCount = TrendItem.ItemCycleCount;
            int itemResolution = TrendItem.ItemResolution;
            aaInterpolationType itemInterpolationType = TrendItem.ItemInterpolationType;
            int itemTimeDeadband = TrendItem.ItemTimeDeadband;
            double itemValueDeadband = TrendItem.ItemValueDeadband;
            aaRetrievalVersion itemHistoryVersion = TrendItem.ItemHistoryVersion;
            aaTimeStampRules itemTimeStampRule = TrendItem.ItemTimeStampRule;
            aaQualityRules itemQualityRule = TrendItem.ItemQualityRule;
            aaStateCalculation itemStateCalculation = TrendItem.ItemStateCalculation;
            string itemState = TrendItem.ItemState;
            string itemAnalogFilter = TrendItem.ItemAnalogFilter; // Analog filter
            bool itemPhantomFilter = TrendItem.ItemPhantomFilter; // Phantom filter
            string itemUserDefinedQuery = TrendItem.ItemUserDefinedQuery;
            // Stores the display text of the chosen style. The TrendItem setter finds the entry
            // again by running FindString on this text.
            TrendItem.ItemStyleSelection = cboItemRetrievalStyle.SelectedItem.ToString();

            // The style language is chosen the same way as when the setter builds the style list:
            // the fallback language, a full culture name such as en-US, or a two-letter name such
            // as en.
            if (TrendItem.UsesFallbackLanguage)
            {
                TrendItem.ItemStyleLanguage = TrendItem.FallbackLanguage;
            }
            else if (!TrendItem.UsesNeutralStyleLanguage)
            {
                TrendItem.ItemStyleLanguage = CultureInfo.CurrentCulture.Name;
            }
            else
            {
                TrendItem.ItemStyleLanguage = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
            }

            // Copies retrieval settings into the item according to the selected style. It must run
            // after ItemStyleSelection is set and before the comparison below.
            SetStyleProperties();

            // The analog filter and state strings compare case-insensitively, so changing only the
            // letter case does not count as a data change.
            bool bDataChanged = (itemStyleSelect.CompareTo(TrendItem.ItemStyleSelection) != 0
                || itemRetrievalMode != TrendItem.ItemRetrievalMode
                || itemRowLimit != TrendItem.ItemRowLimit
                || itemUseAutoCycles != TrendItem.ItemUseAutoCycles
                || itemUseResolution != TrendItem.ItemUseResolution
                || itemCycleCount != TrendItem.ItemCycleCount
                || itemResolution != TrendItem.ItemResolution
                || itemInterpolationType != TrendItem.ItemInterpolationType
                || itemTimeDeadband != TrendItem.ItemTimeDeadband
                || itemValueDeadband  != TrendItem.ItemValueDeadband
                || itemHistoryVersion  != TrendItem.ItemHistoryVersion
                || itemTimeStampRule != TrendItem.ItemTimeStampRule
                || itemQualityRule != TrendItem.ItemQualityRule
                || itemStateCalculation != TrendItem.ItemStateCalculation
                || string.Compare(itemAnalogFilter, TrendItem.ItemAnalogFilter, StringComparison.OrdinalIgnoreCase) != 0
                || itemPhantomFilter != TrendItem.ItemPhantomFilter
                || string.Compare(itemState, TrendItem.ItemState, StringComparison.OrdinalIgnoreCase) != 0
                || itemUserDefinedQuery != TrendItem.ItemUserDefinedQuery);

            // For Auto the item picks its internal type itself. The chart is updated and listeners
            // are told only when that choice changes.
            if( TrendItem.TrendType == aaTrendType.Auto )
            {
                aaTrendType oldProp = TrendItem.InternalTrendType;
                TrendItem.SetInternalTrendTypeForAuto();
                aaTrendType newProp = TrendItem.InternalTrendType;

                if( oldProp != newProp )
                {
                    trend.SetTrendType(TrendItem);
                    trend.FireTrendItemDisplayChanged(TrendItem);
                }
            }

            // update data
            // Since changing the time offset requires a full refresh, we do it first. 
            // It will change the DisplayState to TREND_ITEM.  If we refresh twice, the second
            // refresh only updates the time range.

            if( TrendItem.TimeOffset.CompareTo(timeOffset) != 0)
            {
                // A new offset triggers a full refresh, which also covers scale and retrieval
                // changes, so the branch below is skipped.
                TrendItem.TimeOffset = timeOffset;
                trend.RefreshData();
            }
            else
            {
                // Without an offset change, retrieval changes force a data refresh; otherwise only
                // the existing data is redrawn.
                trend.SetValueAxisGridAndLabels();
                if (bDataChanged)
                    trend.RefreshData();  // if another sequence folder is picked, the Resolution is the same, but the data needs to change.
                else
                    trend.UpdateTrend(true);
            }

            // Expression and alias edits are checked last. A rejected expression leaves the
            // changes above in place and reports failure through m_bApplyFailed.
            if (IsExpressionEdited || IsAliasEdited)
            {
                if (!m_ExpressionValidator.Validate(this, ExpressionName))
                {
                    m_bApplyFailed = true;
                    return;
                }
                // The item's Number is captured before the tag's names change, and passed with
                // them to the editor's list view update.
                int iTagNumber = TrendItem.Number;
                // A new alias sets the tag's IsAliasChanged flag and the local flag together. An
                // unchanged alias keeps whatever flag the tag already had, so an alias changed in
                // an earlier apply still counts as changed.
                if (TrendItem.Tag.Alias != EditedAliasName)
                    IsAliasEdited = TrendItem.Tag.IsAliasChanged = true;
                else
                    IsAliasEdited = TrendItem.Tag.IsAliasChanged;
                
                //Update the expression and alias name in the tag.
                TrendItem.Tag.Name = ExpressionName;
                TrendItem.Tag.Alias = EditedAliasName;
                // The description is set to the expression text as well.
                TrendItem.Tag.Description = ExpressionName;
                m_trendItemEditor.UpdateListViewItemTagName(ExpressionName, IsAliasEdited, EditedAliasName, iTagNumber);

                // Both edit flags are reset, so a later apply without typing does not validate or
                // push the names again.
                IsAliasEdited = false;
                IsExpressionEdited = false;
               
                trend.RefreshData();
            }

            // Marks the chart as changed. This is reached after every apply that passed the value
            // checks, including one whose expression was rejected.
            trend.Dirty = true;
        }

        /// <summary>
        /// Picks decimal places as 4 minus the rounded base-10 exponent of the value span, never
        /// below 0, and 3 when the span is zero. Example: min 0 and max 100 give log10 100 = 2, so
        /// 4 - 2 = 2 places. Max 0.5 gives log10 of -0.30, which rounds to 0, so 4 places. Max
        /// 50000 gives 4.70, which rounds to 5, so -1, clamped to 0.
        /// </summary>
        internal static double GetAutoPrecisionValue(double min, double max)
        {
            int iPrec = 4;
            double autoPrecVal = 0;
            // Math.Abs makes the order of the arguments irrelevant. Callers pass minimum and
            // maximum, or bottom and top.
            if(min != max)
                autoPrecVal = Math.Max(0, iPrec - Math.Round(Math.Log10(Math.Abs(max - min))));//Find exponent part of value
            else
                autoPrecVal = iPrec - 1;
            return autoPrecVal;
        }

        /// <summary>
        /// OK applies first and closes only on success. DialogResult is reset to None so that a
        /// failed apply keeps the form open with Apply still enabled.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            aaChartControl  trend = TrendItem.Trend;

            DialogResult = DialogResult.None;         
            OnApply(sender, e);
            EnableApply(false);
            
            if (m_bApplyFailed)
            {
                EnableApply(true);
                return;
            }

            // On OK, listeners hear about the item change only when the item is visible and has
            // event or alarm series.
            if( TrendItem.Visible && TrendItem.EventAndAlarmSeries.Count > 0 )
            {
                trend.FireItemsChanged(TrendItem);
            }

            DialogResult = DialogResult.OK; 
        }

        /// <summary>
        /// Apply keeps the dialog open. After a successful apply it re-copies the item's target
        /// region, rebuilds the list and button states from that copy, and notifies the chart's
        /// listeners.
        /// </summary>
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.None;
            OnApply(sender, e);
            EnableApply(false);

            if (m_bApplyFailed)
            {
                EnableApply(true);
                return;
            }

            // keep track of the applied target region
            m_targetRegion = TrendItem.TargetRegion.Copy();
            // Columns are rebuilt because the applied region may define different column names and
            // prompts.
            AdaptToTargetRegion();
            ApplyTargetRegionSelection();
            TrendItem.Trend.FireItemsChanged(TrendItem);
        }

        private void dtStartTime_ValueChanged(object sender, System.EventArgs e)
        {
            EnableApply(true);
        }

        /// <summary>
        /// PopulateListFromTargetRegion detaches and reattaches this handler, so a list rebuild
        /// does not run the selection logic for each item.
        /// </summary>
        private void lvTargetRegion_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            ApplyTargetRegionSelection();
        }

        private void chkShowTargetRegion_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableApply(true);
        }

        private void btnTargetRegionAdd_Click(object sender, System.EventArgs e)
        {
            // Appends an empty row and selects it. After the list is repopulated, the new row is
            // the last one, at index Count - 1.
            m_targetRegion.AddEmptyElement();
            PopulateListFromTargetRegion();
            TargetRegionElementSelect(m_targetRegion.Count - 1);
            EnableApply(true);
        }

        private void btnClearAll_Click(object sender, System.EventArgs e)
        {
            // Selects every row and removes them all. With an empty region the range is 0 to -1,
            // so nothing is selected and nothing happens.
            TargetRegionElementsSelect(0, m_targetRegion.Count - 1);
            RemoveTargetRegionElements();
        }

        private void btnTargetRegionUp_Click(object sender, System.EventArgs e)
        {
            // Up moves the selected block by -1 and Down by +1.
            MoveTargetRegionElements(-1);
        }

        private void btnTargetRegionDown_Click(object sender, System.EventArgs e)
        {
            MoveTargetRegionElements(1);
        }

        private void mnuItemCut_Click(object sender, System.EventArgs e)
        {
            CutTargetRegionElements();
        }
        private void mnuItemCopy_Click(object sender, System.EventArgs e)
        {
            CopyTargetRegionElements();
        }
        private void mnuItemPaste_Click(object sender, System.EventArgs e)
        {
            PasteTargetRegionElements();
        }
        private void btnTargetRegionLoadFile_Click(object sender, System.EventArgs e)
        {
            string strFileName = "";
            string[] multiFileNames = null;
            DialogResult result = aaSandBox.ChooseOpenFileName(s_localizer.GetString("aaTrendItemConfigurationForm_CSVFileFilter"), 2, false, ref strFileName, out multiFileNames  );
            // Loading happens only for an OK result with a non-blank name. On success the list is
            // rebuilt from the working copy; otherwise the error text from LoadFromFile is shown
            // and the list is left as it was.
            if(DialogResult.OK == result)
            {
                if(strFileName.Trim().Length != 0)
                {
                    string strError = null;
                    if(m_targetRegion.LoadFromFile(strFileName, ref strError) == true)
                    {
                        PopulateListFromTargetRegion();
                        EnableApply(true);
                    }
                    else
                    {
                        aaUtilities.ShowErrorMessage(this, strError, null);
                    }
                }
            }
        }
        private void aaTrendItemConfigurationForm_Activated(object sender, EventArgs e)
        {
            // Both activation and idle refresh Paste, because the clipboard can change while
            // another window has focus.
            EnableDisableTargetRegionPasteMenuItem();
        }

        private void OnIdle(object sender, EventArgs e)
        {
            EnableDisableTargetRegionPasteMenuItem();
        }

        private void lvTargetRegion_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+C, Ctrl+V and Ctrl+X do the same as the context menu commands. Other keys are
            // left to the list view.
            if(e.Control == true)
            {
                switch(e.KeyCode)
                {
                    case Keys.C:
                        CopyTargetRegionElements();
                        break;

                    case Keys.V:
                        PasteTargetRegionElements();
                        break;

                    case Keys.X:
                        CutTargetRegionElements();
                        break;
                }
            }
        }

        private void lvTargetRegion_OnHScroll()
        {
            // Scrolling, column clicks and new mouse presses all commit any cell edit in progress
            // through EndEditing(true).
            lvTargetRegion.EndEditing(true);
        }

        private void lvTargetRegion_OnVScroll()
        {
            lvTargetRegion.EndEditing(true);
        }

        private void lvTargetRegion_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
        {
            lvTargetRegion.EndEditing(true);
        }

        private void lvTargetRegion_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            lvTargetRegion.EndEditing(true);
            // Records the row and column under the pointer. DoubleClick reads them back through
            // m_curItem and m_curSubInx.
            lvTargetRegion.CaptureItemAt(e.X, e.Y);
        }

        private void lvTargetRegion_DoubleClick(object sender, System.EventArgs e)
        {
            // Only columns 1 to 3 start an editor, since column 0 is the hidden case column. The
            // Accept and Cancel buttons are cleared so Enter and Esc reach the editor instead of
            // closing the dialog; SubItemchanged restores them.
            if (lvTargetRegion.m_curItem != null)
            {
                switch (lvTargetRegion.m_curSubInx)
                {
                    case 1: // Origin
                    case 2: // Number of Columns, Converted to Y, A sample
                    case 3: // Sample Period, Converted to Y, B sample
                        {
                            AcceptButton = null;
                            CancelButton = null;

                            lvTargetRegion.StartEditing(
                                m_EditControl,
                                lvTargetRegion.m_curItem, 
                                lvTargetRegion.m_curSubInx,
                                0);
                            break;
                        }
                }
            }
        }

        private void lvTargetRegion_SubItemchanged(object sender, SubItemChangedEventArgs e)
        {
            // Checks an edited cell through the element's SetData. List column c maps to data
            // index c - 1 because column 0 is hidden; for example, editing column 2 replaces
            // columnData[1].
            string[] columnData = m_targetRegion.Element(e.Row).GetData();
            columnData[e.Column - 1] = lvTargetRegion.Items[e.Row].SubItems[e.Column].Text; 

            int iProblemIndex = -1;
            string strError = null;

            if(m_targetRegion.Element(e.Row).SetData(columnData, ref iProblemIndex, ref strError) == true)
            {
                EnableApply(true);
            }
            else
            {
                // On failure the element's stored data is read again, so the cell shows the old
                // text while the error is shown on the whole list view.
                columnData = m_targetRegion.Element(e.Row).GetData();
                // It doesn't work to pass the subitem as the control.
                // Plus, the error provider seems to not auto resize to the message text.
                tlErrorProvider.SetError(lvTargetRegion, strError);
            }

            // force the new subItem text to appear in the list...
            ListViewItem.ListViewSubItem tempSubItem = lvTargetRegion.Items[e.Row].SubItems[e.Column];
            lvTargetRegion.Items[e.Row].SubItems.Remove(tempSubItem);
            tempSubItem = new System.Windows.Forms.ListViewItem.ListViewSubItem();
            lvTargetRegion.Items[e.Row].SubItems.Insert(e.Column, tempSubItem);
            // The replacement subitem shows the accepted text, or the previous value when SetData
            // rejected the new one.
            tempSubItem.Text = columnData[e.Column - 1];

            // Restores the buttons that lvTargetRegion_DoubleClick cleared while editing.
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            // UI permission is asserted only for the Focus call and reverted in finally, even if
            // Focus throws.
            new System.Security.Permissions.UIPermission(System.Security.Permissions.UIPermissionWindow.AllWindows).Assert();
            try
            {
                lvTargetRegion.Focus();
            }
            finally
            {
                System.Security.CodeAccessPermission.RevertAssert();
            }
        }

        private bool lvTargetRegion_ValidateControlValue(ref string strValue)
        {
            // Accepts every typed value. The actual check happens in lvTargetRegion_SubItemchanged
            // through SetData.
            return true;
        }
        #region TargetRegion Selection Code

        private void AdaptToTargetRegion()
        {
            // Rebuilds the list columns from the working region's column names and adds a leading
            // blank column for the case number. For example, two names give three headers, with
            // index 0 blank. It then fills the rows and attaches the idle handler.
            m_bIsXYTargetRegion = true;

            // More than two editing prompts per row marks the region as not a plain X/Y list.
            if(m_targetRegion.GetColumnEditingPrompts().Length > 2)
            {
                m_bIsXYTargetRegion = false;
            }


            string[] strColumns = m_targetRegion.GetColumnNames();
            
            System.Windows.Forms.ColumnHeader[] headers = new System.Windows.Forms.ColumnHeader[strColumns.Length + 1];

            for( int iCounter = 0; iCounter < strColumns.Length + 1; iCounter ++)
            {
                headers[iCounter] = new System.Windows.Forms.ColumnHeader();
                if(iCounter == 0)
                {
                    headers[iCounter].Text = "";
                }
                else
                {
                    headers[iCounter].Text = strColumns[iCounter - 1];
                }
                headers[iCounter].TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            }
            lvTargetRegion.Columns.Clear();
            lvTargetRegion.Columns.AddRange(headers);

            PopulateListFromTargetRegion();

            // Removing before adding keeps exactly one idle subscription, however often this runs.
            Application.Idle -= new EventHandler(this.OnIdle);
            Application.Idle += new EventHandler(this.OnIdle);
        }

        /// <summary>
        /// Generates and displays a list based on the latest m_targetRegion.  This destroys any
        /// previous list, and then clears out the "brush into" list in preparation for user selection.
        /// </summary>
        private void PopulateListFromTargetRegion()
        {
            // save out the chosen
            ArrayList itemArray = new ArrayList();
            ListViewItem item = null;

            // Build the items by value
            //
            // First take away the selection
            lvTargetRegion.SelectedIndexChanged -= new System.EventHandler(this.lvTargetRegion_SelectedIndexChanged);

            // Each row gets Columns.Count - 1 extra subitems, on top of the one a ListViewItem
            // already has, giving one subitem per column.
            foreach(ITargetRegionElement element in m_targetRegion.Elements)
            {
                item = new ListViewItem();
                item.UseItemStyleForSubItems = true;

                for(int iCounter = 1; iCounter < lvTargetRegion.Columns.Count; iCounter++)
                {
                    item.SubItems.Add(new ListViewItem.ListViewSubItem());
                }

                string[] rowData = element.GetData();

                // put the text into the sub items
                int iDataIndex = -2;
                // The first increment yields -1 for subitem 0, the hidden case column. So subitem
                // 1 takes rowData[0], subitem 2 takes rowData[1], and so on.
                foreach(ListViewItem.ListViewSubItem subItem in item.SubItems)
                {
                    if(++iDataIndex >= 0) // skip the column for the case number
                    {
                        subItem.Text = rowData[iDataIndex];
                    }
                }

                itemArray.Add(item);
            }

            // Turn off redraw...
            aaUtilities.EnableRedraw(lvTargetRegion.Handle, false);

            // All items are replaced in one AddRange while redraw is off, so the list does not
            // repaint for each row.
            lvTargetRegion.Items.Clear();
            lvTargetRegion.Items.AddRange((ListViewItem[])(itemArray.ToArray(typeof(ListViewItem))));

            SizeColumnsToData(lvTargetRegion);

            // Turn on redraw...
            aaUtilities.EnableRedraw(lvTargetRegion.Handle, true);

            lvTargetRegion.Invalidate(true);

            // The selection handler is reattached only after the rebuild, and then Paste is
            // refreshed from the clipboard.
            lvTargetRegion.SelectedIndexChanged += new System.EventHandler(this.lvTargetRegion_SelectedIndexChanged);
            EnableDisableTargetRegionPasteMenuItem();
        }

        /// <summary>
        /// Width -1 makes the ListView size a column to its longest entry. Any column narrower than
        /// 40 pixels is widened to 40, and column 0 is hidden with width 0.
        /// </summary>
        private static void SizeColumnsToData(ListView lv)
        {
            // Resize the columns to fit their content...
            foreach(ColumnHeader header in lv.Columns)
            {
                if(header.Index > 0)
                {
                    header.Width = -1;
                    if(header.Width < MINIMUM_TARGET_REGION_COLUMN_WIDTH)
                    {
                        header.Width = MINIMUM_TARGET_REGION_COLUMN_WIDTH;
                    }
                }
                // skip the case # column
                else
                {
                    header.Width = 0;
                }
            }
        }

        private void ApplyTargetRegionSelection()
        {
            // Keeps the selection contiguous and updates Cut, Copy, Up and Down from it.
            bool canBeCutOrCopied = TargetRegionElementsSelected();

            // if they never click on any of the cells, then SelectedIndices.Count really equals to 1
            if (canBeCutOrCopied == true
                && lvTargetRegion.SelectedIndices.Count > 1)
            {
                // Fills gaps in the selection: rows 1 and 4 selected become rows 1 through 4.
                // Every command works on the range from the first to the last selected row.
                SelectRange(lvTargetRegion, lvTargetRegion.SelectedIndices[0], LastSelected(lvTargetRegion));
            }

            mnuItemCut.Enabled  = canBeCutOrCopied;
            mnuItemCopy.Enabled = canBeCutOrCopied;

            // Up and Down are enabled only when the region says the selected range can move that
            // way.
            btnTargetRegionUp.Enabled   = CanMoveTargetRegionElements(-1);
            btnTargetRegionDown.Enabled = CanMoveTargetRegionElements(1);
        }

        private void MoveTargetRegionElements(int amount)
        {
            if (TargetRegionElementsSelected())
            {
                int iFirst = lvTargetRegion.SelectedIndices[0];
                int iLast = LastSelected(lvTargetRegion);

                // Move shifts iFirst and iLast by reference to the block's new position, and the
                // block is reselected there. A refused move changes nothing.
                if (m_targetRegion.Move(amount, ref iFirst, ref iLast))
                {
                    PopulateListFromTargetRegion();
                    TargetRegionElementsSelect(iFirst, iLast);
                    EnableApply(true);
                }
            }
        }

        private bool CanMoveTargetRegionElements(int amount)
        {
            return (
                TargetRegionElementsSelected()
                && m_targetRegion.CanMove(
                    amount,
                    lvTargetRegion.SelectedIndices[0],
                    LastSelected(lvTargetRegion))
                );
        }

        private void RemoveTargetRegionElements()
        {
            if (TargetRegionElementsSelected())
            {
                // Removes the first-to-last selected range, inclusive. It then rebuilds the list
                // and refreshes the buttons for the now empty selection.
                m_targetRegion.RemoveElements(
                    lvTargetRegion.SelectedIndices[0],
                    LastSelected(lvTargetRegion));
                PopulateListFromTargetRegion();
                ApplyTargetRegionSelection();
                EnableApply(true);
            }
        }

        private void CutTargetRegionElements()
        {
            // Cut copies the selected range to the clipboard and then removes it. Both steps do
            // nothing when no row is selected.
            CopyTargetRegionElements();
            RemoveTargetRegionElements();
        }

        private void PasteTargetRegionElements()
        {
            // Pasted rows replace the selected range, or are appended when nothing is selected.
            // Example: with five rows and rows 1–2 selected, pasting three rows removes rows 1–2,
            // inserts the three at index 1, and leaves rows 1 to 3 selected.
            if (m_targetRegion.AnythingToPaste())
            {
                // Default message, shown if the clipboard yields no region. GetRegionFromClipboard
                // can replace it with its own error text.
                string error = s_localizer.GetString("aaTrendItemConfigurationForm_ClipboardEmpty");
                aaTargetRegion pasteRegion = m_targetRegion.GetRegionFromClipboard(ref error);
                if (pasteRegion == null || pasteRegion.IsEmpty)
                {
                    aaUtilities.ShowErrorMessage(this, error, null);
                    return;
                }

                int first = m_targetRegion.Count;
                if (TargetRegionElementsSelected())
                {
                    // clean out the selected stuff last selected is inclusive
                    first = lvTargetRegion.SelectedIndices[0];
                    m_targetRegion.RemoveElements(
                        first,
                        LastSelected(lvTargetRegion));
                }

                int last = first + pasteRegion.Count - 1; // minus one because it is inclusive
                m_targetRegion.InsertRegion(pasteRegion, first);
                PopulateListFromTargetRegion();
                TargetRegionElementsSelect(first, last);
                EnableApply(true);
            }
        }

        private void CopyTargetRegionElements()
        {
            if (TargetRegionElementsSelected())
            {
                // Copies the selected range and refreshes Paste straight away, since the clipboard
                // now has content.
                m_targetRegion.CopyToClipboard(
                    lvTargetRegion.SelectedIndices[0],
                    LastSelected(lvTargetRegion));
                EnableDisableTargetRegionPasteMenuItem();
            }
        }

        private bool TargetRegionElementsSelected()
        {
            return (lvTargetRegion.SelectedIndices.Count > 0);
        }

        private void TargetRegionElementSelect(int elementIndex)
        {
            ListViewItem item = lvTargetRegion.Items[elementIndex];
            // Selecting a row also scrolls it into view.
            item.Selected = true;
            item.EnsureVisible();
        }

        private void TargetRegionElementsSelect(int first, int last)
        {
            // so the selection is in the correct order when done...
            for (int i = last; i >= first; i--)
            {
                // Walking from last to first makes the first row of the range the last one
                // scrolled into view.
                TargetRegionElementSelect(i);
            }
        }

        private void EnableDisableTargetRegionPasteMenuItem()
        {
            // Paste is enabled whenever the region finds something pasteable on the clipboard,
            // whatever the current selection.
            mnuItemPaste.Enabled = m_targetRegion.AnythingToPaste();
        }

        private static void SelectRange(ListView lv, int first, int last)
        {
            // The range is inclusive and its indices are not checked, so callers pass indices
            // taken from the current selection.
            for (int i = first; i <= last; i++)
            {
                lv.Items[i].Selected = true;
            }
        }

        private static int LastSelected(ListView lv)
        {
            // Returns the highest selected index, because SelectedIndices lists indices in
            // ascending order. Callers check first that the selection is not empty.
            return lv.SelectedIndices[lv.SelectedIndices.Count - 1];
        }

        private bool TargetRegionIsXY
        {
            get
            {
                return m_bIsXYTargetRegion;
            }
        }

        #endregion

        public aaTrendItem TrendItem
        {
            get
            {
                return m_trendItem;
            }
            // Assigning an item loads the whole dialog from it: title, trend type list, retrieval
            // style list and tab, pen, axis limits, format, precision, time offset or start date,
            // X axis list, target region copy, retrieval style selection and expression text. A
            // null value only stores the reference.
            set
            {
                m_trendItem = value;
                // The shared retrieval style code is pointed at this item before the style list is
                // built.
                aaRetrievalStyles.retrievalTrendItem = value;

                if( TrendItem != null )
                {
                    this.Text = TrendItem.Name;

                    bool bIsOneThousandServer = true;   // For anything "supports 1000 cycles", this must be set to true, no matter if the tag server version number is earlier than 9.0.

                    IServerBase server = TrendItem.Tag.Server;
                    if (server != null)
                    {
                        // A server reporting version 9 or higher keeps the style list screening at
                        // 9, and older servers use 8. Without a server the flag stays true.
                        bIsOneThousandServer = server.IsVersion9OrHigher;
                    }
                
                    // build trend type list for combo box
                    ArrayList typeList = new ArrayList();

                    // Every tag type gets Point. String and discrete tags add StepLine, event tags
                    // get only Point, and all other types add Line, StepLine and Auto.
                    typeList.Add(new aaStringObjectPair(s_localizer.GetString("aaTrend_ChartType.Point"), aaTrendType.Point));

                    switch( TrendItem.Tag.TypeAsTagType )
                    {
                        case aaTagType.String:
                            typeList.Add(new aaStringObjectPair(s_localizer.GetString("aaTrend_ChartType.StepLine"), aaTrendType.StepLine));
                            break;

                        case aaTagType.Discrete:
                            typeList.Add(new aaStringObjectPair(s_localizer.GetString("aaTrend_ChartType.StepLine"), aaTrendType.StepLine));
                            break;

                        case aaTagType.Event:
                            break;

                        default:
                            typeList.Add(new aaStringObjectPair(s_localizer.GetString("aaTrend_ChartType.Line"), aaTrendType.Line));
                            typeList.Add(new aaStringObjectPair(s_localizer.GetString("aaTrend_ChartType.StepLine"), aaTrendType.StepLine));
                            typeList.Add(new aaStringObjectPair(s_localizer.GetString("aaTrend_ChartType.Auto"), aaTrendType.Auto));
                            break;
                    }

                    //
                    // Retrieval?
                    //
                    cboItemRetrievalStyle.SelectedIndexChanged -= new System.EventHandler(this.cboItemRetrievalStyle_SelectedIndexChanged);
                    
                    // The screening value, 9 or 8, is passed to ServeStyleList together with the
                    // chosen language.
                    int iVersionScreeningValue = 9;
                    if( bIsOneThousandServer == false)
                    {
                        iVersionScreeningValue = 8;
                    }
                    // The list language is chosen the same way OnApply stores it. The style
                    // handler was detached just above because setting DataSource changes the
                    // selection; it is reattached before the stored style is selected further
                    // down.
                    if(TrendItem.UsesFallbackLanguage)
                        cboItemRetrievalStyle.DataSource = aaRetrievalStyles.ServeStyleList(TrendItem.FallbackLanguage, iVersionScreeningValue, true);
                    else if (!TrendItem.UsesNeutralStyleLanguage)
                        cboItemRetrievalStyle.DataSource = aaRetrievalStyles.ServeStyleList(CultureInfo.CurrentCulture.Name, iVersionScreeningValue, true);
                    else
                        cboItemRetrievalStyle.DataSource = aaRetrievalStyles.ServeStyleList(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, iVersionScreeningValue, true);

                    cboItemRetrievalStyle.DisplayMember = "DisplayString";
                    cboItemRetrievalStyle.ValueMember = "Object";
                    cboItemRetrievalStyle.SelectedIndexChanged += new System.EventHandler(this.cboItemRetrievalStyle_SelectedIndexChanged);

                    // The retrieval tab receives the item's server and is filled before the style
                    // selection below loads its transformation data.
                    aaRetrievalTabControlItem.Server = server;
                    aaRetrievalTabControlItem.PopulateControls(true);
                    aaRetrievalTabControlItem.TrendItemLevelSelected = true;
                    aaRetrievalTabControlItem.SetDefaults();
                    aaRetrievalTabControlItem.FireApplyEvent = true;
                    //
                    // End Retrieval
                    //

                    cboTrendType.DataSource = typeList;
                    cboTrendType.DisplayMember = "DisplayString";
                    cboTrendType.ValueMember = "Object";

                    trendPen.PenColor = TrendItem.PenColor;
                    trendPen.PenStyle = TrendItem.PenDashStyle;
                    trendPen.PenWidth = TrendItem.PenWidth;

                    // Axis limits are written with the item's formatting string, which is the text
                    // OnApply later parses back.
                    txtBottomY.Text = TrendItem.BottomY.ToString(TrendItem.ValueFormattingString);
                    txtTopY.Text = TrendItem.TopY.ToString(TrendItem.ValueFormattingString);

                    cboTrendType.SelectedValue = TrendItem.TrendType;

                    cboFormat.SelectedValue = TrendItem.ValueFormat;

                    // The int is boxed and matches a cboDecimalPlaces entry by value. A count
                    // missing from the list leaves the selection unchanged.
                    cboDecimalPlaces.SelectedItem = TrendItem.DecimalPlaces;


                    // Setting the checkbox runs its handler, which disables the decimal places
                    // list when auto precision is on.
                    ChkAutoPrecision.Checked = TrendItem.AutoPrecision;
                    aaChartControl      trend = TrendItem.Trend;
                    // Absolute date mode shows the offset text box; otherwise the start-date
                    // picker is shown, using the time range picker's format. Both pairs share one
                    // spot, set in the constructor.
                    if( trend.IsAbsoluteDateMode )
                    {
                        txtTimeOffset.Text = aaTimeOffsetFormat.ToCanonicalForm(TrendItem.TimeOffset);
                        txtTimeOffset.Visible = lblTimeOffset.Visible = true;
                        dtStartTime.Visible = lblStartTime.Visible = false;
                    }
                    else
                    {
                        dtStartTime.Value = TrendItem.StartDate;
                        dtStartTime.Format = DateTimePickerFormat.Custom;
                        dtStartTime.CustomFormat = trend.TimeRangePicker.Format;
                        dtStartTime.Visible = lblStartTime.Visible = true;
                        txtTimeOffset.Visible = lblTimeOffset.Visible = false;
                    }

                    // The X axis list appears for scatter charts. It is filled and enabled only
                    // for tags other than string and event.
                    if( trend.IsXYScatterPlotChartType)
                    {
                        lblXAxisTag.Visible = true;
                        cboXAxisTag.Visible = true;

                        // X axis doesn't participate...
                        switch(TrendItem.Tag.TypeAsTagType)
                        {
                            case aaTagType.String:
                            case aaTagType.Event:
                                break;
                            default:
                            {
                                lblXAxisTag.Enabled = true;
                                cboXAxisTag.Enabled = true;
                                PopulateXAxisTagComboBox();
                                break;
                            }
                        }
                    }

                    chkShowTargetRegion.Checked = TrendItem.TargetRegionVisible;
                    // Working copy of the item's region. OnApply compares it with the item and
                    // assigns it if it changed.
                    m_targetRegion = TrendItem.TargetRegion.Copy();
                    AdaptToTargetRegion(); // load the list from the region
                    ApplyTargetRegionSelection();

                    //
                    // Retrieval Style?
                    //
                    int index = cboItemRetrievalStyle.FindString(m_trendItem.ItemStyleSelection);

                    // FindString matches the start of an entry's text, ignoring case. If the
                    // stored style is missing, the Custom entry is selected; if that is missing
                    // too, the selection stays where binding left it. Selecting an index runs the
                    // style handler, which was reattached above.
                    if( index > -1)
                    {
                        cboItemRetrievalStyle.SelectedIndex = index;
                    }
                    else
                    {
                        index = cboItemRetrievalStyle.FindString(s_localizer.GetString("aaTrend_CustomRetrievalStyle"));

                        if( index > -1)
                        {
                            // reset to Custom
                            cboItemRetrievalStyle.SelectedIndex = index;
                        }
                    }

                    // Set explicitly because the handler does not run when the selected index did
                    // not change.
                    m_LastSelectedRetrievalStyle = (aaRetrievalStyle)cboItemRetrievalStyle.SelectedValue;

                    //Cyclic - relevant for Analog Items 
                    aaRetrievalTabControlItem.UserCanToggleStateUsage  = false;

                    //Retrieval Style Custom requires this set here:
                    aaRetrievalTabControlItem.AppRetrievalMode = trend.Options.RetrievalMode;
                    // The tab is then filled from the chart options for app setting. For
                    // user-defined it takes a subset of the item's properties, and for all other
                    // styles it takes every item property, including the analog and phantom
                    // filters.
                    if( m_LastSelectedRetrievalStyle == aaRetrievalStyle.AppSetting)
                    {
                        aaRetrievalTabControlItem.LoadTransformationData(false, false);  //Reflect the AppSetting properties
                        aaRetrievalTabControlItem.RetrievalMode = trend.Options.RetrievalMode;
                        aaRetrievalTabControlItem.RowLimit = trend.Options.RowLimit;
                        aaRetrievalTabControlItem.UseAutoCycles = trend.Options.UseAutoCycles;
                        aaRetrievalTabControlItem.UseResolution = trend.Options.UseResolution;
                        aaRetrievalTabControlItem.CycleCount = trend.Options.CycleCount;
                        aaRetrievalTabControlItem.Resolution = trend.Options.Resolution;
                        aaRetrievalTabControlItem.InterpolationType = trend.Options.InterpolationType;
                        aaRetrievalTabControlItem.TimeDeadband = trend.Options.TimeDeadband;
                        aaRetrievalTabControlItem.ValueDeadband = trend.Options.ValueDeadband;
                        aaRetrievalTabControlItem.HistoryVersion = trend.Options.HistoryVersion;
                        aaRetrievalTabControlItem.TimeStampRule = trend.Options.TimeStampRule;
                        aaRetrievalTabControlItem.QualityRule = trend.Options.QualityRule;
                        aaRetrievalTabControlItem.StateCalculation = trend.Options.StateCalculation;
                        aaRetrievalTabControlItem.State = trend.Options.State;
                        aaRetrievalTabControlItem.AnalogFilter = trend.Options.AnalogFilter;
                        aaRetrievalTabControlItem.PredictiveOpacity = trend.Options.PredictiveOpacity;
                        aaRetrievalTabControlItem.PhantomCycleSelected = trend.Options.PhantomFilter;
                    }
                    else if( m_LastSelectedRetrievalStyle == aaRetrievalStyle.UserDefined)
                    {
                        aaRetrievalTabControlItem.UseAutoCycles = m_trendItem.ItemUseAutoCycles;
                        aaRetrievalTabControlItem.UseResolution = m_trendItem.ItemUseResolution;
                        aaRetrievalTabControlItem.CycleCount = m_trendItem.ItemCycleCount;
                        aaRetrievalTabControlItem.Resolution = m_trendItem.ItemResolution;
                        aaRetrievalTabControlItem.TimeDeadband = m_trendItem.ItemTimeDeadband;
                        aaRetrievalTabControlItem.ValueDeadband = m_trendItem.ItemValueDeadband;
                        aaRetrievalTabControlItem.HistoryVersion = m_trendItem.ItemHistoryVersion;
                        aaRetrievalTabControlItem.TimeStampRule = m_trendItem.ItemTimeStampRule;
                        aaRetrievalTabControlItem.QualityRule = m_trendItem.ItemQualityRule;
                        aaRetrievalTabControlItem.StateCalculation = m_trendItem.ItemStateCalculation;
                        aaRetrievalTabControlItem.State = m_trendItem.ItemState;
                        aaRetrievalTabControlItem.PredictiveOpacity = m_trendItem.ItemPredictiveOpacity;
                    }
                    else
                    {
                        aaRetrievalTabControlItem.RetrievalMode = m_trendItem.ItemRetrievalMode;
                        // Modes named BestFit, Delta or Full load the custom-style transformation
                        // data. The mode is compared by its enum name.
                        if(aaRetrievalTabControlItem.RetrievalMode.ToString() == "BestFit" || aaRetrievalTabControlItem.RetrievalMode.ToString() == "Delta" || aaRetrievalTabControlItem.RetrievalMode.ToString() == "Full")
                        {
                            aaRetrievalTabControlItem.LoadTransformationDataforCustomStyle(true, true);
                        }
                        else
                        {
                            aaRetrievalTabControlItem.LoadTransformationData(true, true);
                        }
                        
                        aaRetrievalTabControlItem.RowLimit = m_trendItem.ItemRowLimit;
                        aaRetrievalTabControlItem.UseAutoCycles = m_trendItem.ItemUseAutoCycles;
                        aaRetrievalTabControlItem.UseResolution = m_trendItem.ItemUseResolution;
                        aaRetrievalTabControlItem.CycleCount = m_trendItem.ItemCycleCount;
                        aaRetrievalTabControlItem.Resolution = m_trendItem.ItemResolution;
                        aaRetrievalTabControlItem.InterpolationType = m_trendItem.ItemInterpolationType;
                        aaRetrievalTabControlItem.TimeDeadband = m_trendItem.ItemTimeDeadband;
                        aaRetrievalTabControlItem.ValueDeadband = m_trendItem.ItemValueDeadband;
                        aaRetrievalTabControlItem.HistoryVersion = m_trendItem.ItemHistoryVersion;
                        aaRetrievalTabControlItem.TimeStampRule = m_trendItem.ItemTimeStampRule;
                        aaRetrievalTabControlItem.QualityRule = m_trendItem.ItemQualityRule;
                        aaRetrievalTabControlItem.StateCalculation = m_trendItem.ItemStateCalculation;
                        aaRetrievalTabControlItem.State = m_trendItem.ItemState;
                        aaRetrievalTabControlItem.AnalogFilter = m_trendItem.ItemAnalogFilter;
                        aaRetrievalTabControlItem.PhantomCycleSelected = m_trendItem.ItemPhantomFilter;
                        aaRetrievalTabControlItem.PredictiveOpacity = m_trendItem.ItemPredictiveOpacity;
                    }

                    // Must set these after the calls to LoadTransformationData
                    switch(m_LastSelectedRetrievalStyle)
                    {
                        // App setting falls through to Custom, so both leave the special and
                        // user-defined modes off.
                        case aaRetrievalStyle.AppSetting:

                        case aaRetrievalStyle.Custom:
                        aaRetrievalTabControlItem.SpecialStyleConfigMode = false;
                        aaRetrievalTabControlItem.UserDefinedConfigMode = false;
                        break;

                        case aaRetrievalStyle.XMLDefined:
                        aaRetrievalTabControlItem.SpecialStyleConfigMode = true;
                        aaRetrievalTabControlItem.UserDefinedConfigMode = false;
                        break;

                        case aaRetrievalStyle.UserDefined:
                        aaRetrievalTabControlItem.SpecialStyleConfigMode = false;
                        aaRetrievalTabControlItem.UserDefinedConfigMode = true;
                        break;
                    }

                    // Controls are enabled for the final mode, and then the phantom options are
                    // forced off again.
                    aaRetrievalTabControlItem.EnableControls();
                    
                    //Suppress
                    aaRetrievalTabControlItem.EnablePhantomCycle = false;
                    aaRetrievalTabControlItem.ShowPhantomFilter = false;

                    // Expression tags show their name and alias for editing. Setting the text runs
                    // ExpressionEdited and AliasEdited, which set IsExpressionEdited and
                    // IsAliasEdited; the EnableApply(false) below resets only the button.
                    if (TrendItem.Tag.IsExpression)
                    {
                        txtExpression.Text = TrendItem.Tag.Name;
                        txtAlias.Text = TrendItem.Tag.Alias;
                    }

                    // Apply is disabled last, after every control loaded above has enabled it
                    // through its change handler.
                    EnableApply(false);
                }                    
            }
        }

        public aaTrendItemEditor TrendItemEditor
        {
            set
            {
                // Write-only. OnApply needs this when an expression or alias edit is applied.
                m_trendItemEditor = value;
            }
        }

        public aaTrendItem XAxisTrendItem
        {
            get
            {
                // Index 0 is the blank entry, meaning no X axis item. With an empty list
                // SelectedIndex is -1, and the null SelectedItem is returned.
                if(cboXAxisTag.SelectedIndex == 0)
                {
                    return null;
                }
                else
                {
                    return (aaTrendItem)cboXAxisTag.SelectedItem;
                }
            }
            set
            {
                if(value == null)
                {
                    cboXAxisTag.SelectedIndex = 0;
                }
                else
                {
                    cboXAxisTag.SelectedItem = value;
                }
            }
        }

        public string ExpressionName
        {
            get
            {
                // Read back trimmed, so surrounding spaces never reach the tag name.
                return txtExpression.Text.Trim();
            }
            set
            {
                txtExpression.Text = value;
            }
        }
        
        public string EditedAliasName
        {
            get
            {
                // Also trimmed. AliasEdited relies on this to treat a blank alias as empty.
                return txtAlias.Text.Trim();
            }
            set
            {
                txtAlias.Text = value;
            }
        }
        private bool CustomIsSelected()
        {
            if(cboItemRetrievalStyle.SelectedItem.ToString().CompareTo(s_localizer.GetString("aaTrend_CustomRetrievalStyle")) == 0)
                {
                    return true;
            }
            else
                return false;
        }

        private void SetStyleProperties()
        {
            // Writes the per-item retrieval properties according to the selected style. App
            // setting takes the chart-wide options, XML-defined takes a subset of the tab's
            // values, user-defined takes the shared query plus the tab's values, and every other
            // style takes all tab values. Properties that a branch does not write keep their
            // previous values.
            aaChartControl  trend = TrendItem.Trend;

            if((aaRetrievalStyle)cboItemRetrievalStyle.SelectedValue == aaRetrievalStyle.AppSetting)
            {
                TrendItem.ItemRetrievalMode = trend.Options.RetrievalMode;
                TrendItem.ItemRowLimit = trend.Options.RowLimit;
                TrendItem.ItemUseAutoCycles = trend.Options.UseAutoCycles;
                TrendItem.ItemUseResolution = trend.Options.UseResolution;
                TrendItem.ItemCycleCount = trend.Options.CycleCount;
                TrendItem.ItemResolution = trend.Options.Resolution;
                TrendItem.ItemInterpolationType = trend.Options.InterpolationType;
                TrendItem.ItemTimeDeadband = trend.Options.TimeDeadband;
                TrendItem.ItemValueDeadband = trend.Options.ValueDeadband;
                TrendItem.ItemHistoryVersion = trend.Options.HistoryVersion;
                TrendItem.ItemTimeStampRule = trend.Options.TimeStampRule;
                TrendItem.ItemQualityRule = trend.Options.QualityRule;
                TrendItem.ItemStateCalculation = trend.Options.StateCalculation;
                TrendItem.ItemState = trend.Options.State;
                TrendItem.ItemAnalogFilter = trend.Options.AnalogFilter;
                TrendItem.ItemPredictiveOpacity = trend.Options.PredictiveOpacity;
                TrendItem.ItemPhantomFilter = trend.Options.PhantomFilter;
                
            }
            else if((aaRetrievalStyle)cboItemRetrievalStyle.SelectedValue == aaRetrievalStyle.XMLDefined) 
            {
                // XML-defined styles take limits, deadbands, rules, state, analog filter and
                // opacity from the tab. Retrieval mode, cycles, resolution, state calculation and
                // the phantom filter stay as stored.
                TrendItem.ItemRowLimit = aaRetrievalTabControlItem.RowLimit;
                TrendItem.ItemInterpolationType = aaRetrievalTabControlItem.InterpolationType;
                TrendItem.ItemTimeDeadband = aaRetrievalTabControlItem.TimeDeadband;
                TrendItem.ItemValueDeadband = aaRetrievalTabControlItem.ValueDeadband;
                TrendItem.ItemHistoryVersion = aaRetrievalTabControlItem.HistoryVersion;
                TrendItem.ItemTimeStampRule = aaRetrievalTabControlItem.TimeStampRule;
                TrendItem.ItemQualityRule = aaRetrievalTabControlItem.QualityRule;
                TrendItem.ItemState = aaRetrievalTabControlItem.State;
                TrendItem.ItemAnalogFilter = aaRetrievalTabControlItem.AnalogFilter;
                TrendItem.ItemPredictiveOpacity = aaRetrievalTabControlItem.PredictiveOpacity;
            }
            else if((aaRetrievalStyle)cboItemRetrievalStyle.SelectedValue == aaRetrievalStyle.UserDefined)
            {
                // Supply values...
                // but check to see that there is only one...
                aaRetrievalStyles.AlertIfMultipleUDQPresent();
                // The query comes from the shared aaRetrievalStyles state, after the
                // multiple-query check.
                TrendItem.ItemUserDefinedQuery = aaRetrievalStyles.UserDefinedQuery;

                //The unused specialty configuration properties still need to get set, if we are to generate correct XML.
                TrendItem.ItemUseAutoCycles = aaRetrievalTabControlItem.UseAutoCycles;
                TrendItem.ItemUseResolution = aaRetrievalTabControlItem.UseResolution;
                TrendItem.ItemCycleCount = aaRetrievalTabControlItem.CycleCount;
                TrendItem.ItemResolution = aaRetrievalTabControlItem.Resolution;
                TrendItem.ItemTimeDeadband = aaRetrievalTabControlItem.TimeDeadband;
                TrendItem.ItemValueDeadband = aaRetrievalTabControlItem.ValueDeadband;
                TrendItem.ItemHistoryVersion = aaRetrievalTabControlItem.HistoryVersion;
                TrendItem.ItemTimeStampRule = aaRetrievalTabControlItem.TimeStampRule;
                TrendItem.ItemQualityRule = aaRetrievalTabControlItem.QualityRule;
                TrendItem.ItemStateCalculation = aaRetrievalTabControlItem.StateCalculation;
                TrendItem.ItemState = aaRetrievalTabControlItem.State;
                TrendItem.ItemPredictiveOpacity = aaRetrievalTabControlItem.PredictiveOpacity;
                // Returns early, so retrieval mode, row limit, interpolation and the analog and
                // phantom filters stay as stored.
                return;
            }
            else
            {
                TrendItem.ItemRetrievalMode = aaRetrievalTabControlItem.RetrievalMode;
                TrendItem.ItemRowLimit = aaRetrievalTabControlItem.RowLimit;
                TrendItem.ItemUseAutoCycles = aaRetrievalTabControlItem.UseAutoCycles;
                TrendItem.ItemUseResolution = aaRetrievalTabControlItem.UseResolution;
                TrendItem.ItemCycleCount = aaRetrievalTabControlItem.CycleCount;
                TrendItem.ItemResolution = aaRetrievalTabControlItem.Resolution;
                TrendItem.ItemInterpolationType = aaRetrievalTabControlItem.InterpolationType;
                TrendItem.ItemTimeDeadband = aaRetrievalTabControlItem.TimeDeadband;
                TrendItem.ItemValueDeadband = aaRetrievalTabControlItem.ValueDeadband;
                TrendItem.ItemHistoryVersion = aaRetrievalTabControlItem.HistoryVersion;
                TrendItem.ItemTimeStampRule = aaRetrievalTabControlItem.TimeStampRule;
                TrendItem.ItemQualityRule = aaRetrievalTabControlItem.QualityRule;
                TrendItem.ItemStateCalculation = aaRetrievalTabControlItem.StateCalculation;
                TrendItem.ItemState = aaRetrievalTabControlItem.State;
                TrendItem.ItemAnalogFilter = aaRetrievalTabControlItem.AnalogFilter;
                TrendItem.ItemPredictiveOpacity = aaRetrievalTabControlItem.PredictiveOpacity;
                TrendItem.ItemPhantomFilter = aaRetrievalTabControlItem.PhantomCycleSelected;
            }
        }

        #region X Axis Populate and Validate
        /// <summary>
        /// Fill up the combobox with all the items on the current trend
        /// </summary>

        private void PopulateXAxisTagComboBox()
        {
            // Entry 0 is the blank choice that XAxisTrendItem maps to null. The edited item, and
            // any item that cannot join a scatter plot, is left out.
            cboXAxisTag.Items.Clear();
            cboXAxisTag.Items.Add("");

            foreach (aaTrendItem item in TrendItem.Trend.Items)
            {
                // exclude the trend item that is being edited
                if (item != TrendItem && item.CanParticipateInXYScatterPlot)
                {
                    cboXAxisTag.Items.Add(item);
                }
            }

            // Reselects the item's current X axis item, or the blank entry when it has none.
            XAxisTrendItem = TrendItem.XAxisTrendItem as aaTrendItem;
        }
        // 1 X Axis TrendItem can not be the TrendItem itself
        // 2 TrendItem needs to be present in the trend already (removed after validation)
        // 3 XAxis tag needs to be a float type
        // null represents the empty string

        private bool ValidXAxisTrendItem(aaTrendItem xAxis)
        {
            // Null, meaning the blank entry, is always valid. Otherwise the item must differ from
            // the edited one, still be in the trend (index not -1), and be able to join a scatter
            // plot.
            return xAxis == null ||
                    (
                    xAxis != TrendItem && // user may pick this item as the X axis
                    TrendItem.Trend.GetSortIndependentIndex(xAxis) != -1 && // Must be in the trend
                    xAxis.CanParticipateInXYScatterPlot) 
                ;
        }
        #endregion


        /// <summary>
        /// Places the form where the last window was closed, if a remembered location is available.
        /// </summary>
        private void aaTrendItemConfigurationForm_Load(System.Object sender, System.EventArgs e)
        {
            int s;
            int p;
            // The two out values are used as the form's location only when the call returns 1;
            // otherwise the form keeps its default start position.
            if(WindowsFunction.GetFormStartPosition(out s,out p) == 1)
            {
                this.StartPosition =   FormStartPosition.Manual;
                this.Location = new Point(s, p);
            }  
        }

        private void ChkAutoPrecision_CheckedChanged(object sender, EventArgs e)
        {
            // Auto precision and a manual choice exclude each other, so the list is disabled while
            // the box is checked.
            if (ChkAutoPrecision.Checked)
                cboDecimalPlaces.Enabled = false;
            else
                cboDecimalPlaces.Enabled = true;      
            EnableApply(true);
        }
    }
}   
