using System;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.UI.CommonControl;

namespace ElleLix.AlarmGrid.UI
{
   /// <summary>
   /// Override the sort control to update the sort UI for run time
   /// </summary>
   internal partial class RunTimeSortControl : SortingControl
   {

      /// <summary>
      /// Constructor
      /// </summary>
      public RunTimeSortControl()
      {
         InitializeComponent();

         // hide the background criteria check box in run time
         this.label4.Visible = false;
      }

      /// <summary>
      /// Call this method to save the sort settings. Validation will occur on the current settings
      /// </summary>
      public void SaveSortOrder()
      {
         // validate the sort settings first
         string sortValid = ValidateSortOrder();
         // Null or empty means the settings are valid. Any other text becomes the UserException
         // message, and throwing here stops base.SaveSortOrder from saving invalid settings.
         if (!string.IsNullOrEmpty(sortValid))
         {
            throw new Common.Exception.UserException( sortValid );
         }
         
         base.SaveSortOrder();
      }
   }
}
