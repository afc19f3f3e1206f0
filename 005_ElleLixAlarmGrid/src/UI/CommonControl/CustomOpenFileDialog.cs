using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;

namespace ElleLix.AlarmGrid.UI.CommonControl
{
    /// <summary>
    /// override common file dialog to customize the dialog for import operation.
    /// </summary>
    internal partial class CustomOpenFileDialog : OpenFileDialogEx
    {
        #region Constructors

        /// <summary>
        /// initialize the instance of <see cref="CustomOpenFileDialog"/>
        /// </summary>
        public CustomOpenFileDialog()
        {
            // The import option list is filled here, so SelectedIndex can only be set after this
            // call.
            InitializeComponent();
           
            // place the extension at the bottom of the dialog
            StartLocation = AddonWindowLocation.Bottom;

            // default import option - append
            this.cbImportOption.SelectedIndex = 0;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// get the import configuration type.
        /// </summary>
        public FilterImportType ImportOption
        {
            get
            {
                // The order of the resource items matters: index 1 means Overwrite, and any other
                // index, even -1 with nothing selected, means Append.
                if (this.cbImportOption.SelectedIndex == 1)
                    return FilterImportType.Overwrite;
                else
                    return FilterImportType.Append;
            }
        }

        #endregion Properties
    }
}
