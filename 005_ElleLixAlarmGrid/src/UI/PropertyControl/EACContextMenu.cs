/*
 * Builds and drives the right-click menu of an alarm grid. SetItem decides which items are visible
 * from the grid's ContextMenu flags and from whether alarms are distributed. The Opening handler
 * re-runs SetItem, cancels the menu when there is no grid, no menu configuration or
 * ShowContextMenu is off, and otherwise recomputes which items are enabled. It bases that on row
 * counts, the selection, ClientMode, a pending query, the frozen state and hidden alarms. Clicks
 * on the leaf items go to MenuItem_Click, which maps the clicked item to one RuntimeAction call
 * bound to the grid. Dispose detaches and disposes the items one by one.
 */
using System;
using System.Windows.Forms;

using ElleLix.AlarmGrid.UI.Action;
using System.ComponentModel;

using ElleLix.AlarmGrid.UI.Grid;

using Infragistics.Win.UltraWinGrid;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    /// <summary>
    /// A ContextMenuStrip whose items are all created in InitializeComponent: eleven top-level leaf
    /// items plus four parent items (AckOthers, ShelveOthers, UnshelveOthers, HideOthers) that only
    /// hold submenus of the all, visible and selected-groups, tags, priorities or severities
    /// variants.
    /// </summary>
    internal class EACContextMenu: ContextMenuStrip
    {
        #region UI MEMEBERS
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Every item field below is hooked to MenuItem_Click in InitializeComponent, except the
        /// four parents AckOthers, HideOthers, ShelveOthers and UnshelveOthers, which carry no
        /// Click handler and act only as submenu holders.
        /// </summary>
        private ToolStripMenuItem HideSelected;
        private ToolStripMenuItem AckOthers;
        private ToolStripMenuItem HideOthers;
        private ToolStripMenuItem AckSelected;
        private ToolStripMenuItem AckAll;
        private ToolStripMenuItem AckVisible;
        private ToolStripMenuItem AckSelectedGroups;
        private ToolStripMenuItem AckSelectedTags;
        private ToolStripMenuItem AckSelectedPriorities;
        private ToolStripMenuItem HideAll;
        private ToolStripMenuItem HideVisible;
        private ToolStripMenuItem ShowHidden;
        private ToolStripMenuItem HideSelectedGroups;
        private ToolStripMenuItem HideSelectedTags;
        private ToolStripMenuItem HideSelectedPriorities;
        private ToolStripMenuItem UnhideAll;
        private ToolStripMenuItem Sort;
        private ToolStripMenuItem QueryFilters;
        private ToolStripMenuItem Freeze;
        private ToolStripMenuItem Statistics;
        private ToolStripMenuItem Refresh;
        private ToolStripMenuItem ResetWidths;
        private ToolStripMenuItem ShelveSelected;
        private ToolStripMenuItem ShelveOthers;
        private ToolStripMenuItem ShelveAll;
        private ToolStripMenuItem ShelveVisible;
        private ToolStripMenuItem ShelveSelectedGroups;
        private ToolStripMenuItem ShelveSelectedTags;
        private ToolStripMenuItem ShelveSelectedPriorities;
        private ToolStripMenuItem ShelveSelectedSeverities;
        private ToolStripMenuItem UnshelveSelected;
        private ToolStripMenuItem UnshelveOthers;
        private ToolStripMenuItem UnshelveAll;
        private ToolStripMenuItem UnshelveVisible;
        private ToolStripMenuItem UnshelveSelectedGroups;
        private ToolStripMenuItem UnshelveSelectedTags;
        private ToolStripMenuItem UnshelveSelectedPriorities;
        private ToolStripMenuItem UnshelveSelectedSeverities;
        #endregion UI MEMEBERS

        #region Properties
        /// <summary>
        /// The grid whose ContextMenu flags, counts, providers and status manager drive both
        /// visibility and enabled states. While it is null, SetItem hides the strip and Opening
        /// cancels. Assigning it does not refresh the items; the next Opening does, or call
        /// ResetItems.
        /// </summary>
        public AlarmClient ControlGrid
        {
            get { return m_ControlGrid; }
            set { m_ControlGrid = value; }
        }
        #endregion Properties

        #region Members

        /// <summary>
        /// Backing field for ControlGrid. MenuItem_Click and the shelve checks read it directly, so
        /// they see the same instance as the property.
        /// </summary>
        private AlarmClient m_ControlGrid = null;
        /// <summary>
        /// Handle of the query most recently passed to SetAsyncResult. While it is non-null and not
        /// completed, Opening disables Refresh, ResetWidths and QueryFilters. A completed handle
        /// has the same effect as null.
        /// </summary>
        private IAsyncResult QueryExecutingNow = null;

        #endregion

        #region Constructors and new methods
        /// <summary>
        /// Creates the items only. With no grid attached, SetItem and Opening hide or cancel the
        /// menu until ControlGrid is set.
        /// </summary>
        public EACContextMenu()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to this() first because SetItem writes to the item fields, which exist only after
        /// InitializeComponent has run.
        /// </summary>
        public EACContextMenu(AlarmClient grid)
            : this()
        {
            // The grid must be stored before SetItem runs, since the guard in SetItem returns
            // early while ControlGrid is null.
            m_ControlGrid = grid;
            this.SetItem();    // Implementation for setting appropriate items disabled or enabled
        }

        public void ResetItems()
        {
            // Public entry for re-applying visibility after the grid's menu configuration changes,
            // without waiting for the next opening.
            this.SetItem();    // Set the context menu items according to the appearance 
        }

        /// <summary>
        /// Set query in executing now.
        /// </summary>
        /// <param name="ar">A <see cref="IAsyncResult"/> that Represents the asynchronous query operation.</param>
        public void  SetAsyncResult(IAsyncResult ar)
        {
            // Overwrites any earlier handle. Nothing here clears it, so a finished query stays
            // stored and simply reports IsCompleted as true.
            QueryExecutingNow = ar;
        }

        /// <summary>
        /// Show the context menu according to the appearance.
        /// </summary>
        public void SetItem()
        {
            // Hides the whole strip when there is no grid, no menu configuration or
            // ShowContextMenu is false. This method only ever sets Visible to false, never back to
            // true. Opening repeats the same three checks and cancels the opening.
            if (this.ControlGrid == null || this.ControlGrid.ContextMenu == null || !this.ControlGrid.ShowContextMenu)
            {
                Visible = false;
                return;
            }

            // In non-distributed mode, the selection, others, hidden, freeze and statistics items
            // are hidden whatever their flags say. The children of AckOthers and the other parents
            // are left untouched, but they can't be reached because their parents are hidden.
            if (!m_ControlGrid.IsDistributeAlarm())
            {
                AckSelected.Visible = false;
                AckOthers.Visible = false;
                HideSelected.Visible = false;
                HideOthers.Visible = false;
                ShowHidden.Visible = false;
                Freeze.Visible = false;
                Statistics.Visible = false;

                ShelveSelected.Visible = false;
                ShelveOthers.Visible = false;
                UnshelveSelected.Visible = false;
                UnshelveOthers.Visible = false;
            }
            else
            {
                // From here on, each item's visibility copies the matching flag of the grid's
                // ContextMenu configuration.
                AckSelected.Visible = ControlGrid.ContextMenu.AckSelected;
                // A parent is shown only when its own flag is set and at least one child flag is
                // set. For example, with AckOthers true but all five child flags false, the parent
                // stays hidden, so it never opens an empty submenu.
                if (ControlGrid.ContextMenu.AckOthers)
                {
                    AckOthers.Visible = ControlGrid.ContextMenu.AckAll || 
                                     ControlGrid.ContextMenu.AckVisible ||
                                     ControlGrid.ContextMenu.AckSelectedGroups ||
                                     ControlGrid.ContextMenu.AckSelectedTags ||
                                     ControlGrid.ContextMenu.AckSelectedPriorities;
                    AckAll.Visible = ControlGrid.ContextMenu.AckAll;
                    AckVisible.Visible = ControlGrid.ContextMenu.AckVisible;
                    AckSelectedGroups.Visible = ControlGrid.ContextMenu.AckSelectedGroups;
                    AckSelectedTags.Visible = ControlGrid.ContextMenu.AckSelectedTags;
                    AckSelectedPriorities.Visible = ControlGrid.ContextMenu.AckSelectedPriorities;
                }
                else
                {
                    // When the parent flag is off, the child items keep their earlier visibility,
                    // which has no effect because the parent hides them.
                    AckOthers.Visible = false;
                }

                // Shelve and unshelve visibility is applied only in distributed mode; the branch
                // above hides those parents instead.
                SetShelveUnShelveItmes();

                HideSelected.Visible = ControlGrid.ContextMenu.HideSelected;
                if (ControlGrid.ContextMenu.HideOthers)
                {
                    // UnhideAll is one of the HideOthers children, so its flag alone is enough to
                    // show the HideOthers submenu. For example, HideOthers and UnhideAll both true
                    // with the rest false still shows the submenu with one entry.
                    HideOthers.Visible = ControlGrid.ContextMenu.HideAll || 
                        ControlGrid.ContextMenu.HideVisible ||
                        ControlGrid.ContextMenu.HideSelectedGroups ||
                        ControlGrid.ContextMenu.HideSelectedTags ||
                        ControlGrid.ContextMenu.HideSelectedPriorities ||
                        ControlGrid.ContextMenu.UnhideAll;
                    HideAll.Visible = ControlGrid.ContextMenu.HideAll;
                    HideVisible.Visible = ControlGrid.ContextMenu.HideVisible;
                    HideSelectedGroups.Visible = ControlGrid.ContextMenu.HideSelectedGroups;
                    HideSelectedTags.Visible = ControlGrid.ContextMenu.HideSelectedTags;
                    HideSelectedPriorities.Visible = ControlGrid.ContextMenu.HideSelectedPriorities;
                    UnhideAll.Visible = ControlGrid.ContextMenu.UnhideAll;
                }
                else
                {
                    HideOthers.Visible = false;
                }
                // ShowHidden follows the configuration's Hidden flag.
                ShowHidden.Visible = ControlGrid.ContextMenu.Hidden;
                Freeze.Visible = ControlGrid.ContextMenu.Freeze;
                Statistics.Visible = ControlGrid.ContextMenu.Statistics;
            }
            // These four items follow their flags in both modes, so they are set after the
            // if/else. QueryFilters follows Favorites, Refresh follows Requery and ResetWidths
            // follows Reset.
            Sort.Visible = ControlGrid.ContextMenu.Sort;
            QueryFilters.Visible = ControlGrid.ContextMenu.Favorites;
            Refresh.Visible = ControlGrid.ContextMenu.Requery;
            ResetWidths.Visible = ControlGrid.ContextMenu.Reset;
        }

        /// <summary>
        /// Applies the same parent and children rule as the ack and hide groups to the two shelve
        /// groups, each with six children including severities. It dereferences
        /// ControlGrid.ContextMenu without a null check and relies on SetItem's guard having passed
        /// first.
        /// </summary>
        private void SetShelveUnShelveItmes()
        {
            ShelveSelected.Visible = ControlGrid.ContextMenu.ShelveSelected;
            if (ControlGrid.ContextMenu.ShelveOthers)
            {
                // Shown only if at least one of the six shelve children is enabled by its flag, so
                // the submenu never opens empty.
                ShelveOthers.Visible = ControlGrid.ContextMenu.ShelveAll ||
                    ControlGrid.ContextMenu.ShelveVisible ||
                    ControlGrid.ContextMenu.ShelveSelectedGroups ||
                    ControlGrid.ContextMenu.ShelveSelectedTags ||
                    ControlGrid.ContextMenu.ShelveSelectedPriorities ||
                    ControlGrid.ContextMenu.ShelveSelectedSeverities;
                ShelveAll.Visible = ControlGrid.ContextMenu.ShelveAll;
                ShelveVisible.Visible = ControlGrid.ContextMenu.ShelveVisible;
                ShelveSelectedGroups.Visible = ControlGrid.ContextMenu.ShelveSelectedGroups;
                ShelveSelectedTags.Visible = ControlGrid.ContextMenu.ShelveSelectedTags;
                ShelveSelectedPriorities.Visible = ControlGrid.ContextMenu.ShelveSelectedPriorities;
                ShelveSelectedSeverities.Visible = ControlGrid.ContextMenu.ShelveSelectedSeverities;
            }
            else
            {
                ShelveOthers.Visible = false;
            }

            UnshelveSelected.Visible = ControlGrid.ContextMenu.UnshelveSelected;
            if (ControlGrid.ContextMenu.UnshelveOthers)
            {
                // Same rule for the unshelve submenu: the parent needs its own flag and at least
                // one of the six child flags.
                UnshelveOthers.Visible = ControlGrid.ContextMenu.UnshelveAll ||
                    ControlGrid.ContextMenu.UnshelveVisible ||
                    ControlGrid.ContextMenu.UnshelveSelectedGroups ||
                    ControlGrid.ContextMenu.UnshelveSelectedTags ||
                    ControlGrid.ContextMenu.UnshelveSelectedPriorities ||
                    ControlGrid.ContextMenu.UnshelveSelectedSeverities;
                UnshelveAll.Visible = ControlGrid.ContextMenu.UnshelveAll;
                UnshelveVisible.Visible = ControlGrid.ContextMenu.UnshelveVisible;
                UnshelveSelectedGroups.Visible = ControlGrid.ContextMenu.UnshelveSelectedGroups;
                UnshelveSelectedTags.Visible = ControlGrid.ContextMenu.UnshelveSelectedTags;
                UnshelveSelectedPriorities.Visible = ControlGrid.ContextMenu.UnshelveSelectedPriorities;
                UnshelveSelectedSeverities.Visible = ControlGrid.ContextMenu.UnshelveSelectedSeverities;
            }
            else
            {
                UnshelveOthers.Visible = false;
            }
        }
        #endregion Constructors and new methods

        #region Event handlers

        /// <summary>
        /// The event handler when the context menu item is clicked.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">An <see cref="EventArgs"/> object that contains the event data.</param>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            // A new RuntimeAction bound to the current grid is created for each click. The handler
            // matches the sender by reference against the item fields, and it calls exactly one
            // action for the first match. The ack calls all pass false; the hide, shelve and
            // unshelve calls take no arguments.
            RuntimeAction eAction = new RuntimeAction(m_ControlGrid);
            // The cast yields null for a sender that is not a ToolStripMenuItem. Each comparison
            // below is by reference against the stored item instances.
            ToolStripMenuItem pItem = sender as ToolStripMenuItem;

            if (pItem == AckAll)
            {
                eAction.AckAll(false);
            }
            else if (pItem == AckSelected)
            {
                eAction.AckSelected(false);
            }
            else if (pItem == AckSelectedGroups)
            {
                eAction.AckSelectedGroups(false);
            }
            else if (pItem == AckSelectedPriorities)
            {
                eAction.AckSelectedPriorities(false);
            }
            else if (pItem == AckSelectedTags)
            {
                eAction.AckSelectedTags(false);
            }
            else if (pItem == AckVisible)
            {
                eAction.AckVisible(false);
            }
            else if (pItem == Freeze)
            {
                // The check mark is flipped locally before the action runs. The next Opening
                // overwrites Checked from AlarmStatusManager.IsFrozen, so the mark follows the
                // grid's actual frozen state.
                Freeze.Checked = !Freeze.Checked;
                eAction.Freeze();
            }
            else if (pItem == HideAll)
            {
                eAction.HideAll();
            }
            else if (pItem == HideSelected)
            {
                eAction.HideSelected();
            }
            else if (pItem == HideSelectedGroups)
            {
                eAction.HideSelectedGroups();
            }
            else if (pItem == HideSelectedPriorities)
            {
                eAction.HideSelectedPriorities();
            }
            else if (pItem == HideSelectedTags)
            {
                eAction.HideSelectedTags();
            }
            else if (pItem == HideVisible)
            {
                eAction.HideVisible();
            }
            else if (pItem == QueryFilters)
            {
                eAction.QueryFilters();
            }
            else if (pItem == Refresh)
            {
                // The Refresh item maps to Requery on the action.
                eAction.Requery();
            }
            else if (pItem == ResetWidths)
            {
                eAction.ResetWidths();
            }
            else if (pItem == ShowHidden)
            {
                eAction.ShowHidden();
            }
            else if (pItem == Sort)
            {
                eAction.Sort();
            }
            else if (pItem == Statistics)
            {
                eAction.Statistics();
            }
            else if (pItem == UnhideAll)
            {
                eAction.UnhideAll();
            }
            else if (pItem == ShelveAll)
            {
                eAction.ShelveAll();
            }
            else if (pItem == ShelveSelected)
            {
                eAction.ShelveSelected();
            }
            else if (pItem == ShelveSelectedGroups)
            {
                eAction.ShelveSelectedGroups();
            }
            else if (pItem == ShelveSelectedPriorities)
            {
                eAction.ShelveSelectedPriorities();
            }
            else if (pItem == ShelveSelectedTags)
            {
                eAction.ShelveSelectedTags();
            }
            else if (pItem == ShelveVisible)
            {
                eAction.ShelveVisible();
            }
            else if (pItem == ShelveSelectedSeverities)
            {
                eAction.ShelveSelectedSeverities();
            }
            else if (pItem == UnshelveAll)
            {
                eAction.UnshelveAll();
            }
            else if (pItem == UnshelveSelected)
            {
                eAction.UnshelveSelected();
            }
            else if (pItem == UnshelveSelectedGroups)
            {
                eAction.UnshelveSelectedGroups();
            }
            else if (pItem == UnshelveSelectedPriorities)
            {
                eAction.UnshelveSelectedPriorities();
            }
            else if (pItem == UnshelveSelectedTags)
            {
                eAction.UnshelveSelectedTags();
            }
            else if (pItem == UnshelveVisible)
            {
                eAction.UnshelveVisible();
            }
            else if (pItem == UnshelveSelectedSeverities)
            {
                eAction.UnshelveSelectedSeverities();
            }
        }

        /// <summary>
        /// The event handler when the context menu is open.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">A <see cref="CancelEventArgs"/> object that contains the event data.</param>
        private void EACContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // Visibility is recomputed first, so each opening reflects the current configuration.
            // When the guard fails, setting e.Cancel keeps the strip from showing and skips all
            // the enabled-state rules below.
            SetItem();
            if (this.ControlGrid == null || this.ControlGrid.ContextMenu == null || !this.ControlGrid.ShowContextMenu)
            {
                e.Cancel = true;
                return;
            }
            // alarms becomes true when the grid has any rows at all. selection becomes true when
            // the count held in hiddenRows is positive. Both start out false.
            bool alarms = false;
            bool selection = false;

            // For example, TotalRowCount 0 leaves alarms false, and the block further down then
            // disables the all-wide and visible-wide actions, Sort, Freeze and the ack, shelve and
            // unshelve parents.
            int rows = ControlGrid.TotalRowCount;

            if (rows > 0)
            {
                alarms = true;
            }

            // The count starts as the grid's SelectedCount. It is replaced by the provider's
            // SelectAlarmCount result when a provider exists and both provider calls succeed.
            int hiddenRows = ControlGrid.SelectedCount;

            if (ControlGrid.AlarmProvider != null)
            {
                AlarmMgrDataProviderCOM.AlarmMgrDataProvider AlarmProvider;
                AlarmProvider = ControlGrid.AlarmProvider;

                try
                {
                    int Acked, Umc, Umo, Shelved, Unshelved, UmcAndUnshelved, UmoAndUnshelved;

                    // GetStatistics fills seven counters. Only Umc is used below, as the second
                    // argument to SelectAlarmCount.
                    AlarmProvider.GetStatistics(out Acked, out Umc, out Umo,
                            out Shelved, out Unshelved,
                            out UmcAndUnshelved, out UmoAndUnshelved);

                    // Any exception from either provider call is swallowed, and hiddenRows then
                    // keeps the SelectedCount value read above.
                    hiddenRows = AlarmProvider.SelectAlarmCount(0, Umc);

                }
                catch { }
            }

            if (hiddenRows > 0)
            {
                selection = true;
            }

            // Enable all items before making proper Items visible / invisible
            foreach (ToolStripMenuItem item in Items)
            {
                // The rules below only ever disable items. This reset covers the top-level items
                // and their direct drop-down items, and it must run first; without it, an item
                // disabled during one opening would stay disabled during later ones.
                item.Enabled = true;

                if (item.HasDropDownItems)
                {
                    foreach (ToolStripMenuItem dd in item.DropDownItems)
                    {
                        dd.Enabled = true;
                    }
                }
            }

            // While a stored query is still running, the three query-related items are disabled. A
            // null handle or a completed one leaves them enabled.
            if (QueryExecutingNow != null && QueryExecutingNow.IsCompleted == false)
            {
                Refresh.Enabled = false;
                ResetWidths.Enabled = false;
                QueryFilters.Enabled = false;
            }
            // Any ClientMode value other than 1 disables every ack, shelve and unshelve item,
            // parents included. Hide, sort and the other items are not affected here.
            if (ControlGrid.ClientMode != 1)
            {
                AckSelected.Enabled = false;
                AckOthers.Enabled = false;
                AckAll.Enabled = false;
                AckVisible.Enabled = false;
                AckSelectedGroups.Enabled = false;
                AckSelectedTags.Enabled = false;
                AckSelectedPriorities.Enabled = false;

                ShelveSelected.Enabled = false;
                ShelveOthers.Enabled = false;
                ShelveVisible.Enabled = false;
                ShelveAll.Enabled = false;
                ShelveSelectedGroups.Enabled = false;
                ShelveSelectedPriorities.Enabled = false;
                ShelveSelectedTags.Enabled = false;
                ShelveSelectedSeverities.Enabled = false;

                UnshelveSelected.Enabled = false;
                UnshelveOthers.Enabled = false;
                UnshelveVisible.Enabled = false;
                UnshelveAll.Enabled = false;
                UnshelveSelectedGroups.Enabled = false;
                UnshelveSelectedPriorities.Enabled = false;
                UnshelveSelectedTags.Enabled = false;
                UnshelveSelectedSeverities.Enabled = false;
            }

            // With no selection, every selection-based ack, shelve, unshelve and hide item is
            // disabled. The parents, HideAll and UnhideAll stay enabled.
            if (!selection)
            {
                HideSelected.Enabled = false;
                AckSelected.Enabled = false;
                AckSelectedGroups.Enabled = false;
                AckSelectedPriorities.Enabled = false;
                AckSelectedTags.Enabled = false;

                ShelveSelected.Enabled = false;
                ShelveSelectedGroups.Enabled = false;
                ShelveSelectedPriorities.Enabled = false;
                ShelveSelectedTags.Enabled = false;
                ShelveSelectedSeverities.Enabled = false;
                UnshelveSelected.Enabled = false;
                UnshelveSelectedGroups.Enabled = false;
                UnshelveSelectedPriorities.Enabled = false;
                UnshelveSelectedTags.Enabled = false;
                UnshelveSelectedSeverities.Enabled = false;

                HideSelectedGroups.Enabled = false;
                HideSelectedTags.Enabled = false;
                HideSelectedPriorities.Enabled = false;
            }

            // With no rows, the all and visible variants, Sort, Freeze and the ack, shelve and
            // unshelve parents are disabled. HideOthers, UnhideAll, ShowHidden, QueryFilters,
            // Refresh and ResetWidths are left as they are.
            if (!alarms)
            {
                AckAll.Enabled = false;
                HideAll.Enabled = false;
                HideVisible.Enabled = false;
                AckVisible.Enabled = false;

                ShelveAll.Enabled = false;
                ShelveOthers.Enabled = false;
                ShelveVisible.Enabled = false;
                UnshelveAll.Enabled = false;
                UnshelveOthers.Enabled = false;
                UnshelveVisible.Enabled = false;

                Sort.Enabled = false;
                Freeze.Enabled = false;
                AckOthers.Enabled = false;
            }

            // Every earlier rule disables ShelveSelected and UnshelveSelected together, so they
            // are either both enabled or both disabled here. When enabled, each one is then set
            // from its own RuntimeAction check, and no later rule re-enables them.
            if (ShelveSelected.Enabled || UnshelveSelected.Enabled)
            {
                RuntimeAction eAction = new RuntimeAction(m_ControlGrid);
                ShelveSelected.Enabled = eAction.CanShelveAlarm();
                UnshelveSelected.Enabled = eAction.CanUnshelveAlarm();
            }

            // The check mark is resynced from the status manager on every opening. While the grid
            // is frozen, ShowHidden is disabled as well.
            Freeze.Checked = ControlGrid.AlarmStatusManager.IsFrozen();
            if(ControlGrid.AlarmStatusManager.IsFrozen())
            {
                ShowHidden.Enabled = false;
            }

            // A zero or negative HiddenAlarms count disables ShowHidden, independently of the
            // frozen check above.
            if (ControlGrid.HiddenAlarms <= 0)
            {
                ShowHidden.Enabled = false;
            }

            
            // UnhideAll is disabled only in distributed mode and only when AnyHiddenAlarm reports
            // none. In non-distributed mode it keeps whatever state the earlier rules left.
            RuntimeAction action = new RuntimeAction(m_ControlGrid);
            if (ControlGrid.IsDistributeAlarm() && !action.AnyHiddenAlarm())
            {
                UnhideAll.Enabled = false;
            }

            // The hide actions are capped at 300 rows, and each cap is checked only while the item
            // is still enabled, so earlier rules take precedence. HideAll uses RowCount, not the
            // TotalRowCount behind alarms. For example, RowCount 301 disables HideAll, while 300
            // keeps it enabled.
            if (HideAll.Enabled)
            {
                if (ControlGrid.RowCount > 300)
                {
                    HideAll.Enabled = false;
                }
            }
            // The cap for HideSelected uses the grid's SelectedCount, not the provider-based count
            // behind selection, so the two can disagree. For example, a provider count of 5 and
            // 400 selected rows gives selection true, yet HideSelected ends up disabled.
            if (HideSelected.Enabled)
            {
                if (ControlGrid.SelectedCount > 300)
                {
                    HideSelected.Enabled = false;
                }
            }
            if (HideVisible.Enabled)
            {
                // Counts the rows currently shown in the active row scroll region of the
                // Infragistics grid returned by GetGridEAC.
                if (ControlGrid.GetGridEAC().ActiveRowScrollRegion.VisibleRows.Count > 300)
                {
                    HideVisible.Enabled = false;
                }
            }
            // The group, priority and tag variants below share the same SelectedCount cap of 300.
            if (HideSelectedGroups.Enabled)
            {
                if (ControlGrid.SelectedCount > 300)
                {
                    HideSelectedGroups.Enabled = false;
                }
            }
            if (HideSelectedPriorities.Enabled)
            {
                if (ControlGrid.SelectedCount > 300)
                {
                    HideSelectedPriorities.Enabled = false;
                }
            }
            if (HideSelectedTags.Enabled)
            {
                if (ControlGrid.SelectedCount > 300)
                {
                    HideSelectedTags.Enabled = false;
                }
            }
        }
        #endregion Event handlers

        #region Dispose methods

        /// <summary>
        /// The method calls to clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only when disposing is true. The per-item
            // teardown below runs for both values of disposing.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (HideSelected != null)
            {
                // Each leaf item follows the same sequence: detach MenuItem_Click, dispose the
                // item and null the field, so a repeated Dispose skips it through the null check.
                // The -= works with a new delegate because delegates compare equal by target and
                // method.
                HideSelected.Click -= new EventHandler(this.MenuItem_Click);
                HideSelected.Dispose();
                HideSelected = null;
            }

            if (AckSelected != null)
            {
                AckSelected.Click -= new EventHandler(this.MenuItem_Click);
                AckSelected.Dispose();
                AckSelected = null;
            }

            if (AckAll != null)
            {
                AckAll.Click -= new EventHandler(this.MenuItem_Click);
                AckAll.Dispose();
                AckAll = null;
            }

            if (AckVisible != null)
            {
                AckVisible.Click -= new EventHandler(this.MenuItem_Click);
                AckVisible.Dispose();
                AckVisible = null;
            }

            if (AckSelectedGroups != null)
            {
                AckSelectedGroups.Click -= new EventHandler(this.MenuItem_Click);
                AckSelectedGroups.Dispose();
                AckSelectedGroups = null;
            }

            if (AckSelectedTags != null)
            {
                AckSelectedTags.Click -= new EventHandler(this.MenuItem_Click);
                AckSelectedTags.Dispose();
                AckSelectedTags = null;
            }

            if (AckSelectedPriorities != null)
            {
                AckSelectedPriorities.Click -= new EventHandler(this.MenuItem_Click);
                AckSelectedPriorities.Dispose();
                AckSelectedPriorities = null;
            }

            if (AckOthers != null)
            {
                // For the ack parent, only the drop-down collection is cleared; the field is not
                // nulled. Its children were detached and disposed individually above.
                AckOthers.DropDownItems.Clear();
            }

            if (HideAll != null)
            {
                HideAll.Click -= new EventHandler(this.MenuItem_Click);
                HideAll.Dispose();
                HideAll = null;
            }

            if (HideVisible != null)
            {
                HideVisible.Click -= new EventHandler(this.MenuItem_Click);
                HideVisible.Dispose();
                HideVisible = null;
            }

            if (ShowHidden != null)
            {
                ShowHidden.Click -= new EventHandler(this.MenuItem_Click);
                ShowHidden.Dispose();
                ShowHidden = null;
            }

            if (HideSelectedGroups != null)
            {
                HideSelectedGroups.Click -= new EventHandler(this.MenuItem_Click);
                HideSelectedGroups.Dispose();
                HideSelectedGroups = null;
            }

            if (HideSelectedTags != null)
            {
                HideSelectedTags.Click -= new EventHandler(this.MenuItem_Click);
                HideSelectedTags.Dispose();
                HideSelectedTags = null;
            }

            if (HideSelectedPriorities != null)
            {
                HideSelectedPriorities.Click -= new EventHandler(this.MenuItem_Click);
                HideSelectedPriorities.Dispose();
                HideSelectedPriorities = null;
            }

            if (UnhideAll != null)
            {
                UnhideAll.Click -= new EventHandler(this.MenuItem_Click);
                UnhideAll.Dispose();
                UnhideAll = null;
            }

            if (HideOthers != null)
            {
                // For the hide parent, only the drop-down collection is cleared; the field is
                // kept. UnhideAll and the other hide children were handled just above.
                HideOthers.DropDownItems.Clear();
            }

            #region Dispose for: ToolStripMenuItem Sort
            // The remaining top-level items follow the same detach, dispose and null sequence.
            if (Sort != null)
            {
                Sort.Click -= new EventHandler(this.MenuItem_Click);
                Sort.Dispose();
                Sort = null;
            }
            #endregion Dispose for: ToolStripMenuItem Sort

            #region Dispose for: ToolStripMenuItem QueryFilters
            if (QueryFilters != null)
            {
                QueryFilters.Click -= new EventHandler(this.MenuItem_Click);
                QueryFilters.Dispose();
                QueryFilters = null;
            }
            #endregion Dispose for: ToolStripMenuItem QueryFilters

            #region Dispose for: ToolStripMenuItem Freeze
            if (Freeze != null)
            {
                Freeze.Click -= new EventHandler(this.MenuItem_Click);
                Freeze.Dispose();
                Freeze = null;
            }
            #endregion Dispose for: ToolStripMenuItem Freeze

            #region Dispose for: ToolStripMenuItem Statistics
            if (Statistics != null)
            {
                Statistics.Click -= new EventHandler(this.MenuItem_Click);
                Statistics.Dispose();
                Statistics = null;
            }
            #endregion Dispose for: ToolStripMenuItem Statistics

            #region Dispose for: ToolStripMenuItem Refresh
            if (Refresh != null)
            {
                Refresh.Click -= new EventHandler(this.MenuItem_Click);
                Refresh.Dispose();
                Refresh = null;
            }
            #endregion Dispose for: ToolStripMenuItem Refresh

            #region Dispose for: ToolStripMenuItem ResetWidths
            if (ResetWidths != null)
            {
                ResetWidths.Click -= new EventHandler(this.MenuItem_Click);
                ResetWidths.Dispose();
                ResetWidths = null;
            }
            #endregion Dispose for: ToolStripMenuItem ResetWidths

            #region Dispose for: ToolStripMenuItem
            if (ShelveSelected != null)
            {
                ShelveSelected.Click -= new EventHandler(this.MenuItem_Click);
                ShelveSelected.Dispose();
                ShelveSelected = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (ShelveOthers != null)
            {
                // Unlike the ack and hide parents, the shelve parent is treated like a leaf here.
                // Removing a handler that was never attached leaves the event unchanged.
                ShelveOthers.Click -= new EventHandler(this.MenuItem_Click);
                ShelveOthers.Dispose();
                ShelveOthers = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            // The shelve children are disposed after their parent; each has its own field and null
            // check, so the order between them does not matter for these calls.
            if (ShelveAll != null)
            {
                ShelveAll.Click -= new EventHandler(this.MenuItem_Click);
                ShelveAll.Dispose();
                ShelveAll = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (ShelveVisible != null)
            {
                ShelveVisible.Click -= new EventHandler(this.MenuItem_Click);
                ShelveVisible.Dispose();
                ShelveVisible = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (ShelveSelectedGroups != null)
            {
                ShelveSelectedGroups.Click -= new EventHandler(this.MenuItem_Click);
                ShelveSelectedGroups.Dispose();
                ShelveSelectedGroups = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (ShelveSelectedTags != null)
            {
                ShelveSelectedTags.Click -= new EventHandler(this.MenuItem_Click);
                ShelveSelectedTags.Dispose();
                ShelveSelectedTags = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (ShelveSelectedPriorities != null)
            {
                ShelveSelectedPriorities.Click -= new EventHandler(this.MenuItem_Click);
                ShelveSelectedPriorities.Dispose();
                ShelveSelectedPriorities = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (ShelveSelectedSeverities != null)
            {
                ShelveSelectedSeverities.Click -= new EventHandler(this.MenuItem_Click);
                ShelveSelectedSeverities.Dispose();
                ShelveSelectedSeverities = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (UnshelveSelected != null)
            {
                UnshelveSelected.Click -= new EventHandler(this.MenuItem_Click);
                UnshelveSelected.Dispose();
                UnshelveSelected = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (UnshelveOthers != null)
            {
                // The unshelve parent gets the same leaf-style treatment as the shelve parent,
                // followed by its six children.
                UnshelveOthers.Click -= new EventHandler(this.MenuItem_Click);
                UnshelveOthers.Dispose();
                UnshelveOthers = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (UnshelveAll != null)
            {
                UnshelveAll.Click -= new EventHandler(this.MenuItem_Click);
                UnshelveAll.Dispose();
                UnshelveAll = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (UnshelveVisible != null)
            {
                UnshelveVisible.Click -= new EventHandler(this.MenuItem_Click);
                UnshelveVisible.Dispose();
                UnshelveVisible = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (UnshelveSelectedGroups != null)
            {
                UnshelveSelectedGroups.Click -= new EventHandler(this.MenuItem_Click);
                UnshelveSelectedGroups.Dispose();
                UnshelveSelectedGroups = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (UnshelveSelectedTags != null)
            {
                UnshelveSelectedTags.Click -= new EventHandler(this.MenuItem_Click);
                UnshelveSelectedTags.Dispose();
                UnshelveSelectedTags = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (UnshelveSelectedPriorities != null)
            {
                UnshelveSelectedPriorities.Click -= new EventHandler(this.MenuItem_Click);
                UnshelveSelectedPriorities.Dispose();
                UnshelveSelectedPriorities = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            #region Dispose for: ToolStripMenuItem
            if (UnshelveSelectedSeverities != null)
            {
                UnshelveSelectedSeverities.Click -= new EventHandler(this.MenuItem_Click);
                UnshelveSelectedSeverities.Dispose();
                UnshelveSelectedSeverities = null;
            }
            #endregion Dispose for: ToolStripMenuItem

            // The base ContextMenuStrip teardown runs last, after every item field has been
            // processed.
            base.Dispose(disposing);
        }

        #endregion Dispose methods

        #region UI Designer
        /// <summary>
        /// The method that is called from the constructor to initialize the control.  
        /// The contents of this method may be modified in the Visual Studio Forms Designer.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EACContextMenu));
            this.HideSelected = new ToolStripMenuItem();
            this.AckOthers = new ToolStripMenuItem();
            this.AckAll = new ToolStripMenuItem();
            this.AckVisible = new ToolStripMenuItem();
            this.AckSelectedGroups = new ToolStripMenuItem();
            this.AckSelectedTags = new ToolStripMenuItem();
            this.AckSelectedPriorities = new ToolStripMenuItem();
            this.HideOthers = new ToolStripMenuItem();
            this.HideAll = new ToolStripMenuItem();
            this.HideVisible = new ToolStripMenuItem();
            this.HideSelectedGroups = new ToolStripMenuItem();
            this.HideSelectedTags = new ToolStripMenuItem();
            this.HideSelectedPriorities = new ToolStripMenuItem();
            this.UnhideAll = new ToolStripMenuItem();
            this.AckSelected = new ToolStripMenuItem();
            this.ShowHidden = new ToolStripMenuItem();
            this.Sort = new System.Windows.Forms.ToolStripMenuItem();
            this.QueryFilters = new System.Windows.Forms.ToolStripMenuItem();
            this.Freeze = new System.Windows.Forms.ToolStripMenuItem();
            this.Statistics = new System.Windows.Forms.ToolStripMenuItem();
            this.Refresh = new System.Windows.Forms.ToolStripMenuItem();
            this.ResetWidths = new System.Windows.Forms.ToolStripMenuItem();
            this.ShelveSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.ShelveOthers = new System.Windows.Forms.ToolStripMenuItem();
            this.ShelveAll = new System.Windows.Forms.ToolStripMenuItem();
            this.ShelveVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.ShelveSelectedGroups = new System.Windows.Forms.ToolStripMenuItem();
            this.ShelveSelectedTags = new System.Windows.Forms.ToolStripMenuItem();
            this.ShelveSelectedPriorities = new System.Windows.Forms.ToolStripMenuItem();
            this.ShelveSelectedSeverities = new System.Windows.Forms.ToolStripMenuItem();
            this.UnshelveSelected = new System.Windows.Forms.ToolStripMenuItem();
            this.UnshelveOthers = new System.Windows.Forms.ToolStripMenuItem();
            this.UnshelveAll = new System.Windows.Forms.ToolStripMenuItem();
            this.UnshelveVisible = new System.Windows.Forms.ToolStripMenuItem();
            this.UnshelveSelectedGroups = new System.Windows.Forms.ToolStripMenuItem();
            this.UnshelveSelectedTags = new System.Windows.Forms.ToolStripMenuItem();
            this.UnshelveSelectedPriorities = new System.Windows.Forms.ToolStripMenuItem();
            this.UnshelveSelectedSeverities = new System.Windows.Forms.ToolStripMenuItem();
            this.SuspendLayout();
            // 
            // HideSelected
            // 
            this.HideSelected.Name = "HideSelected";
            resources.ApplyResources(this.HideSelected, "HideSelected");
            this.HideSelected.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // AckOthers
            // 
            this.AckOthers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AckAll,
            this.AckVisible,
            this.AckSelectedGroups,
            this.AckSelectedTags,
            this.AckSelectedPriorities});
            this.AckOthers.Name = "AckOthers";
            resources.ApplyResources(this.AckOthers, "AckOthers");
            // 
            // AckAll
            // 
            this.AckAll.Name = "AckAll";
            resources.ApplyResources(this.AckAll, "AckAll");
            this.AckAll.Click += new System.EventHandler(this.MenuItem_Click);

            //
            // ShelveAll
            //
            this.ShelveAll.Name = "ShelveAll";
            resources.ApplyResources(this.ShelveAll, "ShelveAll");
            this.ShelveAll.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // AckVisible
            // 
            this.AckVisible.Name = "AckVisible";
            resources.ApplyResources(this.AckVisible, "AckVisible"); 
            this.AckVisible.Click += new System.EventHandler(this.MenuItem_Click);

            // 
            // ShelveVisible
            // 
            this.ShelveVisible.Name = "ShelveVisible";
            resources.ApplyResources(this.ShelveVisible, "ShelveVisible");
            this.ShelveVisible.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // AckSelectedGroups
            // 
            this.AckSelectedGroups.Name = "AckSelectedGroups";
            resources.ApplyResources(this.AckSelectedGroups, "AckSelectedGroups");
            this.AckSelectedGroups.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // ShelveSelectedGroups
            // 
            this.ShelveSelectedGroups.Name = "ShelveSelectedGroups";
            resources.ApplyResources(this.ShelveSelectedGroups, "ShelveSelectedGroups");
            this.ShelveSelectedGroups.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // AckSelectedTags
            // 
            this.AckSelectedTags.Name = "AckSelectedTags";
            resources.ApplyResources(this.AckSelectedTags, "AckSelectedTags");
            this.AckSelectedTags.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // ShelveSelectedTags
            // 
            this.ShelveSelectedTags.Name = "ShelveSelectedTags";
            resources.ApplyResources(this.ShelveSelectedTags, "ShelveSelectedTags");
            this.ShelveSelectedTags.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // AckSelectedPriorities
            // 
            this.AckSelectedPriorities.Name = "AckSelectedPriorities";
            resources.ApplyResources(this.AckSelectedPriorities, "AckSelectedPriorities");
            this.AckSelectedPriorities.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // ShelveSelectedPriorities
            // 
            this.ShelveSelectedPriorities.Name = "ShelveSelectedPriorities";
            resources.ApplyResources(this.ShelveSelectedPriorities, "ShelveSelectedPriorities");
            this.ShelveSelectedPriorities.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // ShelveSelectedSeverities
            // 
            this.ShelveSelectedSeverities.Name = "ShelveSelectedSeverities";
            resources.ApplyResources(this.ShelveSelectedSeverities, "ShelveSelectedSeverities");
            this.ShelveSelectedSeverities.Click += new System.EventHandler(this.MenuItem_Click);
            //
            // ShelveSelected
            //
            this.ShelveSelected.Name = "ShelveSelected";
            resources.ApplyResources(this.ShelveSelected, "ShelveSelected");
            this.ShelveSelected.Click += new System.EventHandler(this.MenuItem_Click);
            //
            // ShelveOthers
            //
            this.ShelveOthers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ShelveAll,
            this.ShelveVisible,
            this.ShelveSelectedGroups,
            this.ShelveSelectedTags,
            this.ShelveSelectedPriorities,
            this.ShelveSelectedSeverities});
            this.ShelveOthers.Name = "ShelveOthers";
            resources.ApplyResources(this.ShelveOthers, "ShelveOthers");
            //
            // UnshelveAll
            //  
            this.UnshelveAll.Name = "UnshelveAll";
            resources.ApplyResources(this.UnshelveAll, "UnshelveAll");
            this.UnshelveAll.Click += new System.EventHandler(this.MenuItem_Click);
            //
            // UnshelveVisible
            //
            this.UnshelveVisible.Name = "UnshelveVisible";
            resources.ApplyResources(this.UnshelveVisible, "UnshelveVisible");
            this.UnshelveVisible.Click += new System.EventHandler(this.MenuItem_Click);
            //
            // UnshelveSelectedGroups
            //
            this.UnshelveSelectedGroups.Name = "UnshelveSelectedGroups";
            resources.ApplyResources(this.UnshelveSelectedGroups, "UnshelveSelectedGroups");
            this.UnshelveSelectedGroups.Click += new System.EventHandler(this.MenuItem_Click);
            //
            // UnshelveSelectedTags
            //
            this.UnshelveSelectedTags.Name = "UnshelveSelectedTags";
            resources.ApplyResources(this.UnshelveSelectedTags, "UnshelveSelectedTags");
            this.UnshelveSelectedTags.Click += new System.EventHandler(this.MenuItem_Click);
            //
            // UnshelveSelectedPriorities
            //
            this.UnshelveSelectedPriorities.Name = "UnshelveSelectedPriorities";
            resources.ApplyResources(this.UnshelveSelectedPriorities, "UnshelveSelectedPriorities");
            this.UnshelveSelectedPriorities.Click += new System.EventHandler(this.MenuItem_Click);
            //
            // UnshelveSelectedSeverities
            //
            this.UnshelveSelectedSeverities.Name = "UnshelveSelectedSeverities";
            resources.ApplyResources(this.UnshelveSelectedSeverities, "UnshelveSelectedSeverities");
            this.UnshelveSelectedSeverities.Click += new System.EventHandler(this.MenuItem_Click);
            //
            // UnshelveSelected
            //
            this.UnshelveSelected.Name = "UnshelveSelected";
            resources.ApplyResources(this.UnshelveSelected, "UnshelveSelected");
            this.UnshelveSelected.Click += new System.EventHandler(this.MenuItem_Click);
            //
            // UnshelveOthers
            //
            this.UnshelveOthers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.UnshelveAll,
            this.UnshelveVisible,
            this.UnshelveSelectedGroups,
            this.UnshelveSelectedTags,
            this.UnshelveSelectedPriorities,
            this.UnshelveSelectedSeverities});
            this.UnshelveOthers.Name = "UnshelveOthers";
            resources.ApplyResources(this.UnshelveOthers, "UnshelveOthers");
            // 
            // HideOthers
            // 
            this.HideOthers.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.HideAll,
            this.HideVisible,
            this.HideSelectedGroups,
            this.HideSelectedTags,
            this.HideSelectedPriorities,
            this.UnhideAll});
            this.HideOthers.Name = "HideOthers";
            resources.ApplyResources(this.HideOthers, "HideOthers");
            // 
            // HideAll
            // 
            this.HideAll.Name = "HideAll";
            resources.ApplyResources(this.HideAll, "HideAll");
            this.HideAll.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // HideVisible
            // 
            this.HideVisible.Name = "HideVisible";
            resources.ApplyResources(this.HideVisible, "HideVisible");
            this.HideVisible.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // HideSelectedGroups
            // 
            this.HideSelectedGroups.Name = "HideSelectedGroups";
            resources.ApplyResources(this.HideSelectedGroups, "HideSelectedGroups");
            this.HideSelectedGroups.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // HideSelectedTags
            // 
            this.HideSelectedTags.Name = "HideSelectedTags";
            resources.ApplyResources(this.HideSelectedTags, "HideSelectedTags");
            this.HideSelectedTags.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // HideSelectedPriorities
            // 
            this.HideSelectedPriorities.Name = "HideSelectedPriorities";
            resources.ApplyResources(this.HideSelectedPriorities, "HideSelectedPriorities");
            this.HideSelectedPriorities.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // UnhideAll
            // 
            this.UnhideAll.Name = "UnhideAll";
            resources.ApplyResources(this.UnhideAll, "UnhideAll");
            this.UnhideAll.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // AckSelected
            // 
            this.AckSelected.Name = "AckSelected";
            resources.ApplyResources(this.AckSelected, "AckSelected");
            this.AckSelected.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // ShowHidden
            // 
            this.ShowHidden.Name = "ShowHidden";
            resources.ApplyResources(this.ShowHidden, "ShowHidden");
            this.ShowHidden.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // Sort
            // 
            this.Sort.Name = "Sort";
            resources.ApplyResources(this.Sort, "Sort");
            this.Sort.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // QueryFilters
            // 
            this.QueryFilters.Name = "QueryFilters";
            resources.ApplyResources(this.QueryFilters, "QueryFilters");
            this.QueryFilters.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // Freeze
            // 
            this.Freeze.Name = "Freeze";
            resources.ApplyResources(this.Freeze, "Freeze");
            this.Freeze.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // Statistics
            // 
            this.Statistics.Name = "Statistics";
            resources.ApplyResources(this.Statistics, "Statistics");
            this.Statistics.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // Refresh
            // 
            this.Refresh.Name = "Refresh";
            resources.ApplyResources(this.Refresh, "Refresh");
            this.Refresh.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // ResetWidths
            // 
            this.ResetWidths.Name = "ResetWidths";
            resources.ApplyResources(this.ResetWidths, "ResetWidths");
            this.ResetWidths.Click += new System.EventHandler(this.MenuItem_Click);
            // 
            // EAC_ContextMenu
            //  
            this.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AckSelected,
            this.AckOthers,
            this.ShelveSelected,
            this.ShelveOthers,
            this.UnshelveSelected,
            this.UnshelveOthers,
            this.HideSelected,
            this.HideOthers,
            this.ShowHidden,
            this.Sort,
            this.QueryFilters,
            this.Freeze,
            this.Statistics,
            this.Refresh,
            this.ResetWidths});
            resources.ApplyResources(this, "$this");
            this.Opening += new System.ComponentModel.CancelEventHandler(this.EACContextMenu_Opening); 
            this.ResumeLayout(false);
        }
        #endregion UI Designer
    }
}
