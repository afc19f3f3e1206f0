using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.UI.CommonControl;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using System;
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.PopupWindow
{
    /// <summary>
    /// Class to show Runtime Sorting Form.
    /// </summary>
    public partial class RuntimeSortingForm : BaseForm
    {
        /// <summary>
        /// Callers must use the constructor that takes the grid.
        /// </summary>
        private RuntimeSortingForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RuntimeSortingForm" /> class.
        /// </summary>
        /// <param name="controlGrid">The control grid.</param>
        public RuntimeSortingForm(AlarmClient controlGrid)
        {
            this.InitializeComponent();
            // Load reads this grid, so it must not be null.
            GridControl = controlGrid;
        }

        /// <summary>
        /// Handles the Load event of the RuntimeSortingForm control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void RuntimeSortingForm_Load(object sender, EventArgs e)
        {
            // Historical events, alarm history and summary all count as historical mode.
            if (this.GridControl.ClientMode == ClientMode.Historical_Events || 
                this.GridControl.ClientMode == ClientMode.Alarms_History ||
                this.GridControl.ClientMode == ClientMode.Summary)
            {
                this.ctlSorting.IsHistoricalMode = true;
            }
            else
            {
                this.ctlSorting.IsHistoricalMode = false;
            }

            this.ctlSorting.ColumnList = this.GridControl.ColumnsManager.GetColumnList();
           
            this.ctlSorting.SortColumn = this.GridControl.SortColumn_Internal;
            this.ctlSorting.SortOrder = this.GridControl.SortOrder;
            // In historical mode the control's sort is saved and copied back to the grid as soon
            // as the form loads, so Cancel does not undo it. The clones keep the grid and the
            // control from sharing instances.
            if (this.ctlSorting.IsHistoricalMode)
            {
                ctlSorting.SaveSortOrder();
                this.GridControl.SortColumn_Internal = this.ctlSorting.SortColumn.Clone() as SortColumn;
                this.GridControl.SortOrder =  this.ctlSorting.SortOrder.Clone() as ElleLix.AlarmGrid.UI.Grid.Properties.SortOrder;
            }
        }

        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Handles the Click event of the btnOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Only UserException is caught. Its message is shown and the dialog stays open.
                this.ctlSorting.SaveSortOrder();
            }
            catch (UserException exc)
            {
                this.GridControl.RuntimeBehaviorManager.DisplayErrorMessage(exc.Message);
                return;
            }

            // Unlike Load, the control's own instances are handed to the grid.
            GridControl.SortColumn_Internal = ctlSorting.SortColumn;
            GridControl.SortOrder = ctlSorting.SortOrder;
            GridControl.isBinding = true;
            GridControl.SortingManager.SortColumns();
            GridControl.isBinding = false;
            this.DialogResult = DialogResult.OK;
            this.Close();

        }

        private void RuntimeSortingForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // Only non-distributed grids rebind here, and columns are adjusted after the
                // rebind.
                if (!GridControl.IsDistributeAlarm())
                {
                    GridControl.ReBindData();
                    GridControl.ColumnsManager.AfterDataBind();
                }
            }
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            // Reset also closes with OK, so the rebind in FormClosed runs too.
            GridControl.ResetSortCriteria();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
