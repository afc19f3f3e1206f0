namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Hidden columns that keep the raw, unlocalized values.
   /// </summary>
   public enum GridColumnNameBak
   {
      ClassBak,
      StateBak,
      TypeBak,
      TagCommentBak,
      AlarmCommentBak
   }
}
