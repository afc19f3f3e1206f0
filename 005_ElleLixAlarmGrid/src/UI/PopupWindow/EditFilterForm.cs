/*
 * Edits a filter as a tree of compare nodes and And/Or nodes, starting from the column list and
 * the TreeView. The caller sets GridControl, Filter, Filters and QueriesFilters before Root,
 * because the Root setter calls BindData, which reads all of them. The private SelectedNode
 * property is the form's own notion of selection, and its setter rebinds the operator, value and
 * And/Or controls through SetByNodeSel. Moving or grouping a node uses a drag mode: m_dragNode
 * holds the node, a timer moves a picture box after the mouse, and a left click or drop on a
 * target calls MoveTo. A click elsewhere cancels through TreeDragLeave. btnOK_Click validates the
 * name and the tree, then closes with DialogResult.OK.
 */
using System;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.UI.UnredoEntity;
using ElleLix.AlarmGrid.UI.Shared.Util;
using System.Runtime.InteropServices;
namespace ElleLix.AlarmGrid.UI.PopupWindow
{
    public partial class EditFilterForm : BaseForm
    {
        #region Private Field
        #region Windows Struct Defines
        /// <summary>
        /// Used only by TreeDragOver to scroll the tree view one line while the pointer is near its
        /// top or bottom edge during a drag.
        /// </summary>
        [DllImport("user32")]
        private static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, int lParam);
        #endregion
        private const int WM_VSCROLL = 0x115;  // vertical scroll 
        /// <summary>
        /// Win32 scroll codes passed as wParam with WM_VSCROLL: line down and line up.
        /// </summary>
        private const int SB_LINEDOWN = 1;
        private const int SB_LINEUP = 0;
        /// <summary>
        /// The filter tree being edited; assigned only through Root, which rebinds the whole form.
        /// </summary>
        private FilterRootNode m_Root;
        /// <summary>
        /// Two checks use this filter entity: whether m_filters contains it picks the add or modify
        /// title, and its FilterName decides the "Default" handling in btnOK_Click.
        /// </summary>
        private ElleLix.AlarmGrid.Entity.Configuration.Filter m_filter;
        /// <summary>
        /// Existing filters; btnOK_Click rejects a name that CheckFilterName reports as taken here
        /// or in m_queriesfilters.
        /// </summary>
        private FilterList m_filters;
        private FilterList m_queriesfilters;
        /// <summary>
        /// Clipboard for cut, copy and paste. When m_iscopy is true it holds a detached clone; when
        /// false it holds the live node from the tree, which a paste moves.
        /// </summary>
        FilterNode m_copiednode = null;
        bool m_iscopy = true;
        /// <summary>
        /// Node in drag mode; while it is non-null, a left click on a tree node drops it there.
        /// Cleared by TreeDragLeave or by an accepted drop.
        /// </summary>
        FilterNode m_dragNode = null;

        /// <summary>
        /// Drives timer_Tick, which moves the drag picture and scrolls the tree; enabled only from
        /// TreeDragEnter until a drop or TreeDragLeave.
        /// </summary>
        System.Windows.Forms.Timer m_timer = new System.Windows.Forms.Timer();
        private ElleLix.AlarmGrid.UI.Grid.AlarmClient m_gridControl = null;
        /// <summary>
        /// Backing field for SelectedNode, kept apart from tvFilterTree.SelectedNode because
        /// TreeDragOver moves the tree's highlight while hovering without changing this value.
        /// </summary>
        private FilterNode m_selectednode = null;
        #endregion
        #region Public Constructor
        public EditFilterForm()
        {
            InitializeComponent();
            // Ticks every 100 ms, but the timer stays off until a drag begins.
            m_timer.Interval = 100;
            m_timer.Tick += new EventHandler(timer_Tick);
            m_timer.Enabled = false;

            // Hooks MouseDown on each direct child of the form except the tree, and on the
            // children of any direct child that is a UserControl. A mouse press there leaves drag
            // mode.
            foreach (Control ct in this.Controls)
            {
                if (ct != tvFilterTree) ct.MouseDown += new MouseEventHandler(ReleaseDragMouseDown);
                if (ct is UserControl)
                {
                    foreach (Control ct0 in ct.Controls)
                    {
                        ct0.MouseDown += new MouseEventHandler(ReleaseDragMouseDown);
                    }
                }
            }
        }
        /// <summary>
        /// Handler shared by the hooked controls; it only ends drag mode.
        /// </summary>
        private void ReleaseDragMouseDown(object sender, MouseEventArgs e)
        {
            TreeDragLeave();
        }
        #endregion
        #region Public Property

