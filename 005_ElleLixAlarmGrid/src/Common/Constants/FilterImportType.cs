namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// How imported filters join the existing ones.
   /// </summary>
   public enum FilterImportType
   {
      Append,
      Overwrite
   }
}
