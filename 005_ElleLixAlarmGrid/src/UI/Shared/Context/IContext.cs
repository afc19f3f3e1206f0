namespace ElleLix.AlarmGrid.UI.Shared.Context
{
   /// <summary>
   /// Named values shared by the grid, its pages and forms, and the last error.
   /// </summary>
   public interface IContext
   {
      void AddParameter(string contextKey, object value);
      object GetParameter(string contextKey);
      void DeleteParameter(string contextKey);
      void DeleteAllParamters();
      void SetLastError(string errorMsg);
      string GetLastError();
      int GetContextCount();
   }
}