        /// <summary>
        /// Must be assigned before Root: BindColumns reads its column list and btnOK_Click reads
        /// its mode and context.
        /// </summary>
        public ElleLix.AlarmGrid.UI.Grid.AlarmClient GridControl
        {
            get { return m_gridControl; }
            set { m_gridControl = value; }
        }
        /// <summary>
        /// Setting null clears both selections and disables the editors. A node contained in Root
        /// is selected in the tree and the editors are rebound. A node outside Root clears both
        /// selections without calling SetByNodeSel, so the editor controls keep their previous
        /// state.
        /// </summary>
        private FilterNode SelectedNode
        {
            get { return m_selectednode; }
            set
            {
                if (value == null)
                {
                    m_selectednode = null;
                    tvFilterTree.SelectedNode = null;
                    SetByNodeSel();
                }
                else if (Root.ContainsNode(value))
                {
                    tvFilterTree.SelectedNode = value;
                    m_selectednode = value;
                    SetByNodeSel();
                }
                else
                {
                    tvFilterTree.SelectedNode = null;
                    m_selectednode = null;
                }
            }
        }
        /// <summary>
        /// Assign last; the setter calls BindData at once, which dereferences m_filters, m_filter
        /// and GridControl.
        /// </summary>
        public FilterRootNode Root
        {
            get { return m_Root; }
            set
            {
                m_Root = value;
                BindData();
            }
        }
        public ElleLix.AlarmGrid.Entity.Configuration.Filter Filter
        {
            set
            {
                m_filter = value;
            }
        }
        public FilterList Filters
        {
            set
            {
                m_filters = value;
            }
        }
        public FilterList QueriesFilters
        {
            set
            {
                m_queriesfilters = value;
            }
        }
        #endregion
        #region Private Function


