using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.UI.Shared.Util;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
   /// <summary>
   /// Applies the run-time behaviour settings to the grid and reports errors as those settings say.
   /// </summary>
   public class RuntimeBehaviorManager : BaseManager
   {
      public RuntimeBehaviorManager(AlarmClient grid)
      {
         GridControl = grid;
      }

      /// <summary>
      /// Applies a display setting to the grid: cell lines, column headers, the group-by box, column
      /// sizing and how many rows may be selected ("No", "Single", otherwise several).
      /// </summary>
      public void ChangeGridBasic(RuntimeBehaviorProperties property)
      {
         UltraGrid grid = GridControl.GetGridEAC();
         if (grid == null)
            return;
         if (property == RuntimeBehaviorProperties.ShowGrid || property == RuntimeBehaviorProperties.All)
         {
            UIElementBorderStyle style = GridControl.ShowGrid ? UIElementBorderStyle.Solid : UIElementBorderStyle.Default;
            grid.DisplayLayout.Override.BorderStyleRow = style;
            grid.DisplayLayout.Override.BorderStyleCell = style;
         }
         if (property == RuntimeBehaviorProperties.ShowHeading || property == RuntimeBehaviorProperties.All)
            grid.DisplayLayout.Bands[0].ColHeadersVisible = GridControl.ShowHeading;
         if (property == RuntimeBehaviorProperties.ShowGroupByHeader || property == RuntimeBehaviorProperties.All)
            grid.DisplayLayout.GroupByBox.Hidden = !GridControl.ShowGroupByHeader;
         if (property == RuntimeBehaviorProperties.AllowColumnResize || property == RuntimeBehaviorProperties.All)
            grid.DisplayLayout.Override.AllowColSizing = GridControl.AllowColumnResize ? AllowColSizing.Free : AllowColSizing.None;
         if (property == RuntimeBehaviorProperties.RowSelection || property == RuntimeBehaviorProperties.All)
            grid.DisplayLayout.Override.SelectTypeRow = GridControl.RowSelection == "No" ? SelectType.None
               : GridControl.RowSelection == "Single" ? SelectType.Single : SelectType.Extended;
         grid.Invalidate();
      }

      /// <summary>
      /// Shows an error of the operator's input (always shown, as it answers the operator).
      /// </summary>
      public void ShowErrorMessage(string message)
      {
         MessageUtil.ShowErrorMessage(message);
      }

      public void ShowWarningMessage(string message)
      {
         MessageUtil.ShowWarningMessage(message);
      }

      /// <summary>
      /// True when the alarm manager holds as many hide rules as the grid allows.
      /// </summary>
      public bool IsFilterExceedLimit()
      {
         AlarmMgrDataProviderCOM.AlarmMgrDataProvider provider = GridControl.AlarmProvider;
         if (provider == null)
            return false;
         AlarmMgrDataProviderCOM.SupressAlarmRecord rule = new AlarmMgrDataProviderCOM.SupressAlarmRecord();
         return provider.GetSupressedAlarmRecord(ref rule, ConstValues.LIMIT_HIDDEN_ALARMS - 1);
      }

      /// <summary>
      /// Shows the grid again for changed settings: the sample rows at design time, a new query at run time.
      /// </summary>
      public void RefreshAlarmControl()
      {
         if (GridControl.DesignTimeMode)
            GridControl.ColumnsManager.BindColumns();
         else
            GridControl.StartRequery();
      }

      /// <summary>
      /// Ends a frozen display: the grid shows the alarms that came in meanwhile.
      /// </summary>
      public void UnFreezeAlarms()
      {
         GridControl.UIContext.AddParameter(ContextKey.IsFreeze.ToString(), false);
         GridControl.RebindUnFrozen();
         GridControl.AlarmStatusManager.SetStatusBarData();
      }
   }
}
