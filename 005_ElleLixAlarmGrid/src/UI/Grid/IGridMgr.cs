/*
 * Declares the grid operations the script objects are built on. Each class in the Methods
 * namespace takes an IGridMgr in its constructor. TimeFormat reaches the grid's settings only when
 * the instance is a GridMgr, and its grid is null otherwise. The ack, hide and shelve methods are
 * split by target: all alarms, the visible ones, the selection, or the selection's group, priority
 * or tag, with severity too for shelving. Acknowledging takes a comment, and shelving also takes a
 * duration and a reason as strings.
 */
namespace ElleLix.AlarmGrid.UI.Grid
{
   /// <summary>
   /// The operations of the grid that scripts, the context menu and the status bar start:
   /// connecting and querying, acknowledging, shelving and hiding alarms, freezing, sorting,
   /// queries and filters, and the grid's dialogs.
   /// </summary>
   public interface IGridMgr
   {
      void AboutBox();
      void AckAll(string comment);
      void AckGroup(string provider, string group, string comment);
      void AckSelected(string comment);
      void AckSelectedGroup(string comment);
      void AckSelectedPriority(string comment);
      void AckSelectedTag(string comment);
      void AckVisible(string comment);
      void Connect();
      void Disconnect();
      void FreezeDisplay(bool freeze);
      /// <summary>
      /// Reads a cell by row number and column name, while GetSelectedItem reads that column of the
      /// selection; both return the value as a string.
      /// </summary>
      string GetItem(int rowNumber, string columnName);
      string GetLastError();
      string GetSelectedItem(string columnName);
      void HideAll();
      void HideSelected();
      void HideSelectedGroup();
      void HideSelectedPriority();
      void HideSelectedTag();
      void HideVisible();
      void LoadQueryFilterFile(string fileName, string overrideOptions);
      void MoveWindow(string option, int repeat);
      void Requery();
      void Reset();
      void ResetSortCriteria();
      void RunQuery(string queryFilterName, bool applyAsFilter);
      void RunQueryFromFile(string fileName, string queryFilterName, bool applyAsFilter);
      void SetSort(int columnIndex);
      bool SetSortCriteria(string sortString);
      void ShelveAll(string comment, string duration, string reason);
      void ShelveSelected(string comment, string duration, string reason);
      void ShelveSelectedGroup(string comment, string duration, string reason);
      void ShelveSelectedPriority(string comment, string duration, string reason);
      void ShelveSelectedSeverity(string comment, string duration, string reason);
      void ShelveSelectedTag(string comment, string duration, string reason);
      void ShelveVisible(string comment, string duration, string reason);
      void ShowHidden();
      void ShowQueryFavorites();
      void ShowSort();
      void ShowStatistics();
      void UnHideAll();
   }
}
