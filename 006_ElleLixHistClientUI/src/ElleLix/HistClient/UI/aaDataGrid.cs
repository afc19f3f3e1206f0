using System.Windows.Forms;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The read-only grid of the data log form. It knows the form it sits on so that Escape in the
    /// grid closes the log, as it does on the form.
    /// </summary>
    internal class aaDataGrid : DataGrid
    {
        private IWin32Window m_dataForm;

        internal void SetDataForm(IWin32Window dataForm)
        {
            m_dataForm = dataForm;
        }

        /// <summary>Mono's grid edits its current cell on entering, which fails when the view has no rows.</summary>
        protected override void OnEnter(System.EventArgs e)
        {
            if (VisibleRowCount > 0)
            {
                base.OnEnter(e);
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Form form = m_dataForm as Form;
            if (keyData == Keys.Escape && form != null)
            {
                form.Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
