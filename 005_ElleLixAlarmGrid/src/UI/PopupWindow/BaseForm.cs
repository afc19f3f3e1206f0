/*
 * Gives the alarm grid popup dialogs a common Form base. It holds a reference to the owning
 * AlarmClient grid control, which derived forms set and read through GridControl.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.PopupWindow
{
    public class BaseForm : Form
    {
        /// <summary>
        /// gets alarm grid control reference
        /// </summary>
      protected ElleLix.AlarmGrid.UI.Grid.AlarmClient GridControl
        {
           get { return m_gridControl; }
           set { m_gridControl = value; }
        }
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseForm));
			this.SuspendLayout();
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "BaseForm";
			this.ResumeLayout(false);
		}

      private ElleLix.AlarmGrid.UI.Grid.AlarmClient m_gridControl = null;

      public BaseForm()
      {
      }
   }

}
