namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Information of a column when replacing wwcolumns table from datadictionary.
   /// </summary>
   public class DictionaryColumn
   {
      #region Public properties
      /// <summary>
      /// column property name
      /// </summary>
      public string PropertyName { get; set; }

      /// <summary>
      /// column display name
      /// </summary>
      public string DisplayName { get; set; }

      /// <summary>
      /// column description
      /// </summary>
      public string Description { get; set; }

      /// <summary>
      /// column data type
      /// </summary>
      public string DataType { get; set; }

      #endregion

   }
}
