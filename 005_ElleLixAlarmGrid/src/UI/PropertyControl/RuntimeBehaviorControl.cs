/*
 * Edits the runtime behavior settings of an AlarmClient grid on a WinForms property page: display
 * switches, auto-resume seconds, row selection, acknowledgement and shelve signature options,
 * saving of user queries and filters, and which context-menu commands are offered. LoadData copies
 * values from the grid into the controls, reading each context-menu flag by reflection with the
 * control's Tag as the property name. SaveData reverses this into a new ContextMenu and a
 * RuntimeBehaviorProperty, which it assigns to the grid. The host drives the page through
 * ICustomConfigurationControl: Initialize or Clear reloads, Validate sets HasErrors and highlights
 * one bad field, Commit saves, and Cancel restores the file-browsing flag that its check box
 * writes to the grid during editing. Four command sub-lists are enabled only while both the
 * context menu and their paired "Others" check box are on, and ShowHeading and ShowGrid edits are
 * mirrored at once into a temporary entity in the grid's UIContext.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.CommonControl;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.Entity;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.Visualization.GraphicLibraryPublic;
using ContextMenu = ElleLix.AlarmGrid.UI.Grid.Properties.ContextMenu;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    /// <summary>
    /// Property page whose state lives in its designer controls plus a few flags. Context-menu
    /// check boxes and list items carry a ContextMenu property name in their Tag. Renaming a
    /// ContextMenu property therefore also requires changing the matching Tag string; otherwise
    /// loading and saving throw ContextMenuException.
    /// </summary>
    internal class RuntimeBehaviorControl : UserControl, IBaseControl, ICustomConfigurationControl
    {
        /// <summary>
        /// Returned by ValidationResult and not reassigned anywhere in this class; Validate reports
        /// its outcome through m_haserror and HasErrors instead.
        /// </summary>
        private bool m_validationResult = true;
        /// <summary>
        /// Becomes true at the end of the first LoadData and is never reset. Until then the
        /// lst*_ItemChecked handlers do not force an item back on, so during that first load a list
        /// can come up with every item unchecked if the grid's menu says so.
        /// </summary>
        private bool m_isLoadedData = false;
        /// <summary>
        /// The grid's DisableFileBrowsing value, captured in LoadCheckBoxItemsValue and again just
        /// before each change of the file-button check box; Cancel writes it back to the grid.
        /// </summary>
        private bool m_DisableFileBrowsing=true;
        /// <summary>
        /// Positions in cmbRowSelection, whose three items come from resources in the order these
        /// constants assume: 0 for "No", 1 for "Single", 2 for "Multiple".
        /// </summary>
        private const int ROW_SELECTION_NO = 0;
        private const int ROW_SELECTION_SINGLE = 1;
        private const int ROW_SELECTION_MULTIPLE = 2;
        /// <summary>
        /// Every SaveData call fills this same instance and assigns it to the grid; its ContextMenu
        /// is replaced with a newly built object on each save.
        /// </summary>
        private RuntimeBehaviorProperty m_RuntimeBehaviorProperty = new RuntimeBehaviorProperty();
        /// <summary>
        /// AlarmGridLib grid control
        /// </summary>
        private AlarmClient m_gridControl = null;
        /// <summary>
        /// Outcome of the last Validate call, exposed through HasErrors; false until Validate has
        /// run.
        /// </summary>
        private bool m_haserror = false;

        /// <summary>
        /// Builds the designer controls and then the context-menu items. InitListViewItems must
        /// follow InitializeComponent because it reads the lblResources strings and sets the
        /// designer's check boxes. No grid is attached here, so GridControl must be set (which
        /// loads data) before Initialize, Clear or Commit is called.
        /// </summary>
        public RuntimeBehaviorControl()
        {
            InitializeComponent();
            InitListViewItems();
        }

        /// <summary>
        /// Stores the grid directly in the field instead of going through the GridControl setter,
        /// so nothing is loaded here; the controls are filled only when Initialize, Clear or the
        /// setter calls LoadData.
        /// </summary>
        public RuntimeBehaviorControl(AlarmClient alarmControlGrid)
        {
            m_gridControl = alarmControlGrid;
            InitializeComponent();
            InitListViewItems();
        }

        /// <summary>
        /// Creates the forty list items and captions the context-menu check boxes from
        /// lblResources, whose strings are addressed purely by position. Positions 0-4 feed the Ack
        /// list, 16-21 the Hide list, 22-27 the Shelve list and 32-37 the Unshelve list, and 5-15,
        /// 28, 29, 38 and 39 also caption check boxes. Reordering the resource strings therefore
        /// shifts every label. Each item and box starts checked and gets a Tag naming a ContextMenu
        /// property, and LoadData later overwrites these defaults from the grid.
        /// </summary>
        private void InitListViewItems()
        {
            #region listViewItem
            // Each item has a single text column, no image index (-1), window colors and an 8.25
            // pt font. listViewItemN always shows lblResources item N-1; for example,
            // listViewItem17 shows item 16.
            this.listViewItem1 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[0].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem2 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[1].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem3 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[2].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem4 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[3].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem5 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[4].ToString() }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem6 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[5].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem7 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[6].ToString()}, -1, System.Drawing.Color.Black, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem8 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[7].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem9 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[8].ToString()}, -1, System.Drawing.Color.Black, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem10 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[9].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem11 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[10].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem12 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[11].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem13 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[12].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem14 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[13].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem15 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[14].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem16 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[15].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem17 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[16].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem18 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[17].ToString() }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem19 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[18].ToString() }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem20 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[19].ToString() }, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem21 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[20].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem22 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[21].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem23 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[22].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem24 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[23].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem25 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[24].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem26 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[25].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem27 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[26].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem28 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[27].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem29 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[28].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem30 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[29].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem31 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[30].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem32 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[31].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem33 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[32].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem34 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[33].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem35 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[34].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem36 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[35].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem37 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[36].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem38 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[37].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem39 = new System.Windows.Forms.ListViewItem(new string[] {this.lblResources.Items[38].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));
            this.listViewItem40 = new System.Windows.Forms.ListViewItem(new string[] { this.lblResources.Items[39].ToString()}, -1, System.Drawing.SystemColors.WindowText, System.Drawing.SystemColors.Window, new System.Drawing.Font("Microsoft Sans Serif", 8.25F));

            this.listViewItem1.Checked = true;
            this.checkBox1.Text = this.lblResources.Items[5].ToString();
            // The four "Others" check boxes (2, 4, 13 and 17) get three trailing spaces and an
            // arrow image aligned middle-right, which keeps the caption apart from the image. Each
            // of these boxes gates one of the four command sub-lists.
            this.checkBox2.Text = this.lblResources.Items[6].ToString()+"   ";
            this.checkBox2.Image = global::ElleLix.AlarmGrid.Properties.Resources.RightArrow;
            this.checkBox2.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBox3.Text = this.lblResources.Items[7].ToString();
            this.checkBox4.Text = this.lblResources.Items[8].ToString() + "   ";
            this.checkBox4.Image = global::ElleLix.AlarmGrid.Properties.Resources.RightArrow;
            this.checkBox4.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBox5.Text = this.lblResources.Items[9].ToString();
            this.checkBox6.Text = this.lblResources.Items[10].ToString();
            this.checkBox7.Text = this.lblResources.Items[11].ToString();
            this.checkBox8.Text = this.lblResources.Items[12].ToString();
            this.checkBox9.Text = this.lblResources.Items[13].ToString();
            this.checkBox10.Text = this.lblResources.Items[14].ToString();
            this.checkBox11.Text = this.lblResources.Items[15].ToString();
            this.checkBox12.Text = this.lblResources.Items[28].ToString();
            this.checkBox13.Text = this.lblResources.Items[29].ToString() + "   ";
            this.checkBox13.Image = global::ElleLix.AlarmGrid.Properties.Resources.RightArrow;
            this.checkBox13.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBox16.Text = this.lblResources.Items[38].ToString();
            this.checkBox17.Text = this.lblResources.Items[39].ToString() + "   ";
            this.checkBox17.Image = global::ElleLix.AlarmGrid.Properties.Resources.RightArrow;
            this.checkBox17.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;

            // InitializeComponent has already attached the CheckedChanged handlers of boxes 2, 4,
            // 13 and 17. Switching those boxes on here can therefore already set the Tag and
            // Enabled state of their lists.
            this.checkBox1.Checked = true;
            this.checkBox2.Checked = true;
            this.checkBox3.Checked = true;
            this.checkBox4.Checked = true;
            this.checkBox5.Checked = true;
            this.checkBox6.Checked = true;
            this.checkBox7.Checked = true;
            this.checkBox8.Checked = true;
            this.checkBox9.Checked = true;
            this.checkBox10.Checked = true;
            this.checkBox11.Checked = true;
            this.checkBox12.Checked = true;
            this.checkBox13.Checked = true;
            this.checkBox16.Checked = true;
            this.checkBox17.Checked = true;

            // These Tags are ContextMenu property names, used by SetCheckBoxValue and
            // SaveCheckBoxValue through Type.GetProperty(string). That lookup is case-sensitive,
            // so each Tag must match the property name exactly.
            this.checkBox1.Tag = "AckSelected";
            this.checkBox2.Tag = "AckOthers";
            this.checkBox12.Tag = "ShelveSelected";
            this.checkBox13.Tag = "ShelveOthers";
            this.checkBox16.Tag = "UnshelveSelected";
            this.checkBox17.Tag = "UnshelveOthers";
            this.checkBox3.Tag = "HideSelected";
            this.checkBox4.Tag = "HideOthers";
            this.checkBox5.Tag = "Hidden";
            this.checkBox6.Tag = "Sort";
            this.checkBox7.Tag = "Favorites";
            this.checkBox8.Tag = "Freeze";
            this.checkBox9.Tag = "Statistics";
            this.checkBox10.Tag = "Requery";
            this.checkBox11.Tag = "Reset";

            // Each item gets StateImageIndex 1 alongside Checked. Its Tag again names the
            // ContextMenu property from which its check state is loaded and to which it is saved.
            this.listViewItem1.Checked = true;
            this.listViewItem1.StateImageIndex = 1;
            this.listViewItem1.Tag = "AckAll";
            this.listViewItem2.Checked = true;
            this.listViewItem2.StateImageIndex = 1;
            this.listViewItem2.Tag = "AckVisible";
            this.listViewItem3.Checked = true;
            this.listViewItem3.StateImageIndex = 1;
            this.listViewItem3.Tag = "AckSelectedGroups";
            this.listViewItem4.Checked = true;
            this.listViewItem4.StateImageIndex = 1;
            this.listViewItem4.Tag = "AckSelectedTags";
            this.listViewItem5.Checked = true;
            this.listViewItem5.StateImageIndex = 1;
            this.listViewItem5.Tag = "AckSelectedPriorities";
            // Items 1-5 form the Ack list; because Checked is set before AddRange, they enter
            // lstAct already checked.
            this.lstAct.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            this.listViewItem1,
            this.listViewItem2,
            this.listViewItem3,
            this.listViewItem4,
            this.listViewItem5});

            this.listViewItem6.Checked = true;
            this.listViewItem6.StateImageIndex = 1;
            this.listViewItem6.Tag = "AckSelected";
            this.listViewItem7.Checked = true;
            this.listViewItem7.StateImageIndex = 1;
            this.listViewItem7.Tag = "AckOthers";
            this.listViewItem8.Checked = true;
            this.listViewItem8.StateImageIndex = 1;
            this.listViewItem8.Tag = "HideSelected";
            this.listViewItem9.Checked = true;
            this.listViewItem9.StateImageIndex = 1;
            this.listViewItem9.Tag = "HideOthers";
            this.listViewItem10.Checked = true;
            this.listViewItem10.StateImageIndex = 1;
            this.listViewItem10.Tag = "Hidden";
            this.listViewItem11.Checked = true;
            this.listViewItem11.StateImageIndex = 1;
            this.listViewItem11.Tag = "Sort";
            this.listViewItem12.Checked = true;
            this.listViewItem12.StateImageIndex = 1;
            this.listViewItem12.Tag = "Favorites";
            this.listViewItem13.Checked = true;
            this.listViewItem13.StateImageIndex = 1;
            this.listViewItem13.Tag = "Freeze";
            this.listViewItem14.Checked = true;
            this.listViewItem14.StateImageIndex = 1;
            this.listViewItem14.Tag = "Statistics";
            this.listViewItem15.Checked = true;
            this.listViewItem15.StateImageIndex = 1;
            this.listViewItem15.Tag = "Requery";
            this.listViewItem16.Checked = true;
            this.listViewItem16.StateImageIndex = 1;
            this.listViewItem16.Tag = "Reset";
            this.listViewItem17.Checked = true;
            this.listViewItem17.StateImageIndex = 1;
            this.listViewItem17.Tag = "HideAll";
            this.listViewItem18.Checked = true;
            this.listViewItem18.StateImageIndex = 1;
            this.listViewItem18.Tag = "HideVisible";
            this.listViewItem19.Checked = true;
            this.listViewItem19.StateImageIndex = 1;
            this.listViewItem19.Tag = "HideSelectedGroups";
            this.listViewItem20.Checked = true;
            this.listViewItem20.StateImageIndex = 1;
            this.listViewItem20.Tag = "HideSelectedTags";
            this.listViewItem21.Checked = true;
            this.listViewItem21.StateImageIndex = 1;
            this.listViewItem21.Tag = "HideSelectedPriorities";
            this.listViewItem22.Checked = true;
            this.listViewItem22.StateImageIndex = 1;
            this.listViewItem22.Tag = "UnhideAll";
            // The Hide list holds items 17-22, with the Tags HideAll, HideVisible, the three
            // HideSelected variants and UnhideAll.
            this.lstHide.Items.AddRange(new System.Windows.Forms.ListViewItem[] {this.listViewItem17,this.listViewItem18,this.listViewItem19,this.listViewItem20,this.listViewItem21,this.listViewItem22 });

            this.listViewItem23.Checked = true;
            this.listViewItem23.StateImageIndex = 1;
            this.listViewItem23.Tag = "ShelveAll";
            this.listViewItem24.Checked = true;
            this.listViewItem24.StateImageIndex = 1;
            this.listViewItem24.Tag = "ShelveVisible";
            this.listViewItem25.Checked = true;
            this.listViewItem25.StateImageIndex = 1;
            this.listViewItem25.Tag = "ShelveSelectedGroups";
            this.listViewItem26.Checked = true;
            this.listViewItem26.StateImageIndex = 1;
            this.listViewItem26.Tag = "ShelveSelectedTags";
            this.listViewItem27.Checked = true;
            this.listViewItem27.StateImageIndex = 1;
            this.listViewItem27.Tag = "ShelveSelectedPriorities";
            this.listViewItem28.Checked = true;
            this.listViewItem28.StateImageIndex = 1;
            this.listViewItem28.Tag = "ShelveSelectedSeverities";
            this.lstShelve.Items.AddRange(new System.Windows.Forms.ListViewItem[] { this.listViewItem23, this.listViewItem24, this.listViewItem25, this.listViewItem26, this.listViewItem27, this.listViewItem28 });
            // Auto-sizing runs after the items are added, so the list's single column is sized to
            // its widest caption.
            this.lstShelve.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            this.listViewItem29.Checked = true;
            this.listViewItem29.StateImageIndex = 1;
            this.listViewItem29.Tag = "ShelveSelected";
            this.listViewItem30.Checked = true;
            this.listViewItem30.StateImageIndex = 1;
            this.listViewItem30.Tag = "ShelveOthers";
            this.listViewItem31.Checked = true;
            this.listViewItem31.StateImageIndex = 1;
            this.listViewItem31.Tag = "Shelved";
            this.listViewItem32.Checked = true;
            this.listViewItem32.StateImageIndex = 1;
            this.listViewItem32.Tag = "Unshelved";
            this.listViewItem33.Checked = true;
            this.listViewItem33.StateImageIndex = 1;
            this.listViewItem33.Tag = "UnshelveAll";
            this.listViewItem34.Checked = true;
            this.listViewItem34.StateImageIndex = 1;
            this.listViewItem34.Tag = "UnshelveVisible";
            this.listViewItem35.Checked = true;
            this.listViewItem35.StateImageIndex = 1;
            this.listViewItem35.Tag = "UnshelveSelectedGroups";
            this.listViewItem36.Checked = true;
            this.listViewItem36.StateImageIndex = 1;
            this.listViewItem36.Tag = "UnshelveSelectedTags";
            this.listViewItem37.Checked = true;
            this.listViewItem37.StateImageIndex = 1;
            this.listViewItem37.Tag = "UnshelveSelectedPriorities";
            this.listViewItem38.Checked = true;
            this.listViewItem38.StateImageIndex = 1;
            this.listViewItem38.Tag = "UnshelveSelectedSeverities";
            // The Unshelve list holds items 33-38, mirroring the Shelve list with Unshelve tags;
            // its column is sized to content in the same way.
            this.lstUnshelve.Items.AddRange(new System.Windows.Forms.ListViewItem[] { this.listViewItem33, this.listViewItem34, this.listViewItem35, this.listViewItem36, this.listViewItem37, this.listViewItem38 });
            this.lstUnshelve.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            this.listViewItem39.Checked = true;
            this.listViewItem39.StateImageIndex = 1;
            this.listViewItem39.Tag = "UnshelveSelected";
            this.listViewItem40.Checked = true;
            this.listViewItem40.StateImageIndex = 1;
            this.listViewItem40.Tag = "UnshelveOthers";

            #endregion
            
        }

        /// <summary>
        /// Routes a check change to the sub-list gate matching the item's "Others" Tag. A null Tag
        /// or any other tag value does nothing. Each branch passes the item's new Checked state, so
        /// checking an item tagged AckOthers enables lstAct in the same way that checkBox2 does.
        /// </summary>
        private void lstContextMenu_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            if (sender == null || e.Item.Tag == null) return;
            string tag = e.Item.Tag.ToString();
            if (tag == "AckOthers")
            {
                AckOtherCheckedChange(e.Item.Checked);
            }
            if (tag == "HideOthers")
            {
                HideOthersCheckedChanged(e.Item.Checked);
            }
            if (tag == "ShelveOthers")
            {
                ShelveOthersCheckedChanged(e.Item.Checked);
            }
            if (tag == "UnshelveOthers")
            {
                UnshelveOthersCheckedChanged(e.Item.Checked);
            }

        }
        /// <summary>
        /// Writes the state into lstAct.Tag before setting Enabled. Setting Enabled raises
        /// lstAct_EnabledChanged synchronously, and that handler decides from the Tag. With the
        /// opposite order, turning the gate on while the Tag still read false would be undone at
        /// once. Example: false sets Tag false and disables the list, and a later
        /// chkShowContextMenu toggle that re-enables lists is reverted for lstAct.
        /// </summary>
        private void AckOtherCheckedChange(bool checkStatus) 
        {
            lstAct.Tag = checkStatus;
            lstAct.Enabled = checkStatus;
        }
        /// <summary>
        /// Same Tag-then-Enabled pattern for lstShelve, driven by checkBox13 (ShelveOthers).
        /// </summary>
        private void ShelveOthersCheckedChanged(bool checkStatus)
        {
            lstShelve.Tag = checkStatus;
            lstShelve.Enabled = checkStatus;
        }
        /// <summary>
        /// Same Tag-then-Enabled pattern for lstUnshelve, driven by checkBox17 (UnshelveOthers).
        /// </summary>
        private void UnshelveOthersCheckedChanged(bool checkStatus)
        {
            lstUnshelve.Tag = checkStatus;
            lstUnshelve.Enabled = checkStatus;
        }
        /// <summary>
        /// Same Tag-then-Enabled pattern for lstHide, driven by checkBox4 (HideOthers).
        /// </summary>
        private void HideOthersCheckedChanged(bool checkStatus)
        {
            lstHide.Tag = checkStatus;
            lstHide.Enabled = checkStatus;
        }

        private void RuntimeBehaviorControl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Copies the grid's general settings into the controls; GridControl must be non-null.
        /// Assigning Checked raises CheckedChanged only when the value actually differs. The
        /// dependent enable states (message box, seconds box, priority boxes) therefore follow the
        /// loaded value only when it changed the box. chkShowHeading and chkShowGrid changes also
        /// update the UIContext entry, and chkDisableQueryFilterFileButtons writes its value back
        /// to the grid.
        /// </summary>
        private void LoadCheckBoxItemsValue()
        {
            chkShowHeading.Checked = GridControl.ShowHeading;
            chkShowStatusBar.Checked = GridControl.ShowStatusBar;
            chkShowGrid.Checked = GridControl.ShowGrid;
            chkShowCustomNoRecordsMessage.Checked = GridControl.NoRecordsMessage.Enabled;
            txtNoRecordsMessage.Text = GridControl.NoRecordsMessage.Message;
            chkShowContextMenu.Checked = GridControl.ShowContextMenu;
            chkQueryOnStartup.Checked = GridControl.QueryStartup;
            chkHideErrorsandWarnings.Checked = GridControl.HideErrors; ;
            chkEnableRetainHidden.Checked = GridControl.RetainHidden;
            chkAutoScrolltoNewAlarms.Checked = GridControl.AutoScroll;
            // Captured before the check box is set, because setting it can raise
            // chkDisableQueryFilterFileButtons_CheckedChanged, which reads and then writes
            // GridControl.DisableFileBrowsing; here both hold the same grid value.
            m_DisableFileBrowsing = GridControl.DisableFileBrowsing;
            chkDisableQueryFilterFileButtons.Checked = GridControl.DisableFileBrowsing;
            chkSaveUserQueriesNFilters.Checked = GridControl.SaveUserQueryFilter;
            textBoxSaveUserQNF.Text = GridControl.UserQueryFilterFilePath;
            chkOverwritedesigntimequeriesNfilters.Checked = GridControl.OverwriteDesigntimeQueriesFilters;
            chkRequiredShelveSignature.Checked = GridControl.RequiresShelveSignature;
            LoadRowSelection();
            chkAllowColumnResizing.Checked = GridControl.AllowColumnResize;
            LoadAutoResume();
            LoadRequireACKSignature();
        }
        /// <summary>
        /// Exact, case-sensitive comparison: "No" selects 0 and "Single" selects 1. Every other
        /// value, including "Multiple", null or "single" in lower case, selects index 2.
        /// </summary>
        private void LoadRowSelection()
        {
           if(GridControl.RowSelection == "No" )
           {
               cmbRowSelection.SelectedIndex = ROW_SELECTION_NO;
           }
           else if (GridControl.RowSelection == "Single")
           {
               cmbRowSelection.SelectedIndex = ROW_SELECTION_SINGLE;
           }
           else
           {
               cmbRowSelection.SelectedIndex = ROW_SELECTION_MULTIPLE;
           }
        }
        /// <summary>
        /// Writes the general settings straight onto GridControl, whereas SaveData packs them into
        /// a RuntimeBehaviorProperty. The nested SaveAutoResume parses txtSeconds, so a non-integer
        /// entry with auto resume checked raises FormatException.
        /// </summary>
        private void SaveCheckBoxItemsValue()
        {
            GridControl.ShowHeading = chkShowHeading.Checked;
            GridControl.ShowStatusBar = chkShowStatusBar.Checked;
            GridControl.ShowGrid = chkShowGrid.Checked;
            GridControl.NoRecordsMessage.Enabled = chkShowCustomNoRecordsMessage.Checked;
            GridControl.NoRecordsMessage.Message = txtNoRecordsMessage.Text;
            GridControl.ShowContextMenu = chkShowContextMenu.Checked;
            GridControl.QueryStartup = chkQueryOnStartup.Checked;
            GridControl.HideErrors = chkHideErrorsandWarnings.Checked;
            GridControl.RetainHidden = chkEnableRetainHidden.Checked;
            GridControl.AutoScroll = chkAutoScrolltoNewAlarms.Checked;
            GridControl.DisableFileBrowsing = chkDisableQueryFilterFileButtons.Checked;
            SaveRowSelection();
            GridControl.AllowColumnResize = chkAllowColumnResizing.Checked;
            SaveAutoResume();
        }
        /// <summary>
        /// Index 0 maps to "No" and 1 to "Single"; anything else, including -1 when nothing is
        /// selected, maps to "Multiple". SaveData has its own mapping, whose fallback is "Single".
        /// </summary>
        private void SaveRowSelection()
        {
            if (cmbRowSelection.SelectedIndex == ROW_SELECTION_NO)
            {
                GridControl.RowSelection = "No";
            }
            else if(cmbRowSelection.SelectedIndex == ROW_SELECTION_SINGLE)
            {
                GridControl.RowSelection = "Single";
            }
            else
            {
                GridControl.RowSelection = "Multiple";
            }
        }
        /// <summary>
        /// Turns the stored duration into a check box plus seconds text, where 0 means off and -1
        /// means on with zero seconds. Traces: 30 gives checked and "30"; -1 gives checked and "0";
        /// 0 with AutoResumeDurationInternal at -1 gives checked and "0"; any other 0 gives
        /// unchecked and "0". Setting the box raises chkAutoResumeAfter_CheckedChanged when the
        /// state changes, which enables the seconds box or resets it to "0" before the text is
        /// written here.
        /// </summary>
        private void LoadAutoResume()
        {
            if (GridControl.AutoResumeDuration == 0)
            {
                chkAutoResumeAfter.Checked = false;
                if (GridControl.AutoResumeDurationInternal == -1)
                {
                    chkAutoResumeAfter.Checked = true;
                    txtSeconds.Text = "0";
                    return;
                }
            }
            else
            {
                chkAutoResumeAfter.Checked = true;
                if(GridControl.AutoResumeDuration == -1)
                {
                    this.txtSeconds.Text = "0";
                    return;
                }
            }
            this.txtSeconds.Text = GridControl.AutoResumeDuration.ToString();
        }
        /// <summary>
        /// The priority texts are written after the check box, because unchecking the box runs
        /// chkRequiresACKSignature_CheckedChanged, which resets them to 1 and 999. This order makes
        /// the grid's stored MinPriority and MaxPriority the values shown.
        /// </summary>
        private void LoadRequireACKSignature()
        {
            if (GridControl.AckSignature.Required)
            {
                chkRequiresACKSignature.Checked = true;
            }
            else
            {
                chkRequiresACKSignature.Checked = false;
            }
            txtFromPriority.Text = GridControl.AckSignature.MinPriority.ToString();
            txtToPriority.Text = GridControl.AckSignature.MaxPriority.ToString();
        }
        /// <summary>
        /// Unchecked stores 0, and checked stores the parsed seconds as typed, so a checked 0 stays
        /// 0 here while SaveData turns it into -1. Int32.Parse throws FormatException on empty or
        /// non-numeric text and OverflowException beyond the Int32 range.
        /// </summary>
        private void SaveAutoResume()
        {
            if (!chkAutoResumeAfter.Checked) GridControl.AutoResumeDuration = 0;
            else GridControl.AutoResumeDuration = Int32.Parse(txtSeconds.Text);
        }

        /// <summary>
        /// Runs the rule checks that report through an error dialog rather than through HasErrors.
        /// </summary>
        private bool ValidateItems()
        {
           return ValidateAlarmGridItemSettings();
        }

        /// <summary>
        /// Fills every control from GridControl, which must be non-null. General settings load
        /// first, then the fifteen menu check boxes by reflection, then explicit calls to the four
        /// gate methods. Those calls make each list's Tag and Enabled match its box whether or not
        /// setting the box raised CheckedChanged. The sub-list items load next, and the loaded flag
        /// is set only after them.
        /// </summary>
        public void LoadData()
        {
             this.LoadCheckBoxItemsValue();

             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox1);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox2);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox3);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox4);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox5);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox6);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox7);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox8);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox9);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox10);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox11);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox12);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox13);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox16);
             this.SetCheckBoxValue(GridControl.ContextMenu, this.checkBox17);
             this.AckOtherCheckedChange(this.checkBox2.Checked);
             this.HideOthersCheckedChanged(this.checkBox4.Checked);
             this.ShelveOthersCheckedChanged(this.checkBox13.Checked);
             this.UnshelveOthersCheckedChanged(this.checkBox17.Checked);

             foreach (ListViewItem item in this.lstAct.Items)
             {
                 SetListViewItemValue2(GridControl.ContextMenu, item);
             }

             foreach (ListViewItem item in this.lstHide.Items)
             {
                 SetListViewItemValue2(GridControl.ContextMenu, item);
             }
             foreach (ListViewItem item in this.lstShelve.Items)
             {
                 SetListViewItemValue2(GridControl.ContextMenu, item);
             }
             foreach (ListViewItem item in this.lstUnshelve.Items)
             {
                 SetListViewItemValue2(GridControl.ContextMenu, item);
             }
             // Set once all four lists are filled and never cleared, so a later LoadData through
             // Clear or Initialize runs with the keep-one-checked guard active. If the grid's menu
             // then turns off every item of a list, the item whose unchecking empties that list is
             // switched back on.
             m_isLoadedData = true;

             // Seeds a fresh temporary entity with only ShowHeading and ShowGrid and stores it in
             // the grid's UIContext under the TempRuntimeBehaviorsEntity key. This replaces
             // whatever the heading and grid handlers stored while the check boxes were being
             // loaded above; those handlers then update the same entry as the user edits.
             RuntimeBehaviorProperty TempRuntimeBehaviorEntity = new RuntimeBehaviorProperty();
             TempRuntimeBehaviorEntity.ShowHeading = m_gridControl.ShowHeading;
             TempRuntimeBehaviorEntity.ShowGrid = m_gridControl.ShowGrid;

             GridControl.UIContext.AddParameter(ContextKey.TempRuntimeBehaviorsEntity.ToString(), TempRuntimeBehaviorEntity);
          
        }

        /// <summary>
        /// Returns m_validationResult; the outcome of Validate is available through HasErrors.
        /// </summary>
        public bool ValidationResult
        {
            get
            {
                return m_validationResult;
            }
        }


        private void txtSeconds_TextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unchecking also resets the text to "0". Validate and ValidateAlarmGridItemSettings parse
        /// txtSeconds for the 9999 limit even when auto resume is off, and this keeps that parse
        /// working on the disabled box.
        /// </summary>
        private void chkAutoResumeAfter_CheckedChanged(object sender, EventArgs e)
        {
            this.txtSeconds.Enabled = chkAutoResumeAfter.Checked;
            if(!chkAutoResumeAfter.Checked)
                this.txtSeconds.Text = "0";
        }

        /// <summary>
        /// Only toggles whether the text can be edited; the text is kept, and CustomMessage ignores
        /// it while the box is off.
        /// </summary>
        private void chkShowCustomNoRecordsMessage_CheckedChanged(object sender, EventArgs e)
        {
            this.txtNoRecordsMessage.Enabled = chkShowCustomNoRecordsMessage.Checked;
           
        }

        #region Save/Apply button

        /// <summary>
        /// The one-argument form treats auto resume as enabled, so the text itself must pass: "15"
        /// returns true, "-1" returns false.
        /// </summary>
        public static bool AutoResumeSecond(string second)
        {
           return AutoResumeSecond(second, true);
        }

        /// <summary>
        /// Accepts anything when auto resume is off. Otherwise the text must pass
        /// StringUtil.IsInteger and be zero or more, so "0" and "120" pass while "-3" and "abc"
        /// fail. The 9999 upper bound is checked by the callers.
        /// </summary>
        public static bool AutoResumeSecond(string second, bool AutoResumeChecked)
        {
            if (!AutoResumeChecked) return true;
            int result;
            if (StringUtil.IsInteger(second, out result))
            {
                if (result >= 0)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Fails only when a custom message is requested and the text is empty or whitespace, such
        /// as "   " with the box on. Short-circuiting means the text is not touched when the box is
        /// off, so null is accepted then; with the box on, a null message throws
        /// NullReferenceException at Trim.
        /// </summary>
        public static bool CustomMessage(string message,bool showCustomMessage)
        {
            if (showCustomMessage && ( message.Trim() == string.Empty)) return false;
            return true;
        }
        /// <summary>
        /// Checks the rules in order and stops at the first failure, showing a single error dialog.
        /// The seconds must pass AutoResumeSecond, must not exceed 9999, and the custom message
        /// must not be blank. Example: checked with "10000" passes the first rule and fails the
        /// second. Priority fields are checked only in Validate.
        /// </summary>
        private bool ValidateAlarmGridItemSettings()
        {
            if (!AutoResumeSecond(txtSeconds.Text,chkAutoResumeAfter.Checked))
            {
                MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_Larger", "The value for Auto Resume", 0));
                return false;
            }
            else if (int.Parse(txtSeconds.Text) > 9999)
            {
                // Reached with text that parses, since the first rule either proved it an integer
                // or auto resume is off and the box holds the "0" that
                // chkAutoResumeAfter_CheckedChanged put there.
                MessageUtil.DisplayErrorMessage("Auto Resume Value must be between 1 and 9999");
                return false;
            }
            else if (!CustomMessage(txtNoRecordsMessage.Text, chkShowCustomNoRecordsMessage.Checked))
            {
                MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_EmptyString", "Custom message"));
                return false;
            }
            return true;
        }
        #endregion
        
        /// <summary>
        /// Looks up the public property named by the box's Tag on the menu's runtime type and
        /// copies its bool value into Checked. Throws ContextMenuException for a null box or Tag,
        /// an unknown name, or a value that is not a bool (a null value also fails the is-bool
        /// test). A null contextMenu throws NullReferenceException at GetType. Setting Checked
        /// raises the box's CheckedChanged when the value differs.
        /// </summary>
        private void SetCheckBoxValue(ContextMenu contextMenu,CheckBox cb)
        {
            if (cb == null || cb.Tag == null) { throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_SET_ITEM")); }
            Type T = contextMenu.GetType();
            PropertyInfo Info = T.GetProperty(cb.Tag.ToString());
            if (Info == null)
            {
                throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_FIND_PROPERTY"));
            }
            object result = Info.GetValue(contextMenu, null);
            if (result is bool)
            {
                cb.Checked = (bool)result;
            }
            else
            {
                throw new ContextMenuException(StringUtil.GetErrorMessage("PROPERTY_BOOLEAN_TYPE_ERROR"));
            }          
        }
        /// <summary>
        /// Same reflection lookup and exception cases as SetCheckBoxValue, applied to a list item.
        /// Assigning item.Checked can raise the owning list's ItemChecked, where the
        /// keep-one-checked rule applies once m_isLoadedData is true.
        /// </summary>
        private void SetListViewItemValue2(ContextMenu contextMenu, ListViewItem item)
         {
             if (item == null || item.Tag == null) { throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_SET_ITEM")); }
             Type T = contextMenu.GetType();
             PropertyInfo Info = T.GetProperty(item.Tag.ToString());
             if (Info == null)
             {
                 throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_FIND_PROPERTY"));
             }
             object result = Info.GetValue(contextMenu, null);
             if (result is bool)
             {
                 item.Checked = (bool)result;
             }
             else
             {
                 throw new ContextMenuException(StringUtil.GetErrorMessage("PROPERTY_BOOLEAN_TYPE_ERROR"));
             }
        }
        /// <summary>
        /// Writes Checked into the property named by the Tag. No type test is made here: if that
        /// property is not a writable bool, PropertyInfo.SetValue throws ArgumentException rather
        /// than ContextMenuException.
        /// </summary>
        private void SaveCheckBoxValue(ContextMenu contextMenu, CheckBox cb)
        {
            if (cb == null || cb.Tag == null) { throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_SET_ITEM")); }
            Type T = contextMenu.GetType();
            PropertyInfo Info = T.GetProperty(cb.Tag.ToString());
            if (Info == null)
            {
                throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_FIND_PROPERTY"));
            }
            Info.SetValue(contextMenu, cb.Checked, null);
        }
        /// <summary>
        /// List-item counterpart of SaveCheckBoxValue, writing item.Checked into the property named
        /// by the item's Tag on the given menu.
        /// </summary>
        private void SaveListViewItemValue2(ContextMenu contextMenu, ListViewItem item)
        {
            if (item == null || item.Tag == null) { throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_SET_ITEM")); }
            Type T = contextMenu.GetType();
            PropertyInfo Info = T.GetProperty(item.Tag.ToString());
            if (Info == null)
            {
                throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_FIND_PROPERTY"));
            }
            Info.SetValue(contextMenu, item.Checked, null);
        }
        /// <summary>
        /// Builds the grid's new runtime settings from the controls without validating them; unless
        /// Validate has passed, the Int32.Parse calls can throw. Context-menu flags go into a newly
        /// constructed ContextMenu, so any ContextMenu property with no matching Tag gets that
        /// type's default rather than the grid's current value. The result is assigned to the grid
        /// only as the last step, after every field is filled.
        /// </summary>
        public void SaveData()
        {
            ContextMenu tempContextMenu = new ContextMenu();

            this.SaveCheckBoxValue(tempContextMenu, this.checkBox1);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox2);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox3);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox4);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox5);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox6);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox7);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox8);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox9);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox10);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox11);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox12);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox13);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox16);
            this.SaveCheckBoxValue(tempContextMenu, this.checkBox17);

            // Every item of the four lists is saved, including items in lists that their "Others"
            // box has disabled, so a gated-off list still keeps its individual check states.
            foreach (ListViewItem item in this.lstAct.Items)
            {
                SaveListViewItemValue2(tempContextMenu, item);
            }

            foreach (ListViewItem item in this.lstHide.Items)
            {
                SaveListViewItemValue2(tempContextMenu, item);
            }

            foreach (ListViewItem item in this.lstShelve.Items)
            {
                SaveListViewItemValue2(tempContextMenu, item);
            }
            foreach (ListViewItem item in this.lstUnshelve.Items)
            {
                SaveListViewItemValue2(tempContextMenu, item);
            }
                       
            m_RuntimeBehaviorProperty.ContextMenu = tempContextMenu;
            m_RuntimeBehaviorProperty.ShowHeading = chkShowHeading.Checked;
            m_RuntimeBehaviorProperty.ShowStatusBar = chkShowStatusBar.Checked;
            m_RuntimeBehaviorProperty.ShowGrid = chkShowGrid.Checked;
            m_RuntimeBehaviorProperty.ShowMessage = chkShowCustomNoRecordsMessage.Checked;
            m_RuntimeBehaviorProperty.CustomMessage.CustomMessage = txtNoRecordsMessage.Text;
            m_RuntimeBehaviorProperty.ShowContextMenu = chkShowContextMenu.Checked;
            m_RuntimeBehaviorProperty.QueryStartup = chkQueryOnStartup.Checked;
            m_RuntimeBehaviorProperty.HideErrors = chkHideErrorsandWarnings.Checked;
            m_RuntimeBehaviorProperty.RetainHidden = chkEnableRetainHidden.Checked;
            m_RuntimeBehaviorProperty.AutoScroll = chkAutoScrolltoNewAlarms.Checked;
            m_RuntimeBehaviorProperty.DisableFileBrowsing = chkDisableQueryFilterFileButtons.Checked;
            m_RuntimeBehaviorProperty.SaveUserQueriesNFilters = chkSaveUserQueriesNFilters.Checked;
            m_RuntimeBehaviorProperty.SaveUserQNFPath = textBoxSaveUserQNF.Text;
            m_RuntimeBehaviorProperty.OverwritedesigntimequeriesNfilters = chkOverwritedesigntimequeriesNfilters.Checked;
            // ShowRowHeader is written as false on every save; no control on this page edits it.
            m_RuntimeBehaviorProperty.ShowRowHeader = false;
            // Mapping here: index 0 gives "No", 2 gives "Multiple", and anything else, including
            // -1, gives "Single".
            if (this.cmbRowSelection.SelectedIndex == ROW_SELECTION_NO)
            {
                m_RuntimeBehaviorProperty.RowSelection = "No";
            }
            else if (this.cmbRowSelection.SelectedIndex == ROW_SELECTION_MULTIPLE)
            {
                m_RuntimeBehaviorProperty.RowSelection = "Multiple";
            }
            else
            {
                m_RuntimeBehaviorProperty.RowSelection = "Single";
            }
            
            m_RuntimeBehaviorProperty.AllowColumnResize = chkAllowColumnResizing.Checked;
            // 0 records auto resume as off. A checked box with 0 seconds is stored as -1 so that
            // it is not confused with off, and LoadAutoResume reads -1 back as checked with "0".
            // Examples: checked "0" stores -1, checked "45" stores 45, unchecked stores 0.
            if(!chkAutoResumeAfter.Checked)
                m_RuntimeBehaviorProperty.AutoResumeDuration = 0;
            else
            {
                m_RuntimeBehaviorProperty.AutoResumeDuration =  Int32.Parse(txtSeconds.Text);
                if (m_RuntimeBehaviorProperty.AutoResumeDuration == 0)
                    m_RuntimeBehaviorProperty.AutoResumeDuration = -1;
            }
               
            m_RuntimeBehaviorProperty.RequiresACKSignature = chkRequiresACKSignature.Checked;
            // Both priorities are parsed even when ACK signature is off; the disabled boxes then
            // hold 1 and 999 from the check-box handler or the values loaded from the grid. A
            // reversed range such as From 50 and To 10 is replaced by 1 to 999.
            m_RuntimeBehaviorProperty.FromPriority = Int32.Parse(txtFromPriority.Text);
            m_RuntimeBehaviorProperty.ToPriority = Int32.Parse(txtToPriority.Text);
            if (m_RuntimeBehaviorProperty.FromPriority > m_RuntimeBehaviorProperty.ToPriority)
            {
                m_RuntimeBehaviorProperty.FromPriority = 1;
                m_RuntimeBehaviorProperty.ToPriority = 999;
            }
            m_RuntimeBehaviorProperty.RequiresShelveSignature = chkRequiredShelveSignature.Checked;
            
            m_gridControl.RuntimeBehaviorProperty = m_RuntimeBehaviorProperty;
        }

        private void chkAllowRowSelection_CheckedChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The four lists sit in panel5, not inside pnlContextMenu, so each is switched separately.
        /// The panel changes first because every list's EnabledChanged handler reads
        /// pnlContextMenu.Enabled. Turning the menu back on therefore enables a list only if its
        /// Tag is still true, and a list gated off by its "Others" box stays disabled.
        /// </summary>
        private void chkShowContextMenu_CheckedChanged(object sender, EventArgs e)
        {
            this.pnlContextMenu.Enabled = this.chkShowContextMenu.Checked;
            this.lstAct.Enabled = this.chkShowContextMenu.Checked;
            this.lstShelve.Enabled = this.chkShowContextMenu.Checked;
            this.lstUnshelve.Enabled = this.chkShowContextMenu.Checked;
            this.lstHide.Enabled = this.chkShowContextMenu.Checked;
        }

        /// <summary>
        /// Writes through to the grid as soon as the box changes instead of waiting for Commit. The
        /// grid's flag is copied into m_DisableFileBrowsing just before it is overwritten, and
        /// Cancel writes that copy back.
        /// </summary>
        private void chkDisableQueryFilterFileButtons_CheckedChanged(object sender, EventArgs e)
        {
            m_DisableFileBrowsing = GridControl.DisableFileBrowsing;
            if (chkDisableQueryFilterFileButtons.Checked)
            {
                GridControl.DisableFileBrowsing = true;
            }
            else
            {
                GridControl.DisableFileBrowsing = false;
            }

        }
        /// <summary>
        /// Settles every Enabled change: the list ends enabled only if its Tag reads "true" and
        /// pnlContextMenu is enabled. ToLower is needed because a bool Tag converts to "True".
        /// Re-setting Enabled here raises the event again only when the value changes, and the
        /// second pass reaches the same answer, so it stops. While the Tag is still null, any
        /// change is left alone.
        /// </summary>
        private void lstAct_EnabledChanged(object sender, EventArgs e)
        {
            if (lstAct.Tag == null) return;
            if (lstAct.Tag.ToString().ToLower() == "true" && pnlContextMenu.Enabled) lstAct.Enabled = true;
            else lstAct.Enabled = false;
        }
        /// <summary>
        /// Same enable rule for lstShelve, using the Tag written by ShelveOthersCheckedChanged.
        /// </summary>
        private void lstShelve_EnabledChanged(object sender, EventArgs e)
        {
            if (lstShelve.Tag == null) return;
            if (lstShelve.Tag.ToString().ToLower() == "true" && pnlContextMenu.Enabled) lstShelve.Enabled = true;
            else lstShelve.Enabled = false;
        }
        /// <summary>
        /// Same enable rule for lstUnshelve, using the Tag written by UnshelveOthersCheckedChanged.
        /// </summary>
        private void lstUnshelve_EnabledChanged(object sender, EventArgs e)
        {
            if (lstUnshelve.Tag == null) return;
            if (lstUnshelve.Tag.ToString().ToLower() == "true" && pnlContextMenu.Enabled) lstUnshelve.Enabled = true;
            else lstUnshelve.Enabled = false;
        }

        /// <summary>
        /// Same enable rule for lstHide, using the Tag written by HideOthersCheckedChanged.
        /// </summary>
        private void lstHide_EnabledChanged(object sender, EventArgs e)
        {
            if (lstHide.Tag == null) return;
            if (lstHide.Tag.ToString().ToLower() == "true" && pnlContextMenu.Enabled) lstHide.Enabled = true;
            else lstHide.Enabled = false;
        }

        /// <summary>
        /// Keeps at least one Ack item checked once data is loaded. It counts the checked items
        /// after the change and, if none remain, re-checks the item just cleared. That re-check
        /// raises ItemChecked again with a count of 1 and stops there. pnlContextMenu holds sixteen
        /// controls after InitializeComponent, so its Count test passes. Example: with only
        /// AckVisible checked, clearing it gives a count of 0, so AckVisible is checked again.
        /// </summary>
        private void lstAct_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            int a = 0;
            foreach (ListViewItem item in lstAct.Items)
            {
                if (item != null && item.Checked)
                    a++;
            }
            if (this.pnlContextMenu.Controls.Count > 0 && a == 0)
            {
                if (this.m_isLoadedData)
                {
                    e.Item.Checked = true;
                }
            }
        }

        /// <summary>
        /// Same rule for the Shelve list. The loop stops at the first checked item, so the count is
        /// only ever 0 or 1, which is all the test needs.
        /// </summary>
        private void lstShelve_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            int a = 0;
            foreach (ListViewItem item in lstShelve.Items)
            {
                if (item != null && item.Checked)
                {
                    a++;
                    break;
                }
            }
            if (this.pnlContextMenu.Controls.Count > 0 && a == 0)
            {
                if (this.m_isLoadedData)
                {
                    e.Item.Checked = true;
                }
            }
        }

        /// <summary>
        /// Same rule for the Unshelve list, with the same early stop at the first checked item.
        /// </summary>
        private void lstUnshelve_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            int a = 0;
            foreach (ListViewItem item in lstUnshelve.Items)
            {
                if (item != null && item.Checked)
                {
                    a++;
                    break;
                }
                   
            }
            if (this.pnlContextMenu.Controls.Count > 0 && a == 0)
            {
                if (this.m_isLoadedData)
                {
                    e.Item.Checked = true;
                }
            }
        }

        /// <summary>
        /// Same rule for the Hide list; this loop counts every checked item, which gives the same
        /// zero or non-zero result.
        /// </summary>
        private void lstHide_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            int a = 0;
            foreach (ListViewItem item in lstHide.Items)
            {
                if (item != null && item.Checked)
                    a++;
            }
            if (this.pnlContextMenu.Controls.Count > 0 && a == 0)
            {
                if (this.m_isLoadedData)
                {
                    e.Item.Checked = true;
                }
            }
        }

        #region ICustomConfigurationControl Members

        /// <summary>
        /// Gets or sets the data grid view control
        /// </summary>
        public AlarmClient GridControl
        {
            get { return m_gridControl;}
            // Assigning a non-null grid loads every control from it at once. Assigning null only
            // clears the field and leaves the controls showing the previous grid's values.
            set 
            { 
                m_gridControl = value;
                if( value != null) 
                {
                    this.LoadData();
                }
            }
        }

        /// <summary>
        /// Restores DisableFileBrowsing, which its check box writes to the grid during editing.
        /// SaveData is not called, so the grid's RuntimeBehaviorProperty stays as it was.
        /// </summary>
        public void Cancel()
        {
            //if changes are canceled.
            GridControl.DisableFileBrowsing = m_DisableFileBrowsing;
        }

        /// <summary>
        /// Reloads every control from the grid, discarding unsaved edits; GridControl must be set.
        /// </summary>
        public void Clear()
        {
            this.LoadData();
        }

        /// <summary>
        /// Calls SaveData directly with no validation of its own, so bad number text reaching here
        /// throws from Int32.Parse.
        /// </summary>
        public void Commit()
        {
            this.SaveData();
        }

        public bool HasErrors
        {
            get
            {
                return m_haserror;
            }
        }

        /// <summary>
        /// editorSite is not used; the page reloads from GridControl, which must already be set or
        /// LoadData throws NullReferenceException.
        /// </summary>
        public void Initialize(ICustomConfigurationSite editorSite)
        {
            this.LoadData();
        }
        public void UpdateThemeColors()
        {
        }

        /// <summary>
        /// Recomputes m_haserror without showing dialogs. Highlights on the seconds and message
        /// boxes are cleared first. The rules then run in order, and the first failure sets the
        /// error flag and highlights its box, so at most one field is marked per call. The order is
        /// seconds format, seconds above 9999, blank custom message, To priority, From priority,
        /// then From greater than To. Example: with ACK signature on, From "20" and To "10" pass
        /// the earlier rules and txtFromPriority is marked.
        /// </summary>
        public void Validate()
        {
            UIUtil.SetControlColor(this.txtSeconds, false);
            UIUtil.SetControlColor(this.txtNoRecordsMessage, false);
            if (!AutoResumeSecond(txtSeconds.Text,chkAutoResumeAfter.Checked))
            {
                m_haserror = true;
                UIUtil.SetControlColor(this.txtSeconds, true);
            }
            else if (int.Parse(txtSeconds.Text) > 9999)
            {
                m_haserror = true;
                UIUtil.SetControlColor(this.txtSeconds, true);
            }
            else if (!CustomMessage(txtNoRecordsMessage.Text,chkShowCustomNoRecordsMessage.Checked))
            {
                m_haserror = true;
                UIUtil.SetControlColor(this.txtNoRecordsMessage, true);
            }

            else if (!CheckRequiresACKSignature(txtToPriority.Text, chkRequiresACKSignature.Checked))
            {
                m_haserror = true;
                UIUtil.SetControlColor(this.txtToPriority, true);
            }

            else if (!CheckRequiresACKSignature(txtFromPriority.Text, chkRequiresACKSignature.Checked))
            {
                m_haserror = true;
                UIUtil.SetControlColor(this.txtFromPriority, true);
            }
            else if (int.Parse(txtFromPriority.Text) > int.Parse(txtToPriority.Text))
            {
                // Parses both priority texts even when ACK signature is off;
                // CheckRequiresACKSignature passed them unparsed in that case, so they must still
                // hold integers, such as the 1 and 999 set on unchecking.
                m_haserror = true;
                UIUtil.SetControlColor(this.txtFromPriority, true);
            }
            else
            {
                m_haserror = false;
            }
           
        }
        #endregion

        /// <summary>
        /// Returns the entity stored under TempRuntimeBehaviorsEntity in the grid's UIContext, or a
        /// new empty one when nothing is stored. Callers must store the result back themselves. A
        /// stored object of another type comes back as null from the as-cast.
        /// </summary>
        private RuntimeBehaviorProperty GetTempRuntimeBehaviorProperty()
        {
            RuntimeBehaviorProperty entity = null;
            object propobj = m_gridControl.UIContext.GetParameter(ContextKey.TempRuntimeBehaviorsEntity.ToString());
            if (propobj == null)
            {
                entity = new RuntimeBehaviorProperty();
            }
            else
            {
                entity = propobj as RuntimeBehaviorProperty;
            }

            return entity;
        }

        /// <summary>
        /// Mirrors the heading choice into the temporary UIContext entity at once, before any
        /// Commit, and stores the entity back under the same key. It uses GridControl, which is set
        /// whenever this fires from LoadCheckBoxItemsValue.
        /// </summary>
        private void chkShowHeading_CheckedChanged(object sender, EventArgs e)
        {
            RuntimeBehaviorProperty TempRuntimeBehaviorEntity = GetTempRuntimeBehaviorProperty();
            TempRuntimeBehaviorEntity.ShowHeading = chkShowHeading.Checked;
            GridControl.UIContext.AddParameter(ContextKey.TempRuntimeBehaviorsEntity.ToString(), TempRuntimeBehaviorEntity);
        }

        /// <summary>
        /// Same as the heading handler, but for ShowGrid.
        /// </summary>
        private void chkShowGrid_CheckedChanged(object sender, EventArgs e)
        {
            RuntimeBehaviorProperty TempRuntimeBehaviorEntity = GetTempRuntimeBehaviorProperty();
            TempRuntimeBehaviorEntity.ShowGrid = chkShowGrid.Checked;
            GridControl.UIContext.AddParameter(ContextKey.TempRuntimeBehaviorsEntity.ToString(), TempRuntimeBehaviorEntity);
        }

        /// <summary>
        /// Forwards checkBox2 (AckOthers) to the lstAct gate; the next three handlers do the same
        /// for lstHide, lstShelve and lstUnshelve.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            this.AckOtherCheckedChange(checkBox2.Checked);
        }

        private void checkBox4_CheckedChanged(object sender, EventArgs e)
        {
            this.HideOthersCheckedChanged(checkBox4.Checked);
        }

        private void checkBox13_CheckedChanged(object sender, EventArgs e)
        {
            this.ShelveOthersCheckedChanged(checkBox13.Checked);
        }

        private void checkBox17_CheckedChanged(object sender, EventArgs e)
        {
            this.UnshelveOthersCheckedChanged(checkBox17.Checked);
        }
       
        /// <summary>
        /// Loads the Ack items from the grid's live ContextMenu through SetListViewItemValue;
        /// LoadData instead passes the menu to SetListViewItemValue2.
        /// </summary>
        private void LoadActList()
        {
            foreach (ListViewItem item in this.lstAct.Items)
            {
                this.SetListViewItemValue(item);
            }
        }
        /// <summary>
        /// Hide-list counterpart of LoadActList.
        /// </summary>
        private void LoadHideList()
        {
            foreach (ListViewItem item in this.lstHide.Items)
            {
                this.SetListViewItemValue(item);
            }
        }

        /// <summary>
        /// Same reflection rules and ContextMenuException cases as SetListViewItemValue2, but
        /// always against GridControl.ContextMenu, which it reads twice; a null grid throws
        /// NullReferenceException.
        /// </summary>
        private void SetListViewItemValue(ListViewItem item)
        {
            if (item == null || item.Tag == null) { throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_SET_ITEM")); }
            Type T = this.GridControl.ContextMenu.GetType();
            PropertyInfo Info = T.GetProperty(item.Tag.ToString());
            if (Info == null)
            {
                throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_FIND_PROPERTY"));
            }
            object result = Info.GetValue(GridControl.ContextMenu, null);
            if (result is bool)
            {
                item.Checked = (bool)result;
            }
            else
            {
                throw new ContextMenuException(StringUtil.GetErrorMessage("PROPERTY_BOOLEAN_TYPE_ERROR"));
            }
        }
        
        /// <summary>
        /// Writes into the grid's existing ContextMenu object, changing it immediately, whereas
        /// SaveData fills a new ContextMenu and passes it over in RuntimeBehaviorProperty.
        /// </summary>
        private void SaveListViewItemValue(ListViewItem item)
        {
            if (item == null || item.Tag == null) { throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_SET_ITEM")); }
            Type T = this.GridControl.ContextMenu.GetType();
            PropertyInfo Info = T.GetProperty(item.Tag.ToString());
            if (Info == null)
            {
                throw new ContextMenuException(StringUtil.GetErrorMessage("CANT_FIND_PROPERTY"));
            }
            Info.SetValue(this.GridControl.ContextMenu, item.Checked, null);
        }
        
        /// <summary>
        /// These two loops push the Ack and Hide lists into the live grid menu one item at a time.
        /// A ContextMenuException part-way leaves the earlier items already written.
        /// </summary>
        private void SaveActList()
        {
            foreach (ListViewItem item in this.lstAct.Items)
            {
                this.SaveListViewItemValue(item);
            }
        }
        private void SaveHideList()
        {
            foreach (ListViewItem item in this.lstHide.Items)
            {
                this.SaveListViewItemValue(item);
            }
        }
        /// <summary>
        /// Both priority boxes follow the check box. Unchecking resets them to 1 and 999, the same
        /// range SaveData falls back to. Later parsing in Validate and SaveData then finds numbers,
        /// and From is not above To.
        /// </summary>
        private void chkRequiresACKSignature_CheckedChanged(object sender, EventArgs e)
        {
            this.txtFromPriority.Enabled = this.chkRequiresACKSignature.Checked;
            this.txtToPriority.Enabled = this.chkRequiresACKSignature.Checked;
            if (!this.chkRequiresACKSignature.Checked)
            {
                this.txtFromPriority.Text = "1";
                this.txtToPriority.Text = "999";
            }
        }
        /// <summary>
        /// Accepts anything when signatures are off. Otherwise the text must pass
        /// StringUtil.IsInteger and be above zero: "1" passes, while "0" and "-5" fail, unlike
        /// AutoResumeSecond, which accepts 0. Neither an upper limit nor From/To ordering is
        /// checked here.
        /// </summary>
        public static bool CheckRequiresACKSignature(string strPriority, bool bRequiresACKSignature)
        {
            if (!bRequiresACKSignature) return true;
            int result;
            if (StringUtil.IsInteger(strPriority, out result))
            {
                if (result > 0)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// One check box enables the file-path box, the conflict-resolution group and the overwrite
        /// option together. SaveData stores their contents whatever this state is.
        /// </summary>
        private void chkSaveUserQueriesNFilters_CheckedChanged(object sender, EventArgs e)
        {
            bool Checked = this.chkSaveUserQueriesNFilters.Checked;
            this.textBoxSaveUserQNF.Enabled = Checked;
            this.QueryNFiltersConflictResolutionBox.Enabled = Checked;
            this.chkOverwritedesigntimequeriesNfilters.Enabled = Checked;
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container when disposing is true; base.Dispose then
        /// handles the control and its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-built layout: creates the controls, applies localized properties through
        /// ComponentResourceManager and fills lblResources with the forty strings that
        /// InitListViewItems reads by index. It also attaches the CheckedChanged, ItemChecked and
        /// EnabledChanged handlers. Where a check box has a designer Checked value, that value is
        /// assigned before its handler is attached. The command lists go into panel5 and the menu
        /// check boxes into pnlContextMenu, which is why chkShowContextMenu_CheckedChanged switches
        /// both.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RuntimeBehaviorControl));
            this.lstAct = new System.Windows.Forms.ListView();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPageName = new System.Windows.Forms.Label();
            this.chkAutoResumeAfter = new System.Windows.Forms.CheckBox();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.lstHide = new System.Windows.Forms.ListView();
            this.chkEnableRetainHidden = new System.Windows.Forms.CheckBox();
            this.txtNoRecordsMessage = new System.Windows.Forms.TextBox();
            this.chkShowCustomNoRecordsMessage = new System.Windows.Forms.CheckBox();
            this.chkAllowColumnResizing = new System.Windows.Forms.CheckBox();
            this.chkHideErrorsandWarnings = new System.Windows.Forms.CheckBox();
            this.chkAutoScrolltoNewAlarms = new System.Windows.Forms.CheckBox();
            this.chkQueryOnStartup = new System.Windows.Forms.CheckBox();
            this.chkShowStatusBar = new System.Windows.Forms.CheckBox();
            this.chkShowGrid = new System.Windows.Forms.CheckBox();
            this.chkShowHeading = new System.Windows.Forms.CheckBox();
            this.chkShowContextMenu = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cmbRowSelection = new System.Windows.Forms.ComboBox();
            this.lblResources = new System.Windows.Forms.ListBox();
            this.pnlContextMenu = new System.Windows.Forms.Panel();
            this.checkBox16 = new System.Windows.Forms.CheckBox();
            this.checkBox17 = new System.Windows.Forms.CheckBox();
            this.checkBox12 = new System.Windows.Forms.CheckBox();
            this.checkBox13 = new System.Windows.Forms.CheckBox();
            this.checkBox11 = new System.Windows.Forms.CheckBox();
            this.checkBox10 = new System.Windows.Forms.CheckBox();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.lstUnshelve = new System.Windows.Forms.ListView();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.lstShelve = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.panel6 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.textBoxSaveUserQNF = new ElleLix.AlarmGrid.UI.CommonControl.TextBoxControl();
            this.txtToPriority = new ElleLix.AlarmGrid.UI.CommonControl.TextBoxControl();
            this.txtFromPriority = new ElleLix.AlarmGrid.UI.CommonControl.TextBoxControl();
            this.QueryNFiltersConflictResolutionBox = new System.Windows.Forms.GroupBox();
            this.chkOverwritedesigntimequeriesNfilters = new System.Windows.Forms.CheckBox();
            this.chkSaveUserQueriesNFilters = new System.Windows.Forms.CheckBox();
            this.chkDisableQueryFilterFileButtons = new System.Windows.Forms.CheckBox();
            this.chkRequiredShelveSignature = new System.Windows.Forms.CheckBox();
            this.lblToPriority = new System.Windows.Forms.Label();
            this.lblFromPriority = new System.Windows.Forms.Label();
            this.chkRequiresACKSignature = new System.Windows.Forms.CheckBox();
            this.txtSeconds = new ElleLix.AlarmGrid.UI.CommonControl.TextBoxControl();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.pnlContextMenu.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.QueryNFiltersConflictResolutionBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // lstAct
            // 
            this.lstAct.CheckBoxes = true;
            this.lstAct.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            resources.ApplyResources(this.lstAct, "lstAct");
            this.lstAct.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstAct.Name = "lstAct";
            this.lstAct.UseCompatibleStateImageBehavior = false;
            this.lstAct.View = System.Windows.Forms.View.Details;
            this.lstAct.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstAct_ItemChecked);
            this.lstAct.EnabledChanged += new System.EventHandler(this.lstAct_EnabledChanged);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // lblPageName
            // 
            resources.ApplyResources(this.lblPageName, "lblPageName");
            this.lblPageName.Name = "lblPageName";
            // 
            // chkAutoResumeAfter
            // 
            resources.ApplyResources(this.chkAutoResumeAfter, "chkAutoResumeAfter");
            this.chkAutoResumeAfter.Name = "chkAutoResumeAfter";
            this.chkAutoResumeAfter.UseVisualStyleBackColor = true;
            this.chkAutoResumeAfter.CheckedChanged += new System.EventHandler(this.chkAutoResumeAfter_CheckedChanged);
            // 
            // columnHeader4
            // 
            resources.ApplyResources(this.columnHeader4, "columnHeader4");
            // 
            // columnHeader3
            // 
            resources.ApplyResources(this.columnHeader3, "columnHeader3");
            // 
            // lstHide
            // 
            this.lstHide.CheckBoxes = true;
            this.lstHide.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader3});
            resources.ApplyResources(this.lstHide, "lstHide");
            this.lstHide.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstHide.Name = "lstHide";
            this.lstHide.UseCompatibleStateImageBehavior = false;
            this.lstHide.View = System.Windows.Forms.View.Details;
            this.lstHide.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstHide_ItemChecked);
            this.lstHide.EnabledChanged += new System.EventHandler(this.lstHide_EnabledChanged);
            // 
            // chkEnableRetainHidden
            // 
            resources.ApplyResources(this.chkEnableRetainHidden, "chkEnableRetainHidden");
            this.chkEnableRetainHidden.Name = "chkEnableRetainHidden";
            this.chkEnableRetainHidden.UseVisualStyleBackColor = true;
            // 
            // txtNoRecordsMessage
            // 
            resources.ApplyResources(this.txtNoRecordsMessage, "txtNoRecordsMessage");
            this.txtNoRecordsMessage.Name = "txtNoRecordsMessage";
            // 
            // chkShowCustomNoRecordsMessage
            // 
            resources.ApplyResources(this.chkShowCustomNoRecordsMessage, "chkShowCustomNoRecordsMessage");
            this.chkShowCustomNoRecordsMessage.Name = "chkShowCustomNoRecordsMessage";
            this.chkShowCustomNoRecordsMessage.UseVisualStyleBackColor = true;
            this.chkShowCustomNoRecordsMessage.CheckedChanged += new System.EventHandler(this.chkShowCustomNoRecordsMessage_CheckedChanged);
            // 
            // chkAllowColumnResizing
            // 
            resources.ApplyResources(this.chkAllowColumnResizing, "chkAllowColumnResizing");
            this.chkAllowColumnResizing.Checked = true;
            this.chkAllowColumnResizing.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkAllowColumnResizing.Name = "chkAllowColumnResizing";
            this.chkAllowColumnResizing.UseVisualStyleBackColor = true;
            // 
            // chkHideErrorsandWarnings
            // 
            resources.ApplyResources(this.chkHideErrorsandWarnings, "chkHideErrorsandWarnings");
            this.chkHideErrorsandWarnings.Name = "chkHideErrorsandWarnings";
            this.chkHideErrorsandWarnings.UseVisualStyleBackColor = true;
            // 
            // chkAutoScrolltoNewAlarms
            // 
            resources.ApplyResources(this.chkAutoScrolltoNewAlarms, "chkAutoScrolltoNewAlarms");
            this.chkAutoScrolltoNewAlarms.Name = "chkAutoScrolltoNewAlarms";
            this.chkAutoScrolltoNewAlarms.UseVisualStyleBackColor = true;
            // 
            // chkQueryOnStartup
            // 
            resources.ApplyResources(this.chkQueryOnStartup, "chkQueryOnStartup");
            this.chkQueryOnStartup.Checked = true;
            this.chkQueryOnStartup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkQueryOnStartup.Name = "chkQueryOnStartup";
            this.chkQueryOnStartup.UseVisualStyleBackColor = true;
            // 
            // chkShowStatusBar
            // 
            resources.ApplyResources(this.chkShowStatusBar, "chkShowStatusBar");
            this.chkShowStatusBar.Checked = true;
            this.chkShowStatusBar.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowStatusBar.Name = "chkShowStatusBar";
            this.chkShowStatusBar.UseVisualStyleBackColor = true;
            // 
            // chkShowGrid
            // 
            resources.ApplyResources(this.chkShowGrid, "chkShowGrid");
            this.chkShowGrid.Name = "chkShowGrid";
            this.chkShowGrid.UseVisualStyleBackColor = true;
            this.chkShowGrid.CheckedChanged += new System.EventHandler(this.chkShowGrid_CheckedChanged);
            // 
            // chkShowHeading
            // 
            resources.ApplyResources(this.chkShowHeading, "chkShowHeading");
            this.chkShowHeading.Checked = true;
            this.chkShowHeading.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowHeading.Name = "chkShowHeading";
            this.chkShowHeading.UseVisualStyleBackColor = true;
            this.chkShowHeading.CheckedChanged += new System.EventHandler(this.chkShowHeading_CheckedChanged);
            // 
            // chkShowContextMenu
            // 
            resources.ApplyResources(this.chkShowContextMenu, "chkShowContextMenu");
            this.chkShowContextMenu.Checked = true;
            this.chkShowContextMenu.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowContextMenu.Name = "chkShowContextMenu";
            this.chkShowContextMenu.UseVisualStyleBackColor = true;
            this.chkShowContextMenu.CheckedChanged += new System.EventHandler(this.chkShowContextMenu_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cmbRowSelection
            // 
            this.cmbRowSelection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbRowSelection.FormattingEnabled = true;
            this.cmbRowSelection.Items.AddRange(new object[] {
            resources.GetString("cmbRowSelection.Items"),
            resources.GetString("cmbRowSelection.Items1"),
            resources.GetString("cmbRowSelection.Items2")});
            resources.ApplyResources(this.cmbRowSelection, "cmbRowSelection");
            this.cmbRowSelection.Name = "cmbRowSelection";
            // 
            // lblResources
            // 
            this.lblResources.FormattingEnabled = true;
            this.lblResources.Items.AddRange(new object[] {
            resources.GetString("lblResources.Items"),
            resources.GetString("lblResources.Items1"),
            resources.GetString("lblResources.Items2"),
            resources.GetString("lblResources.Items3"),
            resources.GetString("lblResources.Items4"),
            resources.GetString("lblResources.Items5"),
            resources.GetString("lblResources.Items6"),
            resources.GetString("lblResources.Items7"),
            resources.GetString("lblResources.Items8"),
            resources.GetString("lblResources.Items9"),
            resources.GetString("lblResources.Items10"),
            resources.GetString("lblResources.Items11"),
            resources.GetString("lblResources.Items12"),
            resources.GetString("lblResources.Items13"),
            resources.GetString("lblResources.Items14"),
            resources.GetString("lblResources.Items15"),
            resources.GetString("lblResources.Items16"),
            resources.GetString("lblResources.Items17"),
            resources.GetString("lblResources.Items18"),
            resources.GetString("lblResources.Items19"),
            resources.GetString("lblResources.Items20"),
            resources.GetString("lblResources.Items21"),
            resources.GetString("lblResources.Items22"),
            resources.GetString("lblResources.Items23"),
            resources.GetString("lblResources.Items24"),
            resources.GetString("lblResources.Items25"),
            resources.GetString("lblResources.Items26"),
            resources.GetString("lblResources.Items27"),
            resources.GetString("lblResources.Items28"),
            resources.GetString("lblResources.Items29"),
            resources.GetString("lblResources.Items30"),
            resources.GetString("lblResources.Items31"),
            resources.GetString("lblResources.Items32"),
            resources.GetString("lblResources.Items33"),
            resources.GetString("lblResources.Items34"),
            resources.GetString("lblResources.Items35"),
            resources.GetString("lblResources.Items36"),
            resources.GetString("lblResources.Items37"),
            resources.GetString("lblResources.Items38"),
            resources.GetString("lblResources.Items39")});
            resources.ApplyResources(this.lblResources, "lblResources");
            this.lblResources.Name = "lblResources";
            // 
            // pnlContextMenu
            // 
            resources.ApplyResources(this.pnlContextMenu, "pnlContextMenu");
            this.pnlContextMenu.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlContextMenu.Controls.Add(this.checkBox16);
            this.pnlContextMenu.Controls.Add(this.checkBox17);
            this.pnlContextMenu.Controls.Add(this.checkBox12);
            this.pnlContextMenu.Controls.Add(this.checkBox13);
            this.pnlContextMenu.Controls.Add(this.checkBox11);
            this.pnlContextMenu.Controls.Add(this.checkBox10);
            this.pnlContextMenu.Controls.Add(this.lblResources);
            this.pnlContextMenu.Controls.Add(this.checkBox9);
            this.pnlContextMenu.Controls.Add(this.checkBox8);
            this.pnlContextMenu.Controls.Add(this.checkBox7);
            this.pnlContextMenu.Controls.Add(this.checkBox6);
            this.pnlContextMenu.Controls.Add(this.checkBox5);
            this.pnlContextMenu.Controls.Add(this.checkBox4);
            this.pnlContextMenu.Controls.Add(this.checkBox3);
            this.pnlContextMenu.Controls.Add(this.checkBox2);
            this.pnlContextMenu.Controls.Add(this.checkBox1);
            this.pnlContextMenu.Name = "pnlContextMenu";
            // 
            // checkBox16
            // 
            resources.ApplyResources(this.checkBox16, "checkBox16");
            this.checkBox16.Name = "checkBox16";
            this.checkBox16.UseVisualStyleBackColor = true;
            // 
            // checkBox17
            // 
            resources.ApplyResources(this.checkBox17, "checkBox17");
            this.checkBox17.Name = "checkBox17";
            this.checkBox17.UseVisualStyleBackColor = true;
            this.checkBox17.CheckedChanged += new System.EventHandler(this.checkBox17_CheckedChanged);
            // 
            // checkBox12
            // 
            resources.ApplyResources(this.checkBox12, "checkBox12");
            this.checkBox12.Name = "checkBox12";
            this.checkBox12.UseVisualStyleBackColor = true;
            // 
            // checkBox13
            // 
            resources.ApplyResources(this.checkBox13, "checkBox13");
            this.checkBox13.Name = "checkBox13";
            this.checkBox13.UseVisualStyleBackColor = true;
            this.checkBox13.CheckedChanged += new System.EventHandler(this.checkBox13_CheckedChanged);
            // 
            // checkBox11
            // 
            resources.ApplyResources(this.checkBox11, "checkBox11");
            this.checkBox11.Name = "checkBox11";
            this.checkBox11.UseVisualStyleBackColor = true;
            // 
            // checkBox10
            // 
            resources.ApplyResources(this.checkBox10, "checkBox10");
            this.checkBox10.Name = "checkBox10";
            this.checkBox10.UseVisualStyleBackColor = true;
            // 
            // checkBox9
            // 
            resources.ApplyResources(this.checkBox9, "checkBox9");
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.UseVisualStyleBackColor = true;
            // 
            // checkBox8
            // 
            resources.ApplyResources(this.checkBox8, "checkBox8");
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.UseVisualStyleBackColor = true;
            // 
            // checkBox7
            // 
            resources.ApplyResources(this.checkBox7, "checkBox7");
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.UseVisualStyleBackColor = true;
            // 
            // checkBox6
            // 
            resources.ApplyResources(this.checkBox6, "checkBox6");
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.UseVisualStyleBackColor = true;
            // 
            // checkBox5
            // 
            resources.ApplyResources(this.checkBox5, "checkBox5");
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.UseVisualStyleBackColor = true;
            // 
            // checkBox4
            // 
            resources.ApplyResources(this.checkBox4, "checkBox4");
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.UseVisualStyleBackColor = true;
            this.checkBox4.CheckedChanged += new System.EventHandler(this.checkBox4_CheckedChanged);
            // 
            // checkBox3
            // 
            resources.ApplyResources(this.checkBox3, "checkBox3");
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.UseVisualStyleBackColor = true;
            // 
            // checkBox2
            // 
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // checkBox1
            // 
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pnlContextMenu);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.panel4);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panel5
            // 
            resources.ApplyResources(this.panel5, "panel5");
            this.panel5.Controls.Add(this.lstHide);
            this.panel5.Controls.Add(this.lstUnshelve);
            this.panel5.Controls.Add(this.lstShelve);
            this.panel5.Controls.Add(this.lstAct);
            this.panel5.Controls.Add(this.panel6);
            this.panel5.Name = "panel5";
            // 
            // lstUnshelve
            // 
            this.lstUnshelve.CheckBoxes = true;
            this.lstUnshelve.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader5});
            resources.ApplyResources(this.lstUnshelve, "lstUnshelve");
            this.lstUnshelve.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstUnshelve.Name = "lstUnshelve";
            this.lstUnshelve.UseCompatibleStateImageBehavior = false;
            this.lstUnshelve.View = System.Windows.Forms.View.Details;
            this.lstUnshelve.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstUnshelve_ItemChecked);
            this.lstUnshelve.EnabledChanged += new System.EventHandler(this.lstUnshelve_EnabledChanged);
            // 
            // columnHeader5
            // 
            resources.ApplyResources(this.columnHeader5, "columnHeader5");
            // 
            // lstShelve
            // 
            this.lstShelve.CheckBoxes = true;
            this.lstShelve.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            resources.ApplyResources(this.lstShelve, "lstShelve");
            this.lstShelve.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lstShelve.Name = "lstShelve";
            this.lstShelve.UseCompatibleStateImageBehavior = false;
            this.lstShelve.View = System.Windows.Forms.View.Details;
            this.lstShelve.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lstShelve_ItemChecked);
            this.lstShelve.EnabledChanged += new System.EventHandler(this.lstShelve_EnabledChanged);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // panel6
            // 
            resources.ApplyResources(this.panel6, "panel6");
            this.panel6.Name = "panel6";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.chkShowContextMenu);
            resources.ApplyResources(this.panel4, "panel4");
            this.panel4.Name = "panel4";
            // 
            // panel2
            // 
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Controls.Add(this.textBoxSaveUserQNF);
            this.panel2.Controls.Add(this.txtToPriority);
            this.panel2.Controls.Add(this.txtFromPriority);
            this.panel2.Controls.Add(this.QueryNFiltersConflictResolutionBox);
            this.panel2.Controls.Add(this.chkSaveUserQueriesNFilters);
            this.panel2.Controls.Add(this.chkDisableQueryFilterFileButtons);
            this.panel2.Controls.Add(this.chkRequiredShelveSignature);
            this.panel2.Controls.Add(this.lblToPriority);
            this.panel2.Controls.Add(this.lblFromPriority);
            this.panel2.Controls.Add(this.chkRequiresACKSignature);
            this.panel2.Controls.Add(this.cmbRowSelection);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.txtSeconds);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.lblPageName);
            this.panel2.Controls.Add(this.chkAutoResumeAfter);
            this.panel2.Controls.Add(this.chkEnableRetainHidden);
            this.panel2.Controls.Add(this.txtNoRecordsMessage);
            this.panel2.Controls.Add(this.chkShowCustomNoRecordsMessage);
            this.panel2.Controls.Add(this.chkAllowColumnResizing);
            this.panel2.Controls.Add(this.chkHideErrorsandWarnings);
            this.panel2.Controls.Add(this.chkAutoScrolltoNewAlarms);
            this.panel2.Controls.Add(this.chkQueryOnStartup);
            this.panel2.Controls.Add(this.chkShowStatusBar);
            this.panel2.Controls.Add(this.chkShowGrid);
            this.panel2.Controls.Add(this.chkShowHeading);
            this.panel2.Name = "panel2";
            // 
            // textBoxSaveUserQNF
            // 
            resources.ApplyResources(this.textBoxSaveUserQNF, "textBoxSaveUserQNF");
            this.textBoxSaveUserQNF.InputType = ElleLix.AlarmGrid.UI.CommonControl.TextBoxControl.Input_Type.TEXT;
            this.textBoxSaveUserQNF.Name = "textBoxSaveUserQNF";
            // 
            // txtToPriority
            // 
            resources.ApplyResources(this.txtToPriority, "txtToPriority");
            this.txtToPriority.InputType = ElleLix.AlarmGrid.UI.CommonControl.TextBoxControl.Input_Type.INT;
            this.txtToPriority.Name = "txtToPriority";
            // 
            // txtFromPriority
            // 
            resources.ApplyResources(this.txtFromPriority, "txtFromPriority");
            this.txtFromPriority.InputType = ElleLix.AlarmGrid.UI.CommonControl.TextBoxControl.Input_Type.INT;
            this.txtFromPriority.Name = "txtFromPriority";
            // 
            // QueryNFiltersConflictResolutionBox
            // 
            this.QueryNFiltersConflictResolutionBox.Controls.Add(this.chkOverwritedesigntimequeriesNfilters);
            resources.ApplyResources(this.QueryNFiltersConflictResolutionBox, "QueryNFiltersConflictResolutionBox");
            this.QueryNFiltersConflictResolutionBox.Name = "QueryNFiltersConflictResolutionBox";
            this.QueryNFiltersConflictResolutionBox.TabStop = false;
            // 
            // chkOverwritedesigntimequeriesNfilters
            // 
            resources.ApplyResources(this.chkOverwritedesigntimequeriesNfilters, "chkOverwritedesigntimequeriesNfilters");
            this.chkOverwritedesigntimequeriesNfilters.Name = "chkOverwritedesigntimequeriesNfilters";
            this.chkOverwritedesigntimequeriesNfilters.UseVisualStyleBackColor = true;
            // 
            // chkSaveUserQueriesNFilters
            // 
            resources.ApplyResources(this.chkSaveUserQueriesNFilters, "chkSaveUserQueriesNFilters");
            this.chkSaveUserQueriesNFilters.Name = "chkSaveUserQueriesNFilters";
            this.chkSaveUserQueriesNFilters.UseVisualStyleBackColor = true;
            this.chkSaveUserQueriesNFilters.CheckedChanged += new System.EventHandler(this.chkSaveUserQueriesNFilters_CheckedChanged);
            // 
            // chkDisableQueryFilterFileButtons
            // 
            resources.ApplyResources(this.chkDisableQueryFilterFileButtons, "chkDisableQueryFilterFileButtons");
            this.chkDisableQueryFilterFileButtons.Name = "chkDisableQueryFilterFileButtons";
            this.chkDisableQueryFilterFileButtons.UseVisualStyleBackColor = true;
            this.chkDisableQueryFilterFileButtons.CheckedChanged += new System.EventHandler(this.chkDisableQueryFilterFileButtons_CheckedChanged);
            // 
            // chkRequiredShelveSignature
            // 
            resources.ApplyResources(this.chkRequiredShelveSignature, "chkRequiredShelveSignature");
            this.chkRequiredShelveSignature.Name = "chkRequiredShelveSignature";
            this.chkRequiredShelveSignature.UseVisualStyleBackColor = true;
            // 
            // lblToPriority
            // 
            resources.ApplyResources(this.lblToPriority, "lblToPriority");
            this.lblToPriority.Name = "lblToPriority";
            // 
            // lblFromPriority
            // 
            resources.ApplyResources(this.lblFromPriority, "lblFromPriority");
            this.lblFromPriority.Name = "lblFromPriority";
            // 
            // chkRequiresACKSignature
            // 
            resources.ApplyResources(this.chkRequiresACKSignature, "chkRequiresACKSignature");
            this.chkRequiresACKSignature.Name = "chkRequiresACKSignature";
            this.chkRequiresACKSignature.UseVisualStyleBackColor = true;
            this.chkRequiresACKSignature.CheckedChanged += new System.EventHandler(this.chkRequiresACKSignature_CheckedChanged);
            // 
            // txtSeconds
            // 
            resources.ApplyResources(this.txtSeconds, "txtSeconds");
            this.txtSeconds.InputType = ElleLix.AlarmGrid.UI.CommonControl.TextBoxControl.Input_Type.INT;
            this.txtSeconds.Name = "txtSeconds";
            // 
            // panel3
            // 
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel8
            // 
            resources.ApplyResources(this.panel8, "panel8");
            this.panel8.Name = "panel8";
            // 
            // RuntimeBehaviorControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel8);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel3);
            this.Name = "RuntimeBehaviorControl";
            this.Load += new System.EventHandler(this.RuntimeBehaviorControl_Load);
            this.pnlContextMenu.ResumeLayout(false);
            this.pnlContextMenu.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.QueryNFiltersConflictResolutionBox.ResumeLayout(false);
            this.QueryNFiltersConflictResolutionBox.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Ack command list. Its Tag holds the bool last passed to AckOtherCheckedChange, which,
        /// together with pnlContextMenu.Enabled, decides whether the list may be enabled.
        /// </summary>
        private System.Windows.Forms.ListView lstAct;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblPageName;
        private System.Windows.Forms.CheckBox chkAutoResumeAfter;
        private System.Windows.Forms.ColumnHeader columnHeader4;
        /// <summary>
        /// Shelve command list, gated by checkBox13 through its Tag in the same way.
        /// </summary>
        private System.Windows.Forms.ListView lstShelve;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.ListView lstUnshelve;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        /// <summary>
        /// Hide command list, gated by checkBox4 through its Tag in the same way.
        /// </summary>
        private System.Windows.Forms.ListView lstHide;
        private System.Windows.Forms.CheckBox chkEnableRetainHidden;
        private System.Windows.Forms.TextBox txtNoRecordsMessage;
        private System.Windows.Forms.CheckBox chkShowCustomNoRecordsMessage;
        private System.Windows.Forms.CheckBox chkAllowColumnResizing;
        private System.Windows.Forms.CheckBox chkHideErrorsandWarnings;
        private System.Windows.Forms.CheckBox chkAutoScrolltoNewAlarms;
        private System.Windows.Forms.CheckBox chkQueryOnStartup;
        private System.Windows.Forms.CheckBox chkShowStatusBar;
        private System.Windows.Forms.CheckBox chkShowGrid;
        private System.Windows.Forms.CheckBox chkShowHeading;
        private System.Windows.Forms.CheckBox chkShowContextMenu;
        /// <summary>
        /// Auto-resume seconds as text; it is parsed with int.Parse in the validation methods and
        /// with Int32.Parse when saving.
        /// </summary>
        private TextBoxControl txtSeconds;
        /// <summary>
        /// The forty items built in InitListViewItems; listViewItemN shows lblResources item N-1,
        /// and its Tag names a ContextMenu property.
        /// </summary>
        private System.Windows.Forms.ListViewItem listViewItem1;
        private System.Windows.Forms.ListViewItem listViewItem2;
        private System.Windows.Forms.ListViewItem listViewItem3;
        private System.Windows.Forms.ListViewItem listViewItem4;
        private System.Windows.Forms.ListViewItem listViewItem5;
        private System.Windows.Forms.ListViewItem listViewItem6;
        private System.Windows.Forms.ListViewItem listViewItem7;
        private System.Windows.Forms.ListViewItem listViewItem8;
        private System.Windows.Forms.ListViewItem listViewItem9;
        private System.Windows.Forms.ListViewItem listViewItem10;
        private System.Windows.Forms.ListViewItem listViewItem11;
        private System.Windows.Forms.ListViewItem listViewItem12;
        private System.Windows.Forms.ListViewItem listViewItem13;
        private System.Windows.Forms.ListViewItem listViewItem14;
        private System.Windows.Forms.ListViewItem listViewItem15;
        private System.Windows.Forms.ListViewItem listViewItem16;
        private System.Windows.Forms.ListViewItem listViewItem17;
        private System.Windows.Forms.ListViewItem listViewItem18;
        private System.Windows.Forms.ListViewItem listViewItem19;
        private System.Windows.Forms.ListViewItem listViewItem20;
        private System.Windows.Forms.ListViewItem listViewItem21;
        private System.Windows.Forms.ListViewItem listViewItem22;
        private System.Windows.Forms.ListViewItem listViewItem23;
        private System.Windows.Forms.ListViewItem listViewItem24;
        private System.Windows.Forms.ListViewItem listViewItem25;
        private System.Windows.Forms.ListViewItem listViewItem26;
        private System.Windows.Forms.ListViewItem listViewItem27;
        private System.Windows.Forms.ListViewItem listViewItem28;
        private System.Windows.Forms.ListViewItem listViewItem29;
        private System.Windows.Forms.ListViewItem listViewItem30;
        private System.Windows.Forms.ListViewItem listViewItem31;
        private System.Windows.Forms.ListViewItem listViewItem32;
        private System.Windows.Forms.ListViewItem listViewItem33;
        private System.Windows.Forms.ListViewItem listViewItem34;
        private System.Windows.Forms.ListViewItem listViewItem35;
        private System.Windows.Forms.ListViewItem listViewItem36;
        private System.Windows.Forms.ListViewItem listViewItem37;
        private System.Windows.Forms.ListViewItem listViewItem38;
        private System.Windows.Forms.ListViewItem listViewItem39;
        private System.Windows.Forms.ListViewItem listViewItem40;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Its item order must match ROW_SELECTION_NO, ROW_SELECTION_SINGLE and
        /// ROW_SELECTION_MULTIPLE.
        /// </summary>
        private System.Windows.Forms.ComboBox cmbRowSelection;
        /// <summary>
        /// List box used as an indexed string table for item and check box captions; it is also one
        /// of pnlContextMenu's controls.
        /// </summary>
        private System.Windows.Forms.ListBox lblResources;
        /// <summary>
        /// Holds the fifteen menu check boxes plus lblResources. Its Enabled state takes part in
        /// each list's enable rule, and its control count guards the keep-one-checked handlers.
        /// </summary>
        private System.Windows.Forms.Panel pnlContextMenu;
        private System.Windows.Forms.CheckBox checkBox11;
        private System.Windows.Forms.CheckBox checkBox10;
        private System.Windows.Forms.CheckBox checkBox9;
        private System.Windows.Forms.CheckBox checkBox8;
        private System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label lblToPriority;
        private System.Windows.Forms.Label lblFromPriority;
        private System.Windows.Forms.CheckBox chkRequiresACKSignature;
        private System.Windows.Forms.CheckBox checkBox16;
        private System.Windows.Forms.CheckBox checkBox17;
        private System.Windows.Forms.CheckBox checkBox12;
        private System.Windows.Forms.CheckBox checkBox13;
        private System.Windows.Forms.CheckBox chkRequiredShelveSignature;
        /// <summary>
        /// Writes its value to the grid as soon as it changes; Cancel restores the copy kept in
        /// m_DisableFileBrowsing.
        /// </summary>
        private System.Windows.Forms.CheckBox chkDisableQueryFilterFileButtons;
        private System.Windows.Forms.CheckBox chkSaveUserQueriesNFilters;
        private System.Windows.Forms.GroupBox QueryNFiltersConflictResolutionBox;
        /// <summary>
        /// Acknowledgement-signature priority bounds. Both must parse as integers for Validate's
        /// last rule and for SaveData, and a From above To is saved as 1 to 999.
        /// </summary>
        private TextBoxControl txtToPriority;
        private TextBoxControl txtFromPriority;
        private System.Windows.Forms.CheckBox chkOverwritedesigntimequeriesNfilters;
        private TextBoxControl textBoxSaveUserQNF;
    }
}