        /// <summary>
        /// Picks the title by whether m_filter is already in m_filters, fills the name box, then
        /// binds columns and tree and refreshes button states. The order matters because
        /// SetByNodeSel reads a tree that BindFilterTree has just filled.
        /// </summary>
        private void BindData()
        {
            if (m_filters.Contains(m_filter))
                this.Text = lblNameModify.Text;
            else
                this.Text = lblNameAdd.Text;
            txtFilterName.Text = m_filter.DisplayName;
            // Case-insensitive: a root named "DEFAULT" or "default" also makes the name read-only.
            if (m_Root.NodeName.ToLower() == "Default".ToLower()) txtFilterName.ReadOnly =true;
            else txtFilterName.ReadOnly = false;
            BindColumns();
            BindFilterTree();
            SetByColumnSel();
            SetByNodeSel();
        }
        private void RefreshTreeView()
        {
            tvFilterTree.Refresh();
        }
        /// <summary>
        /// Lists every column except AlarmID, InAlarm and AckState, so those three can never become
        /// compare nodes. The filtered list replaces the designer's binding source as the list box
        /// DataSource.
        /// </summary>
        private void BindColumns()
        {
           
            System.Collections.Generic.List<Column> columns = GridControl.ColumnsManager.GetColumnList();
            System.Collections.Generic.List<Column> columnsFiltered =
                new System.Collections.Generic.List<Column>();
            foreach (Column col in columns)
            {
                if (col.ColumnName != "AlarmID" && 
                    col.ColumnName != "InAlarm" &&
                    col.ColumnName != "AckState")
                        
                {
                    columnsFiltered.Add(col);
                }
            }
            this.lstColumns.DataSource = columnsFiltered;
        }
        /// <summary>
        /// Adds Root's child node to the view only when the view is empty and Root has a child.
        /// Once the view holds nodes this method adds nothing, so it only places the first top
        /// node.
        /// </summary>
        private void BindFilterTree()
        {
            if (tvFilterTree.Nodes.Count == 0 && m_Root.ChildNode != null)
            {
                tvFilterTree.Nodes.Add(m_Root.ChildNode);
                tvFilterTree.ExpandAll();
            }
        }
        /// <summary>
        /// Null disables the operator, value and Set controls and clears the column label.
        /// Otherwise the operator list depends on the column type: Numeric, Range and Time get the
        /// six comparisons, Duration adds "Is Null", AlarmState gets only = and !=, and any other
        /// type adds Like and Not Like. The node's current operator is then selected.
        /// </summary>
        private void BindCompareNode(FilterCompareNode node)
        {
            if (node == null)
            {
                this.lblColumnName.Text = "";
                filterNodeValueControl1.BindData(null,"");
                this.cmbOperators.Items.Clear();
                this.cmbOperators.Enabled = false;
                this.btnSetValue.Enabled = false;
                filterNodeValueControl1.Enabled = false;
            }
            else
            {
                this.cmbOperators.Enabled = true;
                this.btnSetValue.Enabled = true;
                this.filterNodeValueControl1.Enabled = true;


                this.lblColumnName.Text = node.NodeColumn.DisplayName;
                filterNodeValueControl1.BindData(node,"");

                // Cleared before refilling so operators from the previously selected node don't
                // accumulate.
                cmbOperators.Items.Clear();
                switch (node.NodeColumn.Type)
                {
                    case ColumnType.Numeric:
                        cmbOperators.Items.Add("=");
                        cmbOperators.Items.Add("!=");
                        cmbOperators.Items.Add(">");
                        cmbOperators.Items.Add(">=");
                        cmbOperators.Items.Add("<");
                        cmbOperators.Items.Add("<=");
                        break;
                    case ColumnType.Range:
                        cmbOperators.Items.Add("=");
                        cmbOperators.Items.Add("!=");
                        cmbOperators.Items.Add(">");
                        cmbOperators.Items.Add(">=");
                        cmbOperators.Items.Add("<");
                        cmbOperators.Items.Add("<=");
                        break;
                    case ColumnType.Duration:
                        cmbOperators.Items.Add("=");
                        cmbOperators.Items.Add("!=");
                        cmbOperators.Items.Add(">");
                        cmbOperators.Items.Add(">=");
                        cmbOperators.Items.Add("<");
                        cmbOperators.Items.Add("<=");
                        cmbOperators.Items.Add("Is Null");
                        break;
                    case ColumnType.AlarmState:
                        cmbOperators.Items.Add("=");
                        cmbOperators.Items.Add("!=");
                        break;
                    case ColumnType.Time:
                        cmbOperators.Items.Add("=");
                        cmbOperators.Items.Add("!=");
                        cmbOperators.Items.Add(">");
                        cmbOperators.Items.Add(">=");
                        cmbOperators.Items.Add("<");
                        cmbOperators.Items.Add("<=");
                        break;
                    default:
                        cmbOperators.Items.Add("=");
                        cmbOperators.Items.Add("!=");
                        cmbOperators.Items.Add(">");
                        cmbOperators.Items.Add(">=");
                        cmbOperators.Items.Add("<");
                        cmbOperators.Items.Add("<=");
                        cmbOperators.Items.Add("Like");
                        cmbOperators.Items.Add("Not Like");
                        break;
                }
                // Maps the node's operator enum to its description text. BindComboValue selects
                // that text in the combo, so descriptions must match the strings added above.
                EnumDescriptionAttribute.NameDesc nameDesc =  EnumDescriptionAttribute.GetEnumNameValue(node.Oper.Operator);
                ElleLix.AlarmGrid.Common.Util.Util.BindComboValue(cmbOperators, nameDesc.Description);
            }
        }
        /// <summary>
        /// The And and Or buttons work as a toggle: the button for the node's current operator is
        /// disabled and the other enabled. For an operator that is neither, both keep their
        /// previous states.
        /// </summary>
        private void BindAndOrNode(FilterAndOrNode node)
        {
            if (node == null) 
            {
                btnAnd.Enabled = false;
                btnOr.Enabled = false;
            }
            else
            {
                if (node.Oper.Operator == FilterOperator.And)
                {
                    btnAnd.Enabled = false;
                    btnOr.Enabled = true;
                }
                else if (node.Oper.Operator == FilterOperator.Or)
                {
                    btnAnd.Enabled = true;
                    btnOr.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Add is enabled only while at least one column is selected in the multi-select list.
        /// </summary>
        private void SetByColumnSel()
        {
            if (lstColumns.SelectedItems.Count == 0) btnAddNode.Enabled = false;
            else btnAddNode.Enabled = true;
        }
        /// <summary>
        /// Remove and Group are enabled for any selected node. The editors are chosen by exact
        /// type, so a node whose type is neither FilterAndOrNode nor FilterCompareNode leaves both
        /// editors as last bound.
        /// </summary>
        private void SetByNodeSel()
        {
            if (SelectedNode == null)
            {
                btnRemoveNode.Enabled = false;
                
                btnGroup.Enabled = false;
                BindCompareNode(null);
                BindAndOrNode(null);

            }
            else
            {

                btnRemoveNode.Enabled = true;
                btnGroup.Enabled = true;
                FilterNode node = SelectedNode;
                if (node.GetType() == typeof(FilterAndOrNode))
                {
                    BindCompareNode(null);
                    BindAndOrNode((FilterAndOrNode)node);
                }
                else if (node.GetType() == typeof(FilterCompareNode))
                {
                    BindAndOrNode(null);
                    BindCompareNode((FilterCompareNode)node);
                }
            }
        }
        /// <summary>
        /// All items start disabled and are enabled according to the selection. In copy mode Paste
        /// is allowed on any selected node. In cut mode Paste is refused when the target is an
        /// And/Or node that already directly contains the cut node, when the target lies inside the
        /// cut node, or when the target is the cut node itself.
        /// </summary>
        private void SetMenuItems()
        {
            menuitemAnd.Enabled = false;
            menuitemOr.Enabled = false;
            menuitemGroup.Enabled = false;
            menuitemDelete.Enabled = false;
            menuitemCopy.Enabled = false;
            menuitemCut.Enabled = false;
            menuitemPaste.Enabled = false;
            if (SelectedNode != null)
            {
                FilterNode node = SelectedNode;
                if (node.GetType() == typeof(FilterAndOrNode))
                {
                   FilterAndOrNode nodeand = (FilterAndOrNode)node;
                   if (nodeand.Oper.Operator == FilterOperator.And) menuitemOr.Enabled = true;
                   else if (nodeand.Oper.Operator == FilterOperator.Or)menuitemAnd.Enabled = true;
                }
                else if (node.GetType() == typeof(FilterCompareNode))
                {
                    menuitemGroup.Enabled = true;
                    menuitemDelete.Enabled = true;
                }
                menuitemDelete.Enabled = true;
                menuitemCopy.Enabled = true;
                menuitemCut.Enabled = true;
                if (m_copiednode != null )
                {
                    if (!m_iscopy)
                    {
                        if (SelectedNode.GetType() == typeof(FilterAndOrNode))
                        {
                            FilterAndOrNode nodeand = (FilterAndOrNode)SelectedNode;
                            if (nodeand.ChildNodes.Contains(m_copiednode)) { menuitemPaste.Enabled = false; return; }
                        }
                        // Moving a node under one of its own descendants would make the tree
                        // contain a cycle.
                        if (m_copiednode.ContainsNode(SelectedNode)) { menuitemPaste.Enabled = false; return; }
                        if ((object)m_copiednode == (object)SelectedNode) { menuitemPaste.Enabled = false; return; }
                    }
                    menuitemPaste.Enabled = true;

                }
            }
        }
        #endregion
        #region Event Handlers
        private void btnAddNode_Click(object sender, EventArgs e)
        {
            AddNodes(); 
        }
        /// <summary>
        /// Creates one compare node for each selected column and adds it to Root; selection ends on
        /// the last one added. For example, selecting three columns adds three nodes and selects
        /// the third.
        /// </summary>
        private void AddNodes()
        {
            if (lstColumns.SelectedItems.Count > 0)
            {
                Column select; 
                foreach (object col in lstColumns.SelectedItems)
                {
                    select = (Column)col;
                    if (select != null)
                    {
                        FilterCompareNode newNode = new FilterCompareNode(select);
                        Root.AddChild(newNode);
                        // Called on each pass so that the first node ever added is placed into an
                        // empty view.
                        BindFilterTree();
                        SelectedNode = newNode;
                    }
                }
            }
        }
        private void btnRemoveNode_Click(object sender, EventArgs e)
        {
           DeleteNode(SelectedNode);
        }
        /// <summary>
        /// TreeItemDrag sets m_dragNode and starts a drag, then TreeDragEnter enables the timer.
        /// While m_dragNode stays set, a later left click on a tree node drops the selected node
        /// there through tvFilterTree_NodeMouseClick.
        /// </summary>
        private void btnGroup_Click(object sender, EventArgs e)
        {
            if (SelectedNode != null)
            {
                TreeItemDrag();
                TreeDragEnter(new System.Drawing.Point(0, 0));
            }
        }
        private void btnAnd_Click(object sender, EventArgs e)
        {
           ResetAndOrNodeOper(SelectedNode,FilterOperator.And);
        }
        private void btnOr_Click(object sender, EventArgs e)
        {
            ResetAndOrNodeOper(SelectedNode,FilterOperator.Or);
        }
        /// <summary>
        /// Checks run in order, and each failure shows a message and keeps the dialog open: empty
        /// name, a name taken in either list, an incomplete tree, an empty tree outside the allowed
        /// mode, and a Default filter that fails conversion. On success the root is renamed, or a
        /// Default filter is stored at design time, and the dialog closes with OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            bool isDistributeAlarm = this.GridControl.IsDistributeAlarm();
            // At runtime the source mode is ClientMode minus one. At design time, when the context
            // has a temporary mode entity, that entity's ClientMode is used unchanged and
            // distribution is recomputed: 2 to 4 means not distributed. For example, 3 gives
            // false, and 1 or 5 gives true.
            int sourceClientMode = this.GridControl.ClientMode - 1;
            if (this.GridControl.DesignTimeMode && this.GridControl.UIContext.GetParameter(ElleLix.AlarmGrid.Common.Constants.ContextKey.TempClientModeEntity.ToString()) != null)
            {
                AlarmModeEntity alarmModeEntity = (AlarmModeEntity)this.GridControl.UIContext.GetParameter(ElleLix.AlarmGrid.Common.Constants.ContextKey.TempClientModeEntity.ToString());
                if (alarmModeEntity != null)
                {
                    sourceClientMode = alarmModeEntity.ClientMode;
                }
                if (sourceClientMode >= 2 && sourceClientMode <= 4) { isDistributeAlarm = false; } else { isDistributeAlarm = true; }
            }
            if (txtFilterName.Text.Trim() == "")
            {
                GridControl.RuntimeBehaviorManager.ShowErrorMessage(ElleLix.AlarmGrid.Common.Util.StringUtil.GetErrorMessage("Error_EmptyFilterName"));
            }
            else if (m_filters.CheckFilterName(m_filter, txtFilterName.Text.Trim()) > 0   || m_queriesfilters.CheckFilterName(m_filter,txtFilterName.Text.Trim())>0)
            {
                GridControl.RuntimeBehaviorManager.ShowErrorMessage(ElleLix.AlarmGrid.Common.Util.StringUtil.GetErrorMessage("Error_FilterNameExist", txtFilterName.Text.Trim()));
            }
            else if (!m_Root.Validate())
            {
                GridControl.RuntimeBehaviorManager.ShowWarningMessage(ElleLix.AlarmGrid.Common.Util.StringUtil.GetErrorMessage("Warning_FilterNodeInComplete"));
            }
            else
            {
                // An empty tree is refused with a message unless sourceClientMode is at least 2
                // and the grid is in historical mode. In that case the design-time query change
                // flag is cleared and the save continues.
                if (m_Root.ChildNode == null)
                {

                    if (!(sourceClientMode >= 2 && GridControl.isHistoricalMode))


                    {
                        ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.DisplaySimpleMessage(ElleLix.AlarmGrid.Common.Util.StringUtil.GetErrorMessage("Warning_FilterQueryEmpty"), ElleLix.AlarmGrid.Common.Util.StringUtil.GetLocalizationString("AddQueryOrFilter"));
                        return;
                    }
                    else
                    {
                        GridControl.AlaramQueryChangeAtDesignTime = false;
                    }

                }
                if (isDistributeAlarm)
                {
                    // Only for distributed alarms the tree must convert to a query; ValidateFilter
                    // receives a clone, leaving m_Root itself out of the conversion.
                    QueryFilterConverter convert = new QueryFilterConverter(GridControl.ColumnsManager.GetColumnList());

                    if (!convert.ValidateFilter((FilterRootNode)m_Root.Clone()))
                    {
                        // A Default filter that fails conversion blocks closing. For other filters
                        // a message appears only when the tree has nodes and m_filter.IsFilter is
                        // false, and the dialog still closes.
                        if (m_Root.NodeName.ToLower() == "Default".ToLower())
                        {
                            GridControl.RuntimeBehaviorManager.ShowErrorMessage(ElleLix.AlarmGrid.Common.Util.StringUtil.GetErrorMessage("Error_ConvertQuery_Default"));
                            return;
                        }
                        else
                        {
                            if (tvFilterTree.TopNode != null)
                            {
                                if (!m_filter.IsFilter)
                                {
                                    ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.DisplaySimpleMessage(ElleLix.AlarmGrid.Common.Util.StringUtil.GetErrorMessage("Error_ConvertFilter_NotDefault"),
                                        ElleLix.AlarmGrid.Common.Util.StringUtil.GetLocalizationString("AddQuery"));

                                }
                            }
                        }
                    }
                }
                // Non-Default filters take the edited name as the root's NodeName. The Default
                // filter keeps its name; at design time a clone carrying the tree's saved script
                // is put into UIContext under TempDefaultFilter.
                if (m_filter.FilterName.ToLower() != "Default".ToLower())
                    m_Root.NodeName = txtFilterName.Text.Trim();
                else
                {
                    if(GridControl.DesignTimeMode)
                    {
                        ElleLix.AlarmGrid.Entity.Configuration.Filter filter = (ElleLix.AlarmGrid.Entity.Configuration.Filter)m_filter.Clone();
                        filter.FilterCriteria = Root.GetScriptForSave();
                        GridControl.UIContext.AddParameter(ElleLix.AlarmGrid.Common.Constants.ContextKey.TempDefaultFilter.ToString(), filter);
                    }
                }
                DialogResult = DialogResult.OK;
                Close();
            }
        }
        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Runs only when the event args are exactly MouseEventArgs. A left click selects the node
        /// under the pointer, and clicking empty space clears the selection. A right click does the
        /// same, then rebuilds and shows the context menu at the click point.
        /// </summary>
        private void tvFilterTree_Click(object sender, EventArgs e)
        {
            if (e.GetType() == typeof(System.Windows.Forms.MouseEventArgs))
            {
                MouseEventArgs mouseEvent = (MouseEventArgs)e;
                switch (mouseEvent.Button)
                {
                    case MouseButtons.Left:
                        SelectedNode = (FilterNode)tvFilterTree.GetNodeAt(mouseEvent.Location);
                        break;
                    case MouseButtons.Right:
                        SelectedNode = (FilterNode)tvFilterTree.GetNodeAt(mouseEvent.Location);
                        this.SetMenuItems();
                        this.menuFilterTree.Show(this.tvFilterTree, mouseEvent.Location);
                        break;
                }
            }
        }
        /// <summary>
        /// Only a left-button drag starts drag mode, and the dragged node becomes the selection
        /// first so TreeItemDrag picks it up.
        /// </summary>
        private void tvFilterTree_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                SelectedNode = (FilterNode)e.Item;
                TreeItemDrag();
            }
        }
        /// <summary>
        /// The drop position arrives in screen coordinates and is converted to tree client
        /// coordinates; every drop is handled as a move.
        /// </summary>
        private void tvFilterTree_DragDrop(object sender, DragEventArgs e)
        {
            System.Drawing.Point targetPoint = tvFilterTree.PointToClient(new System.Drawing.Point(e.X, e.Y));
            FilterNode targetNode = (FilterNode)tvFilterTree.GetNodeAt(targetPoint);
            TreeDragDrop(targetPoint, DragDropEffects.Move);

        }
        /// <summary>
        /// Accepts whatever effect the source allows. The raw screen coordinates go to
        /// TreeDragEnter, which offsets them by the tree's Left and Top.
        /// </summary>
        private void tvFilterTree_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.AllowedEffect;
            TreeDragEnter(new System.Drawing.Point(e.X , e.Y ));
        }

        /// <summary>
        /// Converts the pointer to tree coordinates so TreeDragOver can hit-test and measure
        /// distance to the edges.
        /// </summary>
        private void tvFilterTree_DragOver(object sender, DragEventArgs e)
        {
            System.Drawing.Point targetPoint = tvFilterTree.PointToClient(new System.Drawing.Point(e.X, e.Y));
            TreeDragOver(targetPoint);
        }

        /// <summary>
        /// Prefers the dragged node and falls back to returnNode only when it is null; the
        /// SelectedNode setter still ignores either if Root doesn't contain it.
        /// </summary>
        private void SetTreeFocus(FilterNode draggedNode, FilterNode returnNode)
        {
            if (draggedNode != null) SelectedNode = draggedNode;
            else
            {
                SelectedNode = returnNode;
            }
        }
        /// <summary>
        /// Walks up node2's parents and is true only when node1 is a proper ancestor. For A &gt; B
        /// &gt; C, ContainsNode(A, C) checks B, then finds A and returns true; a node is never its
        /// own ancestor here.
        /// </summary>
        private bool ContainsNode(TreeNode node1, TreeNode node2)
        {
            if (node2.Parent == null) return false;
            if (node2.Parent.Equals(node1)) return true;
            return ContainsNode(node1, node2.Parent);
        }

        /// <summary>
        /// Changes the operator, then rebuilds the menu items so And and Or swap availability; any
        /// exception is shown in a message box.
        /// </summary>
        private void menuitemAnd_Click(object sender, EventArgs e)
        {
            try
            {
                ResetAndOrNodeOper(SelectedNode, FilterOperator.And);
                SetMenuItems();
            }
            catch (Exception ex)
            {
                ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.DisplayErrorMessage(ex.Message);
            }
        }

        private void menuitemOr_Click(object sender, EventArgs e)
        {
            try
            {
                ResetAndOrNodeOper(SelectedNode, FilterOperator.Or);
                SetMenuItems();
            }
            catch (Exception ex)
            {
                ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.DisplayErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Uses the tree's own SelectedNode rather than m_selectednode and sets m_dragNode before
        /// TreeItemDrag, which then reads it from SelectedNode.
        /// </summary>
        private void menuitemGroup_Click(object sender, EventArgs e)
        {
            try
            {
                if (tvFilterTree.SelectedNode != null)
                {
                    m_dragNode = (FilterNode)tvFilterTree.SelectedNode;
                    TreeItemDrag();
                    TreeDragEnter(new System.Drawing.Point(0, 0));
                }
            }
            catch (Exception ex)
            {
                ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.DisplayErrorMessage(ex.Message);
            }
        }

        private void menuitemDelete_Click(object sender, EventArgs e)
        {
            try
            {

                DeleteNode(SelectedNode);   
            }
            catch (Exception ex)
            {
                ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.DisplayErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Stores the live node without cloning and switches to move mode; nothing leaves the tree
        /// until Paste.
        /// </summary>
        private void menuitemCut_Click(object sender, EventArgs e)
        {
            try
            {
                if (SelectedNode != null)
                {
                    m_copiednode = SelectedNode;
                    m_iscopy = false;
                }
            }
            catch (Exception ex)
            {
                ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.DisplayErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Stores a clone taken now, so later edits to the original don't change what is pasted.
        /// </summary>
        private void menuitemCopy_Click(object sender, EventArgs e)
        {
            try
            {
                if(SelectedNode != null)
                {
                    m_copiednode = (FilterNode)SelectedNode.Clone();
                    m_iscopy = true;
                }
            }
            catch (Exception ex)
            {
                ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.DisplayErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// In copy mode the current clone is added under the target with AddMergeChild, and the
        /// clipboard is refilled with a fresh clone so repeated pastes insert distinct objects. In
        /// cut mode the live node is moved with MoveTo.
        /// </summary>
        private void menuitemPaste_Click(object sender, EventArgs e)
        {
            try
            {
                FilterNode targetnode = SelectedNode;
                if (m_copiednode != null)
                {
                    FilterNode droppedNode;
                    if (m_iscopy)
                    {
                        FilterNode tempNode =  m_copiednode;
                        m_copiednode = (FilterNode)m_copiednode.Clone();
                        droppedNode = SelectedNode.AddMergeChild(tempNode);
                    }
                    else
                    {
                        droppedNode = m_copiednode.MoveTo(SelectedNode);
                        BindFilterTree();
                        // After a moving paste the clipboard goes back to copy mode and
                        // m_copiednode holds a clone of the moved node.
                        m_iscopy = true;
                        m_copiednode = (FilterNode)m_copiednode.Clone();
                    }
                    // Focus goes to the inserted node. If that is null, focus goes to the
                    // clipboard clone, which is not in Root, so the selection clears.
                    SetTreeFocus(droppedNode, m_copiednode);
                }
            }
            catch (Exception ex)
            {
                ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.DisplayErrorMessage(ex.Message);
            }
        }

        private void lstColumns_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetByColumnSel();
        }

        /// <summary>
        /// Re-evaluates the Add button and adds a node for every selected column, the same as
        /// clicking Add.
        /// </summary>
        private void lstColumns_DoubleClick(object sender, EventArgs e)
        {
            SetByColumnSel();
            AddNodes(); 
        }

        /// <summary>
        /// Applies only to compare nodes: the chosen operator text is mapped back to a
        /// FilterOperator, and the value control validates its input. The factory then builds the
        /// node with the new operator and value, and the tree is redrawn. Exceptions go to the
        /// grid's error message.
        /// </summary>
        private void btnSetValue_Click(object sender, EventArgs e)
        {
            if (SelectedNode.GetType() == typeof(FilterCompareNode))
            {
                FilterCompareNode newNode = (FilterCompareNode)SelectedNode;
                FilterOperator newOper = (FilterOperator)EnumDescriptionAttribute.DescriptionToEnum(FilterOperator.EqualTo, cmbOperators.SelectedItem.ToString());
                try
                {
                    if (filterNodeValueControl1.ValidateValue())
                    {
                        newNode = FilterNodeFactory.CreateInstance().GetFilterCompareNode(newNode, newOper, filterNodeValueControl1.GetValue());
                        RefreshTreeView();
                    }
                }
                catch (Exception ex)
                {
                    GridControl.RuntimeBehaviorManager.ShowErrorMessage(ex.Message);
                }
            }
        }

        /// <summary>
        /// Changes only nodes whose exact type is FilterAndOrNode, then runs the Oper setter again
        /// with the same object. SetByNodeSel refreshes the buttons whether or not the node
        /// changed.
        /// </summary>
        private void ResetAndOrNodeOper(FilterNode node, FilterOperator newoper)
        {
            try
            {
                if(node != null)
                if (node.GetType() == typeof(FilterAndOrNode))
                {
                    node.Oper.Operator = newoper;
                    node.Oper = node.Oper;
                }
                SetByNodeSel();
            }
            catch (Exception ex)
            {
                GridControl.RuntimeBehaviorManager.ShowErrorMessage(ex.Message);
            }
        }

        /// <summary>
        /// Asks for confirmation, naming the node. On Yes the selection and the clipboard are
        /// cleared first when they refer to this node, so neither still points at a removed node
        /// after Delete.
        /// </summary>
        private void DeleteNode(FilterNode node)
        {
            if (node != null)
            {
                System.Windows.Forms.DialogResult dresult
                    = ElleLix.AlarmGrid.UI.Shared.Util.MessageUtil.DisplayYesNoMessage
                        (ElleLix.AlarmGrid.Common.Util.StringUtil.GetErrorMessage("Message_DeleteNode", node.NodeName), 
                        ElleLix.AlarmGrid.Common.Util.StringUtil.GetErrorMessage("Message_DeleteNodeTitle"));
                if (dresult == DialogResult.Yes)
                {
                    if ((object)SelectedNode == (object)node) SelectedNode = null;
                    if ((object)m_copiednode == (object)node) m_copiednode = null;
                    node.Delete();
                    BindFilterTree();
                }
            }
        }

        /// <summary>
        /// Choosing "Is Null" rebinds the value control to the selected node with a fixed preset
        /// string; other operators leave the value as it is.
        /// </summary>
        private void cmbOperators_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbOperators.SelectedItem != null)
            {
                if (cmbOperators.SelectedItem.ToString() == "Is Null")
                    filterNodeValueControl1.BindData(SelectedNode, "000 00:00:00 000");
            }
        }

        /// <summary>
        /// Builds the drag picture. Its width is the node's bounds plus the tree indent, capped at
        /// 256 for the image list; text longer than 30 characters is cut to 30 plus "...". For
        /// example, width 300 with indent 19 gives 319, capped to 256. The icon is drawn at 0,0 and
        /// the text at x = Indent.
        /// </summary>
        private void TreeItemDrag()
        {
            m_dragNode = SelectedNode;
            int nodeWidth = m_dragNode.Bounds.Size.Width + tvFilterTree.Indent ;
            string text = m_dragNode.Text;
            if (nodeWidth > 256) nodeWidth = 256;
            if (text.Length > 30) text = text.Substring(0, 30) + "...";
            imageListDrag.Images.Clear();
            imageListDrag.ImageSize = new System.Drawing.Size(nodeWidth, m_dragNode.Bounds.Height);
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(m_dragNode.Bounds.Width + tvFilterTree.Indent, m_dragNode.Bounds.Height);
            System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap);
            graphics.DrawImage(imageListTreeView.Images[m_dragNode.ImageIndex], 0, 0);
            graphics.DrawString(text, tvFilterTree.Font, new System.Drawing.SolidBrush(tvFilterTree.ForeColor), tvFilterTree.Indent, 1);
            imageListDrag.Images.Add(bitmap);
            pbDragNode.Height = bitmap.Height;
            pbDragNode.Visible = true;
            tvFilterTree.DoDragDrop(m_dragNode, DragDropEffects.Move);
        }
        /// <summary>
        /// Highlights the node under the pointer in the tree only and expands it when it has
        /// children. The tree scrolls one line when the pointer is within 10 px of the bottom or
        /// above y = 10. For example, with a client height of 200, Y = 195 gives 205 &gt; 200 and
        /// scrolls down.
        /// </summary>
        private void TreeDragOver(System.Drawing.Point targetPoint)
        {
            tvFilterTree.SelectedNode = tvFilterTree.GetNodeAt(targetPoint);
            if (tvFilterTree.SelectedNode != null && tvFilterTree.SelectedNode.Nodes.Count > 0) tvFilterTree.SelectedNode.Expand();
            if (targetPoint.Y + 10 > tvFilterTree.ClientSize.Height)
                SendMessage(tvFilterTree.Handle, WM_VSCROLL, (IntPtr)SB_LINEDOWN, 0);
            else if (targetPoint.Y < 10)
                SendMessage(tvFilterTree.Handle, WM_VSCROLL, (IntPtr)SB_LINEUP, 0);
        }
        /// <summary>
        /// Refuses a drop onto the dragged node itself or onto one of its descendants. Drag mode is
        /// cleared only when the drop is accepted, so after a refused drop the node stays in drag
        /// mode for another target.
        /// </summary>
        private void TreeDragDrop(System.Drawing.Point targetPoint, DragDropEffects effect)
        {
            DragHelper.ImageList_DragLeave(tvFilterTree.Handle);
            FilterNode targetNode = (FilterNode)tvFilterTree.GetNodeAt(targetPoint);
            FilterNode draggedNode = m_dragNode;
            if (!draggedNode.Equals(targetNode) && !draggedNode.ContainsNode(targetNode))
            {
                FilterNode droppedNode;
                if (effect == DragDropEffects.Move)
                {
                    droppedNode = draggedNode.MoveTo(targetNode);
                    BindFilterTree();
                    SetTreeFocus(draggedNode, droppedNode);

                }
                else if (effect == DragDropEffects.Copy)
                {
                    droppedNode = targetNode.AddMergeChild((FilterNode)draggedNode.Clone());
                    SetTreeFocus(draggedNode, droppedNode);
                }
                m_dragNode = null;
                m_timer.Enabled = false;
                pbDragNode.Visible = false;
            }
        }
        /// <summary>
        /// Positions the drag image relative to the tree's location on the form and starts the
        /// timer that moves the picture box.
        /// </summary>
        private void TreeDragEnter(System.Drawing.Point pos)
        {
            DragHelper.ImageList_DragEnter(tvFilterTree.Handle, pos.X - tvFilterTree.Left, pos.Y - tvFilterTree.Top);
            m_timer.Enabled = true;
        }
        /// <summary>
        /// Ends drag mode. Calling it when no drag is active just assigns the same values again,
        /// which is why every click handler can call it.
        /// </summary>
        private void TreeDragLeave()
        {
            m_dragNode = null;
            m_timer.Enabled = false;
            pbDragNode.Visible = false;
        }
        /// <summary>
        /// For moves the system drag cursors are turned off and the tree keeps the default cursor,
        /// since the picture box shows the dragged node.
        /// </summary>
        private void TreeGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (e.Effect == DragDropEffects.Move)
            {
                e.UseDefaultCursors = false;
                tvFilterTree.Cursor = Cursors.Default;
            }
            else
                e.UseDefaultCursors = true;
        }

        /// <summary>
        /// While a node is in drag mode, the picture box follows the mouse 5 px below and to the
        /// right. When the pointer is over a node that has a previous visible node, that node is
        /// scrolled into view with the drag image hidden during the redraw, so hovering near the
        /// top reveals the rows above.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            System.Drawing.Point targetPoint = tvFilterTree.PointToClient(Control.MousePosition);
            if (m_dragNode != null)
            {
                System.Drawing.Point mousepos = this.PointToClient(Control.MousePosition);
                mousepos.X += 5;
                mousepos.Y += 5;
                pbDragNode.Location = mousepos;
                pbDragNode.Image = imageListDrag.Images[0];
            }
            TreeNode topNode = tvFilterTree.GetNodeAt(targetPoint);
            if (topNode == null) return;
            if (topNode.PrevVisibleNode != null)
            {
                topNode = topNode.PrevVisibleNode;
                DragHelper.ImageList_DragShowNolock(false);
                topNode.EnsureVisible();
                tvFilterTree.Refresh();
                DragHelper.ImageList_DragShowNolock(true);
            }
        }

        #endregion

        #region Event Handlers
        #region Button
        #endregion

        #region TreeView
        private void tvFilterTree_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
                TreeGiveFeedback(sender, e);
        }

        #endregion

        #region Event for Form
        #endregion


        #endregion

        /// <summary>
        /// In drag mode a left click drops onto the clicked node; e.X and e.Y are already tree
        /// coordinates. Any other button cancels the drag.
        /// </summary>
        private void tvFilterTree_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (m_dragNode != null)
            {
                if (e.Button == System.Windows.Forms.MouseButtons.Left) TreeDragDrop(new System.Drawing.Point(e.X, e.Y), DragDropEffects.Move);
                else TreeDragLeave();
            }
        }

        private void tvFilterTree_MouseMove(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// A click on the form's own surface leaves drag mode.
        /// </summary>
        private void EditFilterForm_MouseClick(object sender, MouseEventArgs e)
        {
            TreeDragLeave();
        }

        /// <summary>
        /// A click in the tree also clears drag mode once the click has been handled.
        /// </summary>
        private void tvFilterTree_MouseClick(object sender, MouseEventArgs e)
        {
            TreeDragLeave();
        }

        /// <summary>
        /// A mouse press on the form's surface also leaves drag mode.
        /// </summary>
        private void EditFilterForm_MouseDown(object sender, MouseEventArgs e)
        {
            TreeDragLeave();
        }

        /// <summary>
        /// The Delete key removes the tree's selected node after the same confirmation as the
        /// Remove button.
        /// </summary>
        private void tvFilterTree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                this.DeleteNode((FilterNode)this.tvFilterTree.SelectedNode);
            }
        }

        /// <summary>
        /// The timer's handler is unhooked and the timer disposed and set to null, so a second
        /// Dispose call skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (m_timer != null)
                {
                    m_timer.Tick -= new EventHandler(timer_Tick);
                    m_timer.Dispose();
                    m_timer = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
