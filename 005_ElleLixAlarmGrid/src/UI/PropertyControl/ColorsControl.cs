/*
 * Edits the colors of an AlarmClient on a property page. ColorBox buttons hold the grid, heading,
 * window, return, event and shelve colors. A five-column grid lists priority ranges for
 * acknowledged, unacknowledged and flashing alarms, with TrueTableColorBox overlays showing their
 * text and background colors. LoadData needs the client to be set: it copies the ranges, fills the
 * buttons, rebuilds the rows through AddRow, then applies the checkbox and button states. Editing
 * an acknowledged From Pri cascades the boundary to neighbouring and matching rows. SaveData
 * validates every row, then copies the buttons and overlays into a ColorsProperty that it assigns
 * back to the client.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.Visualization.GraphicLibraryPublic;
using ElleLix.AlarmGrid.Entity;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.Entity.Configuration;
using ElleLix.AlarmGrid.Common.CommEntity;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    /// <summary>
    /// Provide a control of color
    /// </summary>
    internal partial class ColorsControl : UserControl, IBaseControl, ICustomConfigurationControl
    {

        /// <summary>
        /// List of DataGridView for foreground
        /// </summary>
        private List<CommonControl.TrueTableColorBox> m_ForTextBoxList = new List<ElleLix.AlarmGrid.UI.CommonControl.TrueTableColorBox>();     

        /// <summary>
        /// List of DataGridView for background
        /// </summary>
        private List<CommonControl.TrueTableColorBox> m_BackTextBoxList = new List<ElleLix.AlarmGrid.UI.CommonControl.TrueTableColorBox>();

        #region Constants
        /// <summary>
        /// Column Index of alarm state
        /// </summary>
        private const int ColumnState = 0;

        /// <summary>
        /// Column index of From Cloumn
        /// </summary>
        private const int ColumnFrom = 1;

        /// <summary>
        /// Column index of To Cloumn
        /// </summary>
        private const int ColumnTo = 2;

        /// <summary>
        /// Column index of Foreground Cloumn
        /// </summary>
        private const int ColumnText = 3;

        /// <summary>
        /// Column index of Background Cloumn
        /// </summary>
        private const int ColumnBack = 4;

        /// <summary>
        /// Row Index end of Flash Alarm
        /// </summary>
        private const int RowFlash8 = 8;

        /// <summary>
        /// Row Index middle of Flash Alarm
        /// </summary>
        private const int RowFlash9 = 9;

        /// <summary>
        /// Row Index end of Flash Alarm
        /// </summary>
        private const int RowFlash10 = 10;

        /// <summary>
        /// Index of end row in flash
        /// </summary>
        private const int RowFlash11 = 11;

        /// <summary>
        /// Flsat ButtonColor row hight
        /// </summary>
        private const int ROW_HEIGHT = 24;

        #endregion

        #region Private field
        /// <summary>
        /// Range between From Pri and To Pri
        /// </summary>
        private int[] m_Range = new int[4];

        /// <summary>
        /// the control of Color attribute; 
        /// </summary>
        private ColorsProperty m_ColorsProperty = new ColorsProperty();

        /// <summary>
        /// The VisualStyleState of the Application
        /// </summary>
        private VisualStyleState m_VisualStyleState = VisualStyleState.NoneEnabled;

        /// <summary>
        /// Store the result of validation.
        /// </summary>
        private bool m_ValidationResult = true;

        /// <summary>
        /// Store the error message when validate item.
        /// </summary>
        private string m_errormsg = string.Empty; 

        /// <summary>
        /// AlarmControlGrid Control instance
        /// </summary>
        private AlarmClient m_gridControl = null;

        /// <summary>
        /// Value reported by the HasErrors property; starts as false.
        /// </summary>
        private bool m_haserror = false;
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor of ColorControl.
        /// </summary>
        public ColorsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor of ColorControl with params.
        /// </summary>
        /// <param name="alarmControlGrid">AlarmControlGrid control instance.</param>
        public ColorsControl(AlarmClient alarmControlGrid)
        {
            // The client is stored before InitializeComponent. The parameterless constructor
            // leaves it null until GridControl is set, and LoadData throws while it is null.
            m_gridControl = alarmControlGrid;
            InitializeComponent();
        }

        #endregion

        #region Events

        /// <summary>
        /// When ColorsControl is loaded,
        /// the Appliction.VisualStyleState property is set .
        /// </summary>
        /// <param name="sender">Object that send event.</param>
        /// <param name="e">Parameter of event.</param>		
        private void ColorsControl_Load(object sender, EventArgs e)
        {
            // Records the application's visual style state at the moment the control loads.
            m_VisualStyleState = Application.VisualStyleState;
            // Runs the resize logic once, so the grid, its columns and any overlay boxes fit the
            // control's initial size before a real resize event arrives.
            this.ColorsControl_Resize(sender, e);
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Populated data into property page.
        /// </summary>
        public void LoadData()
        {
            // Both checks come before any control is touched, so a missing client or color set
            // leaves the page as it was and surfaces as an AlarmColorException.
            WTSUtil.WriteLog("Color control LoadData");
            if (this.m_gridControl == null)
            {
                throw new Common.Exception.AlarmColorException(Common.Util.StringUtil.GetErrorMessage("ALARM_CONTRILGRID_NULL"));
            }

            if (this.m_gridControl.AlarmColor == null)
            {
                throw new Common.Exception.AlarmColorException("The AlarmColor property of AlarmControlGrid control is null.");
            }
            // Only slots 1 to 3 are copied and slot 0 of m_Range is not used. Each slot k later
            // holds the From Pri of grid row k, the bound that ValidateValues compares against.
            for (int i = 1; i <= 3; i++)
            {
                m_Range[i] = this.m_gridControl.AlarmColor.Range[i];
            }
            // Order matters. Buttons and the checkbox are set first so AddRow can read chkFlash
            // when hiding flash rows. SetControlState runs last because ChangeChkFlash indexes
            // rows 8 to 11 and their overlay boxes, which exist only once the grid is rebuilt.
            LoadColorButton();
            LoadAlarmColorListView();
            SetControlState();
        }

        /// <summary>
        /// Load resource into color control
        /// </summary>
        private void LoadColorButton()
        {
            // Each button's BackColor is loaded straight from the client; that BackColor is the
            // value SaveData later reads back as the chosen color.
            this.btnAlarmControlGridColor.BackColor = this.m_gridControl.GridColor;
            this.btnAlarmControlGridHeadingBackground.BackColor = this.m_gridControl.HeadingColor.BackGround;
            this.btnAlarmControlGridHeadingForeColor.BackColor = this.m_gridControl.HeadingColor.ForeGround;
            this.btnAlarmControlGridWindowColor.BackColor = this.m_gridControl.WindowColor;
            this.btnAlarmReturnBackgound.BackColor = this.m_gridControl.AlarmColor.RTN.BackGround;
            this.btnAlarmReturnForeColor.BackColor = this.m_gridControl.AlarmColor.RTN.ForeGround;
            this.btnEventBackground.BackColor = this.m_gridControl.EventColor.BackGround;
            this.btnEventForeColor.BackColor = this.m_gridControl.EventColor.ForeGround;
            // Setting Checked raises chkFlash_CheckedChanged. On the first load the grid has no
            // rows yet, so that handler returns early.
            this.chkFlash.Checked = this.m_gridControl.FlashUnAckAlarms;
            // The grid and heading buttons are enabled only when the client shows those parts.
            // SetControlState recomputes this afterwards and may use temporary entities instead.
            this.btnAlarmControlGridColor.Enabled = this.m_gridControl.ShowGrid;
            this.btnAlarmControlGridHeadingBackground.Enabled = this.m_gridControl.ShowHeading;
            this.btnAlarmControlGridHeadingForeColor.Enabled = this.m_gridControl.ShowHeading;
            btnAlarmShelveBackgroundColor.BackColor = this.m_gridControl.ShelveColor.BackGround;
            btnAlarmShelveForeColor.BackColor = this.m_gridControl.ShelveColor.ForeGround;
        }

        /// <summary>
        /// Appends one grid row for each entry of property.State from index 1, skipping slot 0, and
        /// pairs each row with a foreground and a background overlay box at the same list index.
        /// The State label is chosen by comparing references with the client's Ack, Unack and Flash
        /// objects, so only those three instances get a label. isEdit decides whether From Pri
        /// stays editable. A null property or State array adds nothing.
        /// </summary>
        private void AddRow(ElleLix.AlarmGrid.UI.Grid.Properties.AlarmColorProperty property, bool isEdit)
        {
            if (property == null || property.State == null)
                return;
            //add row
            for (int i = 1; i < property.State.Length; i++)
            {
                // Rows.Add() returns the index of the new row, and that index is used to fetch the
                // row object just added.
                DataGridViewRow dataGridViewRow = this.lstAlarmProperties.Rows[this.lstAlarmProperties.Rows.Add()];
                if (property == this.m_gridControl.AlarmColor.Ack)
                {
                   dataGridViewRow.Cells[0].Value = this.lblAck.Text;
                }
                else if (property == this.m_gridControl.AlarmColor.Unack)
                {
                    dataGridViewRow.Cells[0].Value = this.lblUnack.Text;
                }
                else if (property == this.m_gridControl.AlarmColor.Flash)
                {
                    dataGridViewRow.Cells[0].Value = this.lblFlash.Text;
                    // Flash rows are added hidden while the flash checkbox is cleared;
                    // ChangeChkFlash shows or hides them later.
                    dataGridViewRow.Visible = this.chkFlash.Checked;
                }
                dataGridViewRow.Cells[0].Selected = false;

                dataGridViewRow.Cells[1].Value = property.FromPri[i];  
                // From Pri is locked and grayed when its value is 1 or when the row belongs to a
                // non-editable state. Unack and flash rows take their bounds from the ack rows
                // through CellValueChanged.
                if (property.FromPri[i] == 1 || !isEdit)
                {
                dataGridViewRow.Cells[1].ReadOnly = true;
                dataGridViewRow.Cells[1].Selected = false;
                    dataGridViewRow.Cells[1].Style.ForeColor = Color.Gray;
                }
                // Typing the cell as int makes non-numeric input fail to parse, which raises
                // lstAlarmProperties_DataError with a FormatException.
                dataGridViewRow.Cells[1].ValueType = typeof(int);

                // To Pri is read-only for the user; lstAlarmProperties_CellValueChanged sets it to
                // the next row's From Pri minus one.
                dataGridViewRow.Cells[2].Value = property.ToPri[i];
                dataGridViewRow.Cells[2].ReadOnly = true;
                dataGridViewRow.Cells[2].Selected = false;
                dataGridViewRow.Cells[2].Style.ForeColor = Color.Gray;
                
                // The fixed 24-pixel row height lets the overlay boxes be placed by row-index
                // arithmetic instead of measuring each row.
                dataGridViewRow.Height = ROW_HEIGHT;
                int cellHeight = ROW_HEIGHT;

                // On a reload, Rows.Clear restarts row indexes at 0 while the overlay boxes stay
                // in the lists. An existing box pair at this index is therefore reused, recolored
                // and shown or hidden, and its position is left to ColorsControl_Resize. Both
                // lists grow together, so checking the foreground list also covers the background
                // one.
                if (this.m_ForTextBoxList.Count >= dataGridViewRow.Index + 1 && this.m_ForTextBoxList[dataGridViewRow.Index] != null)
                {
                    this.m_ForTextBoxList[dataGridViewRow.Index].BackColor = property.ForeGround[i];

                    this.m_BackTextBoxList[dataGridViewRow.Index].BackColor = property.BackGround[i];
                    if (property == this.m_gridControl.AlarmColor.Flash)
                    {
                        this.m_ForTextBoxList[dataGridViewRow.Index].Visible = this.chkFlash.Checked;
                        this.m_BackTextBoxList[dataGridViewRow.Index].Visible = this.chkFlash.Checked;
                    }
                    else
                    {
                        this.m_ForTextBoxList[dataGridViewRow.Index].Visible = true;
                        this.m_BackTextBoxList[dataGridViewRow.Index].Visible = true;
                    }
                }
                else
                {
                    //Text color
                    CommonControl.TrueTableColorBox textColor = new ElleLix.AlarmGrid.UI.CommonControl.TrueTableColorBox();
                    textColor.Visible = false;
                    // Centers the box vertically in its row: header height, plus the rows above,
                    // plus half the spare height, plus one pixel. Example: header 23, row 2 and
                    // box height 16 give 23 + 48 + 4 + 1 = 76.
                    textColor.Top = this.lstAlarmProperties.ColumnHeadersHeight + dataGridViewRow.Index * ROW_HEIGHT + (cellHeight - textColor.Height) / 2 + 1;
                    // The box starts 3 pixels into the Text column, just right of the State, From
                    // and To columns.
                    textColor.Left = dataGridViewRow.Cells[ColumnState].Size.Width + dataGridViewRow.Cells[ColumnFrom].Size.Width + 
                        dataGridViewRow.Cells[ColumnTo].Size.Width + 3;
                    textColor.BackColor = property.ForeGround[i];
                    // Parenting the box to the grid makes its Top and Left relative to the grid,
                    // which matches the header and row arithmetic above.
                    textColor.Parent = this.lstAlarmProperties;
                    this.lstAlarmProperties.Controls.Add(textColor);
                    if (property == this.m_gridControl.AlarmColor.Flash)
                    {
                        textColor.Visible = this.chkFlash.Checked;
                    }
                    else
                    {
                        textColor.Visible = true;
                    }
                    // The box is appended right after its row is added, so in a fresh load its
                    // list index equals dataGridViewRow.Index.
                    m_ForTextBoxList.Add(textColor);

                    //Background color
                    CommonControl.TrueTableColorBox backColor = new ElleLix.AlarmGrid.UI.CommonControl.TrueTableColorBox();
                    backColor.Visible = false;

                    Rectangle rectangle = this.lstAlarmProperties.GetCellDisplayRectangle(ColumnBack, dataGridViewRow.Index, false);
                    backColor.Top = textColor.Top;
                    // The background box sits 4 pixels into the Background column, one pixel more
                    // than the text box offset, and shares the text box's Top.
                    backColor.Left = dataGridViewRow.Cells[ColumnState].Size.Width + dataGridViewRow.Cells[ColumnFrom].Size.Width + 
                        dataGridViewRow.Cells[ColumnTo].Size.Width + dataGridViewRow.Cells[ColumnText].Size.Width + 4;
                    backColor.BackColor = property.BackGround[i];
                    backColor.Parent = this.lstAlarmProperties;
                    this.lstAlarmProperties.Controls.Add(backColor);
                    if (property == this.m_gridControl.AlarmColor.Flash)
                    {
                        backColor.Visible = this.chkFlash.Checked;
                    }
                    else
                    {
                        backColor.Visible = true;
                    }
                    this.m_BackTextBoxList.Add(backColor);
               
                }
            }
                
        }

        /// <summary>
        ///  Set ViewDataGrid value
        /// </summary>
        private void LoadAlarmColorListView()
        {
            // Existing rows are dropped, but the overlay boxes in the two lists survive and are
            // reused by AddRow.
            if (this.lstAlarmProperties.Rows.Count > 0)
            {
                this.lstAlarmProperties.Rows.Clear();
            }

            // Copies the ack ranges into the client's unack and flash ranges before any rows are
            // built, so all three states show the same From and To values; only the ack rows are
            // editable.
            for (int i = 0; i < this.m_gridControl.AlarmColor.Ack.FromPri.Length; i++)
            {
                this.m_gridControl.AlarmColor.Unack.FromPri[i] = this.m_gridControl.AlarmColor.Ack.FromPri[i];
                this.m_gridControl.AlarmColor.Flash.FromPri[i] = this.m_gridControl.AlarmColor.Ack.FromPri[i];
                this.m_gridControl.AlarmColor.Unack.ToPri[i] = this.m_gridControl.AlarmColor.Ack.ToPri[i];
                this.m_gridControl.AlarmColor.Flash.ToPri[i] = this.m_gridControl.AlarmColor.Ack.ToPri[i];
            }

            // Row order is fixed: ack rows first, then unack, then flash. SaveData,
            // CellValueChanged and ChangeChkFlash rely on the offsets 0, 4 and 8 that this order
            // gives with four ranges per state.
            AddRow(this.m_gridControl.AlarmColor.Ack, true);
            AddRow(this.m_gridControl.AlarmColor.Unack, false);
            AddRow(this.m_gridControl.AlarmColor.Flash, false);
        }
        #region Validation
        /// <summary>
        /// Save the data
        /// </summary>
        public void SaveData()
        {
            // An invalid From or To pair in any row stops the save and shows the message that
            // ParseString left in m_errormsg; nothing is assigned to the client in that case.
            if (!this.ValidateItems())
            {
                MessageUtil.DisplayErrorMessage(m_errormsg);
                return;
            }

            // The shelve, heading and event sub-objects are written only when they exist in
            // m_ColorsProperty.
            if (this.m_ColorsProperty.ShelveColor != null)
            {
                this.m_ColorsProperty.ShelveColor.BackGround = this.btnAlarmShelveBackgroundColor.BackColor;
                this.m_ColorsProperty.ShelveColor.ForeGround = this.btnAlarmShelveForeColor.BackColor;
            }
            this.m_ColorsProperty.GridColor = this.btnAlarmControlGridColor.BackColor;
            if (this.m_ColorsProperty.HeadingColor != null)
            {
                this.m_ColorsProperty.HeadingColor.BackGround = this.btnAlarmControlGridHeadingBackground.BackColor;
                this.m_ColorsProperty.HeadingColor.ForeGround = this.btnAlarmControlGridHeadingForeColor.BackColor;
            }
            this.m_ColorsProperty.WindowColor = this.btnAlarmControlGridWindowColor.BackColor;
            this.m_ColorsProperty.AlarmColor.RTN.BackGround = this.btnAlarmReturnBackgound.BackColor;
            this.m_ColorsProperty.AlarmColor.RTN.ForeGround = this.btnAlarmReturnForeColor.BackColor;
            if (this.m_ColorsProperty.EventColor != null)
            {
                this.m_ColorsProperty.EventColor.BackGround = this.btnEventBackground.BackColor;
                this.m_ColorsProperty.EventColor.ForeGround = this.btnEventForeColor.BackColor;
            }
            // Overlay list indexes 0 to 3, 4 to 7 and 8 to 11 map to slots 1 to 4 of the ack,
            // unack and flash arrays. Slot 0 is left as it is, mirroring AddRow starting at 1.
            // Example: m_BackTextBoxList[5] becomes Unack.BackGround[2].
            try
            {
                //Ack,unack, Flash
                for (int i = 0; i < 4; i++)
                {
                    //ack
                    m_ColorsProperty.AlarmColor.Ack.BackGround[i + 1] = m_BackTextBoxList[i].BackColor;
                    m_ColorsProperty.AlarmColor.Ack.ForeGround[i + 1] = m_ForTextBoxList[i].BackColor;
                    // The bounds are parsed from the same cells that ValidateItems has just
                    // accepted as integers; only the ack arrays receive them here.
                    m_ColorsProperty.AlarmColor.Ack.FromPri[i + 1] = int.Parse(lstAlarmProperties.Rows[i].Cells[1].Value.ToString());
                    m_ColorsProperty.AlarmColor.Ack.ToPri[i + 1] = int.Parse(lstAlarmProperties.Rows[i].Cells[2].Value.ToString());
                    // The State label text shown in each row is stored back as well.
                    m_ColorsProperty.AlarmColor.Ack.State[i + 1] = lstAlarmProperties.Rows[i].Cells[0].Value.ToString();
                }

                for (int i = 0; i < 4; i++)
                {
                    //Unack
                    m_ColorsProperty.AlarmColor.Unack.BackGround[i + 1] = m_BackTextBoxList[i + 4].BackColor;
                    m_ColorsProperty.AlarmColor.Unack.ForeGround[i + 1] = m_ForTextBoxList[i + 4].BackColor;
                    m_ColorsProperty.AlarmColor.Unack.State[i + 1] = lstAlarmProperties.Rows[i + 4].Cells[0].Value.ToString();
                }

                for (int i = 0; i < 4; i++)
                {
                    //Flash
                    m_ColorsProperty.AlarmColor.Flash.BackGround[i + 1] = m_BackTextBoxList[i + 8].BackColor;
                    m_ColorsProperty.AlarmColor.Flash.ForeGround[i + 1] = m_ForTextBoxList[i + 8].BackColor;
                    m_ColorsProperty.AlarmColor.Flash.State[i + 1] = lstAlarmProperties.Rows[i + 8].Cells[0].Value.ToString();
                }

                m_ColorsProperty.FlashUnAckAlarms = chkFlash.Checked;

            }
            catch
            {
            }
            // Assigning the whole ColorsProperty is how the edited colors reach the client when
            // Commit runs.
            this.m_gridControl.ColorsProperty = this.m_ColorsProperty;
        }

        /// <summary>
        /// Set descended from Windows.Forms.Form for click event of ColorButton
        /// </summary>
        /// <param name="sender">Object that send event.</param>
        /// <param name="e">Parameter of event.</param>		
        private void ColorButton_Click(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            
            // Seeds the shared dialog with the clicked button's color so the picker opens on the
            // current value. The color it returns becomes the button's BackColor, which SaveData
            // later reads. The sender must be a Button.
            colorDialogCommon.Color = ((Button)sender).BackColor;
            colorDialogCommon.ShowDialog();
            ((System.Windows.Forms.Button)sender).BackColor = colorDialogCommon.Color;

        }

        /// <summary>
        /// Set Color when the Row is selected
        /// </summary>
        /// <param name="sender">Object that send event.</param>
        /// <param name="e">Parameter of event.</param>		
        private void lstAlarmProperties_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
        }

        /// <summary>
        /// Set Color when a cell is clicked
        /// </summary>
        /// <param name="sender">Object that send event.</param>
        /// <param name="e">Parameter of event.</param>		
        private void lstAlarmProperties_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (sender == null)
                return;
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
            {
                // While flashing is off, clicks on flash rows (index 8 and above) are ignored,
                // matching their hidden state.
                if (!this.chkFlash.Checked && e.RowIndex >= 8)
                    return;
                if (lstAlarmProperties.Rows[e.RowIndex].Cells[e.ColumnIndex] is DataGridViewButtonCell)
                {
                    DataGridViewButtonCell cell = lstAlarmProperties.Rows[e.RowIndex].Cells[e.ColumnIndex] as DataGridViewButtonCell;

                    // The dialog opens on the cell's current color. All four style colors are then
                    // set to the chosen color, so the button cell renders as a solid swatch with
                    // no visible text or selection highlight.
                    colorDialogCommon.Color = cell.Style.BackColor;
                    colorDialogCommon.ShowDialog();
                    cell.Style.BackColor = colorDialogCommon.Color;
                    cell.Style.ForeColor = colorDialogCommon.Color;
                    cell.Style.SelectionBackColor = colorDialogCommon.Color;
                    cell.Style.SelectionForeColor = colorDialogCommon.Color;
                }
            }
        }

        /// <summary>
        /// Set From Pri and To Pri Columns.
        /// </summary>
        /// <param name="sender">Object that send event.</param>
        /// <param name="e">Parameter of event.</param>		
        private void lstAlarmProperties_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (sender == null)
                return;

            // Only the From Pri cells of ack rows 1 to 3 react. Row 0 is excluded, and rows 4 and
            // above receive the propagated copies, so the writes made below into those rows do not
            // cascade again.
            if (e.RowIndex >= 1 && e.RowIndex <= 3 && e.ColumnIndex == 1)
            {          
                int result;
                // A value that is not an integer is left in the cell and nothing is propagated.
                if (!StringUtil.IsInteger(this.lstAlarmProperties.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString(), out result))
                {
                    return;
                }
                else
                {
                    if (ValidateValues(e.RowIndex, result))
                    {
                        // The previous row's To Pri becomes the new bound minus one, which keeps
                        // the ranges contiguous. Example: typing 50 in row 2 sets the To Pri of
                        // row 1 to 49 and m_Range[2] to 50.
                        this.lstAlarmProperties.Rows[e.RowIndex - 1].Cells[e.ColumnIndex + 1].Value = result - 1;
                        this.m_Range[e.RowIndex] = result;
                    }
                    else
                    {
                        // A rejected value is replaced by the last accepted bound from m_Range.
                        // That write raises CellValueChanged again, this time with the stored
                        // value.
                        this.lstAlarmProperties.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = this.m_Range[e.RowIndex];
                        return;
                    }
                }
                // The same edit is mirrored into the unack block, 4 rows down, and the flash
                // block, 8 rows down, each with its previous row's To Pri. Example: setting row 2
                // to 50 also sets row 6 From to 50 and row 5 To to 49, then row 10 From to 50 and
                // row 9 To to 49.
                if (e.RowIndex + 4 <= this.lstAlarmProperties.Rows.Count)
                {
                    this.lstAlarmProperties.Rows[e.RowIndex + 4].Cells[e.ColumnIndex].Value = result.ToString();                    
                    this.lstAlarmProperties.Rows[e.RowIndex + 3].Cells[e.ColumnIndex + 1].Value = result - 1;
                }
                if (e.RowIndex + 8 <= this.lstAlarmProperties.Rows.Count)
                {
                    this.lstAlarmProperties.Rows[e.RowIndex + 8].Cells[e.ColumnIndex].Value = result.ToString();                    
                    this.lstAlarmProperties.Rows[e.RowIndex + 7].Cells[e.ColumnIndex + 1].Value = result - 1;
                }
            }
        }

        /// <summary>
        /// Set From Pri and To Pri Columns.
        /// </summary>
        /// <param name="sender">Object that send event.</param>
        /// <param name="e">Parameter of event.</param>		
        private void lstAlarmProperties_CellLeave(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Validate FromPri and TorPri
        /// </summary>
        /// <param name="index">Index of row.</param>
        /// <param name="result">To String.</param>		
        private bool ValidateValues(int index, int result)
        {
            // Each bound must lie strictly between its neighbouring bounds in m_Range. Row 1 needs
            // 1 < value < m_Range[2]. Row 3 needs m_Range[2] < value <= 999, the largest value a
            // three-digit cell can hold. Row 2 needs m_Range[1] < value < m_Range[3]. Example:
            // with 100, 300 and 500 stored, row 2 accepts 101 to 499. Any other row index returns
            // false.
            if (index == 1)
            {
                if (result > 1 && result < this.m_Range[2])
                {
                    return true;
                }
            }
            else if (index == 3)
            {
                if (result > this.m_Range[2] && result <= 999)
                {
                    return true;
                }
            } 
           
            // Index 2 is the only value this test admits.
            if (index > 1 && index < 3)
            {
                if (result > this.m_Range[1] && result < this.m_Range[3])
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Vlidate all text boxes in form.
        /// </summary>
        /// <returns>true if validation pass.false if validation fail.</returns>
        private bool ValidateItems()
        {
            // Checks every row, hidden flash rows included, and stops at the first bad pair; the
            // outcome is recorded for ValidationResult.
            foreach (DataGridViewRow row in this.lstAlarmProperties.Rows)
            {
                if (!ParseString(row.Cells[1].Value.ToString(), row.Cells[2].Value.ToString()))
                {
                    m_ValidationResult = false;
                    return false;
                }
            }
            m_ValidationResult = true;
            return true;
        }

        /// <summary>
        /// Get the result of Validate method.
        /// </summary>
        public bool ValidationResult
        {
            // Reflects only the most recent ValidateItems run, which happens inside SaveData; it
            // starts as true.
            get
            {
                return m_ValidationResult;
            }
        }

        /// <summary>
        /// Validate FromPri and TorPri
        /// </summary>
        /// <param name="v1">FromPri value.</param>
        /// <param name="v2">ToPri value.</param>
        private bool ParseString(string v1, string v2)
        {
            // The integer error for the From column is set first so that every early return below
            // reports it; only the ordering check replaces it with its own message.
            m_errormsg = StringUtil.GetErrorMessage("Error_Integer", this.lstAlarmProperties.Columns[1].HeaderText);
            int f;
            if (!StringUtil.IsInteger(v1, out f))
            {
                return false;
            }
            int t;
            if (!StringUtil.IsInteger(v2, out t))
            {
                return false;
            }

            // Negative values fail, while 0 passes this check.
            if (f < 0 || t < 0)
            {
                return false;
            }

            // From may equal To, so a range of a single priority is allowed. Example: From 50 with
            // To 49 fails with the ordering message.
            if (f > t)
            {                
                 
                m_errormsg = StringUtil.GetErrorMessage("Error_Less", this.lstAlarmProperties.Columns[1].HeaderText, this.lstAlarmProperties.Columns[2].HeaderText);
                return false;
            }
            return true;
        }
        #endregion
        #region Save color property
        
        /// <summary>
        /// SaveColorButtonData
        /// </summary>
        private void SaveColorButtonData()
        {
            // Writes the button colors directly into the client rather than through a
            // ColorsProperty, with the same null checks on heading and event colors that SaveData
            // uses.
            this.m_gridControl.GridColor = this.btnAlarmControlGridColor.BackColor;
            if (this.m_gridControl.HeadingColor != null)
            {
                this.m_gridControl.HeadingColor.BackGround = this.btnAlarmControlGridHeadingBackground.BackColor;
                this.m_gridControl.HeadingColor.ForeGround = this.btnAlarmControlGridHeadingForeColor.BackColor;
            }
            this.m_gridControl.WindowColor = this.btnAlarmControlGridWindowColor.BackColor;
            this.m_gridControl.AlarmColor.RTN.BackGround = this.btnAlarmReturnBackgound.BackColor;
            this.m_gridControl.AlarmColor.RTN.ForeGround = this.btnAlarmReturnForeColor.BackColor;
            if (this.m_gridControl.EventColor != null)
            {
                this.m_gridControl.EventColor.BackGround = this.btnEventBackground.BackColor;
                this.m_gridControl.EventColor.ForeGround = this.btnEventForeColor.BackColor;
            }
            // Shelve colors are written only when the client holds a ShelveColor object.
            ElleLix.AlarmGrid.UI.Grid.Properties.ShelveColor shelveColor = this.m_gridControl.ShelveColor ;
            if (shelveColor != null )
            {
                shelveColor.BackGround = this.btnAlarmShelveBackgroundColor.BackColor ;
                shelveColor.ForeGround = this.btnAlarmShelveForeColor.BackColor;
            }
        }

        /// <summary>
        /// Save data of List item
        /// </summary>
        private void SaveListItemView()
        {
            // Reads colors from the style BackColor of the grid cells, column 4 for background and
            // column 3 for text, rather than from the overlay boxes. Row blocks 0, 4 and 8 map to
            // array slots 1 to 4, as they do in SaveData.
            try
            {
                //Ack,unack, Flash
                for (int i = 0; i < 4; i++)
                {
                    //ack
                    this.m_gridControl.AlarmColor.Ack.BackGround[i + 1] = lstAlarmProperties.Rows[i].Cells[4].Style.BackColor;
                    this.m_gridControl.AlarmColor.Ack.ForeGround[i + 1] = lstAlarmProperties.Rows[i].Cells[3].Style.BackColor;
                    this.m_gridControl.AlarmColor.Ack.FromPri[i + 1] = int.Parse(lstAlarmProperties.Rows[i].Cells[1].Value.ToString());
                    this.m_gridControl.AlarmColor.Ack.ToPri[i + 1] = int.Parse(lstAlarmProperties.Rows[i].Cells[2].Value.ToString());
                    this.m_gridControl.AlarmColor.Ack.State[i + 1] = lstAlarmProperties.Rows[i].Cells[0].Value.ToString();
                }

                for (int i = 0; i < 4; i++)
                {
                    //Unack
                    this.m_gridControl.AlarmColor.Unack.BackGround[i + 1] = lstAlarmProperties.Rows[i + 4].Cells[4].Style.BackColor;
                    this.m_gridControl.AlarmColor.Unack.ForeGround[i + 1] = lstAlarmProperties.Rows[i + 4].Cells[3].Style.BackColor;
                    this.m_gridControl.AlarmColor.Unack.State[i + 1] = lstAlarmProperties.Rows[i + 4].Cells[0].Value.ToString();
                }

                for (int i = 0; i < 4; i++)
                {
                    //Flash
                    this.m_gridControl.AlarmColor.Flash.BackGround[i + 1] = lstAlarmProperties.Rows[i + 8].Cells[4].Style.BackColor;
                    this.m_gridControl.AlarmColor.Flash.ForeGround[i + 1] = lstAlarmProperties.Rows[i + 8].Cells[3].Style.BackColor;
                    this.m_gridControl.AlarmColor.Flash.State[i + 1] = lstAlarmProperties.Rows[i + 8].Cells[0].Value.ToString();
                }
                // The flash setting is copied together with the colors, inside the same block.
                this.m_gridControl.FlashUnAckAlarms = this.chkFlash.Checked;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows or hides flash rows 8 to 11 and their overlay boxes to follow chkFlash, sets
        /// ReadOnly on their color cells, and grays their State text while flashing is off. It
        /// needs at least 12 rows and 12 box pairs.
        /// </summary>
        private void ChangeChkFlash()
        {
            this.lstAlarmProperties.Rows[8].Cells[3].ReadOnly = !this.chkFlash.Checked;
            this.lstAlarmProperties.Rows[8].Cells[4].ReadOnly = !this.chkFlash.Checked;

            this.lstAlarmProperties.Rows[9].Cells[3].ReadOnly = !this.chkFlash.Checked;
            this.lstAlarmProperties.Rows[9].Cells[4].ReadOnly = !this.chkFlash.Checked;

            this.lstAlarmProperties.Rows[RowFlash10].Cells[3].ReadOnly = !this.chkFlash.Checked;
            this.lstAlarmProperties.Rows[RowFlash10].Cells[4].ReadOnly = !this.chkFlash.Checked;

            this.lstAlarmProperties.Rows[RowFlash11].Cells[3].ReadOnly = !this.chkFlash.Checked;
            this.lstAlarmProperties.Rows[RowFlash11].Cells[4].ReadOnly = !this.chkFlash.Checked;

            Color foreColor = Color.Gray;
            // Hiding a grid row does not hide child controls drawn over it, so the overlay boxes
            // are toggled separately below.
            this.lstAlarmProperties.Rows[8].Visible = this.chkFlash.Checked;
            this.lstAlarmProperties.Rows[9].Visible = this.chkFlash.Checked;
            this.lstAlarmProperties.Rows[RowFlash10].Visible = this.chkFlash.Checked;
            this.lstAlarmProperties.Rows[RowFlash11].Visible = this.chkFlash.Checked;
            
            if (this.chkFlash.Checked)
            {
                this.lstAlarmProperties.Rows[8].Cells[3].ReadOnly = true;
                this.lstAlarmProperties.Rows[8].Cells[4].ReadOnly = true;

                this.lstAlarmProperties.Rows[9].Cells[3].ReadOnly = true;
                this.lstAlarmProperties.Rows[9].Cells[4].ReadOnly = true;

                this.lstAlarmProperties.Rows[RowFlash10].Cells[3].ReadOnly = true;
                this.lstAlarmProperties.Rows[RowFlash10].Cells[4].ReadOnly = true;

                this.lstAlarmProperties.Rows[RowFlash11].Cells[3].ReadOnly = true;
                this.lstAlarmProperties.Rows[RowFlash11].Cells[4].ReadOnly = true;
            }
                // ColumnFrom + 7 is 8 and ColumnTo + 7 is 9, so together with RowFlash10 and
                // RowFlash11 these indexes address the box pairs of flash rows 8 to 11.
                this.m_BackTextBoxList[ColumnFrom + 7].Visible = this.chkFlash.Checked;
                this.m_BackTextBoxList[ColumnTo + 7].Visible = this.chkFlash.Checked;
                this.m_BackTextBoxList[RowFlash10].Visible = this.chkFlash.Checked;
                this.m_BackTextBoxList[RowFlash11].Visible = this.chkFlash.Checked;

                this.m_ForTextBoxList[ColumnFrom + 7].Visible = this.chkFlash.Checked;
                this.m_ForTextBoxList[ColumnTo + 7].Visible = this.chkFlash.Checked;
                this.m_ForTextBoxList[RowFlash10].Visible = this.chkFlash.Checked;
                this.m_ForTextBoxList[RowFlash11].Visible = this.chkFlash.Checked;

            // State text is black while flashing is on and gray while it is off.
            if (this.chkFlash.Checked)
            {
                foreColor = Color.Black;
            }            

            this.lstAlarmProperties.Rows[8].Cells[0].Style.ForeColor = foreColor;
            this.lstAlarmProperties.Rows[9].Cells[0].Style.ForeColor = foreColor;
            this.lstAlarmProperties.Rows[RowFlash10].Cells[0].Style.ForeColor = foreColor;
            this.lstAlarmProperties.Rows[RowFlash11].Cells[0].Style.ForeColor = foreColor;
        }
#endregion
        #region Events
        /// <summary>
        /// Change Enabledstate the row of flash and editbox when chkFlash's checkstate is change.
        /// </summary>
        /// <param name="sender">Object that send event.</param>
        /// <param name="e">Parameter of event.</param>		
        private void chkFlash_CheckedChanged(object sender, EventArgs e)
        {
            // Returns while the grid is still empty, as on the first LoadData, where
            // LoadColorButton sets Checked before any rows exist.
            if (this.lstAlarmProperties.Rows.Count < 8)
                return;
            ChangeChkFlash();
        }

        /// <summary>
        /// Set rectangle
        /// </summary>
        /// <param name="sender">Object that send event.</param>
        /// <param name="e">Parameter of event.</param>	
        private void lstAlarmProperties_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
           
        }

        private void chkFlash_EnabledChanged(object sender, EventArgs e)
        {
            // Disabling the checkbox also clears it, which raises CheckedChanged and hides the
            // flash rows.
            if( !chkFlash.Enabled )
                chkFlash.Checked = false ;
        }

        private void lstAlarmProperties_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Only parse failures of the int-typed cells are reported. Setting Cancel keeps the
            // cell in edit mode with the rejected text.
            if (e.Exception is FormatException)
            {
                // The message names the header of the column whose cell failed.
                MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_PositiveInteger", this.lstAlarmProperties.Columns[e.ColumnIndex].HeaderText));
                e.Cancel = true;
            }
        }

        private void lstAlarmProperties_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            Control ctl = e.Control;
            // Every editing control shown, in any column, gets the key filter; the filter itself
            // checks the current column.
            ctl.KeyPress += new KeyPressEventHandler(WidthColumn_KeyPress);
        }


        private void WidthColumn_KeyPress(object sender, KeyPressEventArgs e)
        {
            // In the From Pri editor only digits and backspace (character code 8) get through;
            // other keys are marked handled and dropped. Other columns are not filtered.
            if (lstAlarmProperties.CurrentRow.Index >= 0 && lstAlarmProperties.CurrentCell.ColumnIndex == ColumnFrom)
            {
                if (!char.IsNumber(e.KeyChar) && (e.KeyChar != 8))
                {
                    e.Handled = true;
                }
            }
        }

        #endregion

        #endregion

        #region ICustomPropertyPage  Interface
        /// <summary>
        /// Get and Set GridControl Instance.
        /// </summary>
        public ElleLix.AlarmGrid.UI.Grid.AlarmClient GridControl
        {
            get
            {
                return this.m_gridControl;
            }
            // Must be set before Initialize or LoadData when the parameterless constructor was
            // used.
            set
            {
                this.m_gridControl = value;
            }
        }
        #endregion

        #region IBaseControl - refactor
        /// <summary>
        /// Cancel has no effect; edits reach the client only through Commit.
        /// </summary>
        public void Cancel()
        {
        }

        public void Clear()
        {
            // Reloads everything from the client, which replaces any unsaved edits on the page.
            LoadData();
        }


        public void Commit()
        {
            // A validation failure inside SaveData only shows a message and leaves the client
            // unchanged.
            SaveData();
        }


        public bool HasErrors
        {
            get
            {
                return m_haserror;
            }
        }

        public void Initialize(ICustomConfigurationSite editorSite)
        {
            // The site argument is not used; initialization is a full load from the client.
            LoadData();
        }


        public void UpdateThemeColors()
        {
        }


        public void Validate()
        {
        }

        #endregion

        /// <summary>
        /// Decides whether the flash checkbox and the grid and heading color buttons are enabled.
        /// Temporary entities stored in the client's UIContext take precedence over the client's
        /// own settings. The flash state is then applied to the grid, so rows and boxes from
        /// LoadAlarmColorListView must already exist.
        /// </summary>
        private void SetControlState()
        {
            // A null result means no temporary client-mode entity is stored under that key.
            object tempData = GridControl.UIContext.GetParameter(ContextKey.TempClientModeEntity.ToString());
            if (tempData !=null)
            {
                UI.UnredoEntity.AlarmModeEntity alarmModeEntity = (tempData as UI.UnredoEntity.AlarmModeEntity);
                // Client modes 0 and 1 enable the flash checkbox. Modes 2, 3, 4 and any other
                // value disable it, which also clears it through chkFlash_EnabledChanged.
                switch (alarmModeEntity.ClientMode)
                {
                    case 0:
                    case 1:
                        this.chkFlash.Enabled = true;
                        break;
                    case 2:
                    case 3:
                    case 4:
                    default:
                        this.chkFlash.Enabled = false;
                        break;
                }
            }
            else
            {
                // Without a temporary mode entity, the checkbox is disabled for a client that is
                // not a distributed alarm; otherwise its Enabled state is left as it is.
                if (!m_gridControl.IsDistributeAlarm())
                {
                    this.chkFlash.Enabled = false;
                }              
            }
            // Applied every time, because CheckedChanged fires only when the checked value
            // actually changes.
            ChangeChkFlash();
            tempData = GridControl.UIContext.GetParameter(ContextKey.TempRuntimeBehaviorsEntity.ToString());
            if (tempData != null)
            {
                // A temporary runtime-behavior entity, when present, decides the grid and heading
                // button states in place of the client's ShowGrid and ShowHeading.
                RuntimeBehaviorProperty tempE = (tempData as RuntimeBehaviorProperty);
                this.btnAlarmControlGridColor.Enabled = tempE.ShowGrid;
                this.btnAlarmControlGridHeadingBackground.Enabled = tempE.ShowHeading;
                this.btnAlarmControlGridHeadingForeColor.Enabled = tempE.ShowHeading;
            }
            else
            {
                this.btnAlarmControlGridColor.Enabled = this.m_gridControl.ShowGrid;
                this.btnAlarmControlGridHeadingBackground.Enabled = this.m_gridControl.ShowHeading;
                this.btnAlarmControlGridHeadingForeColor.Enabled = this.m_gridControl.ShowHeading;
            }            
        }

        

        private void ColorsControl_VisibleChanged(object sender, EventArgs e)
        {
            // Recomputed each time the page becomes visible, so the current UIContext entities are
            // read again.
            if (this.Visible)
            {
                SetControlState();
            }
        }

        private void lstAlarmProperties_CellEnter(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void lstAlarmProperties_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
        }

        #region Fix Resize

        private void ColorsControl_Resize(object sender, EventArgs e)
        {
            int lstLeft = lstAlarmProperties.Left;
            // The grid fills the control up to 4 pixels from its right and bottom edges.
            this.lstAlarmProperties.Width = this.Width - lstLeft - 4;
            this.lstAlarmProperties.Height = this.Height - lstAlarmProperties.Top - 4;

            // At 368 pixels or less the column widths and box positions are left unchanged.
            if (this.lstAlarmProperties.Width > 368)//6*55 + 38
            {
                // The base widths add up to 364, and each of the five columns gets a fifth of the
                // width over 368, so the columns together track the grid width. Example: a width
                // of 468 gives iFill 20 and columns of 120, 85, 85, 85 and 89, a total of 464.
                int iFill = ((this.lstAlarmProperties.Width - 368) * 2) / 10;
                this.lstAlarmProperties.Columns[0].Width = 100 + iFill;
                this.lstAlarmProperties.Columns[1].Width = 65 + iFill;
                this.lstAlarmProperties.Columns[2].Width = 65 + iFill;
                this.lstAlarmProperties.Columns[3].Width = 65 + iFill;
                this.lstAlarmProperties.Columns[4].Width = 69 + iFill;
                int iTextColorBox = m_ForTextBoxList.Count;
                // Repositions each box pair with the same formulas as AddRow, using row j, and
                // assumes a grid row exists for every box.
                for (int j = 0; j < iTextColorBox; j++)
                {
                    #region text color
                    CommonControl.TrueTableColorBox textColor = m_ForTextBoxList[j];
                    textColor.Top = this.lstAlarmProperties.ColumnHeadersHeight + j * ROW_HEIGHT + (ROW_HEIGHT - textColor.Height) / 2 + 1;
                    DataGridViewRow dataGridViewRow = this.lstAlarmProperties.Rows[j];
                    textColor.Left = dataGridViewRow.Cells[ColumnState].Size.Width + dataGridViewRow.Cells[ColumnFrom].Size.Width +
                        dataGridViewRow.Cells[ColumnTo].Size.Width + 3;

                    #endregion

                    #region text background

                    Rectangle rectangle1 = this.lstAlarmProperties.GetCellDisplayRectangle(ColumnBack, j, false);
                    CommonControl.TrueTableColorBox backColor = m_BackTextBoxList[j];
                    backColor.Top = textColor.Top;
                    backColor.Left = dataGridViewRow.Cells[ColumnState].Size.Width + dataGridViewRow.Cells[ColumnFrom].Size.Width +
                        dataGridViewRow.Cells[ColumnTo].Size.Width + dataGridViewRow.Cells[ColumnText].Size.Width + 4;
                    #endregion
 
                }
            }
        }
        #endregion
        
    }
 }
