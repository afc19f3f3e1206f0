namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Runtime Behavior Constants
   /// </summary>
   internal class RuntimeBehaviorConstant
   {
      /// <summary>
      /// Enable Acknowledging Other Users AlarmEvents
      /// </summary>
      public const string ACKOTHERS = "AckOthers";

      /// <summary>
      /// Can Hide Other User Alarms
      /// </summary>
      public const string HIDEOTHERS = "HideOthers";

      /// <summary>
      /// Can Shelve Other User Alarms
      /// </summary>
      public const string SHELVEOTHERS = "ShelveOthers";

      /// <summary>
      /// Can Unshelve Other User Alarms
      /// </summary>
      public const string UNSHELVEOTHERS = "UnshelveOthers";

      /// <summary>
      /// Disable Verification
      /// </summary>
      public const string DISABLE = "Disable";

      /// <summary>
      /// No RowSelection
      /// </summary>
      public const string ROWSELECTION_NO = "No";

      /// <summary>
      /// Single RowSelection
      /// </summary>
      public const string ROWSELECTION_SINGLE = "Single";

      /// <summary>
      /// Multiple RowSelection
      /// </summary>
      public const string ROWSELECTION_MULTIPLE = "Multiple";

      /// <summary>
      /// Hide constructor
      /// </summary>
      private RuntimeBehaviorConstant()
      {
      }

      /// <summary>
      /// Exception Constants
      /// </summary>
      internal class ExceptionConstant
      {
         /// <summary>
         /// Hide constructur
         /// </summary>
         private ExceptionConstant()
         {
         }
      }
   }
}
