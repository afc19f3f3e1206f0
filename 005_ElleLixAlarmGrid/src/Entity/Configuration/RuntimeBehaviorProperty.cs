/*
 * Bundles the grid's run-time behaviour settings into one object that can be copied and released.
 * Clone gives a shallow copy, except that CustomMessage becomes a new object holding the same
 * message text. ContextMenu and every other reference value stay shared with the original.
 */
using System;

namespace ElleLix.AlarmGrid.Entity.Configuration
{
   /// <summary>
   /// The run-time behaviour settings of the grid as one value, for the Runtime Behavior page and
   /// its undo entries.
   /// </summary>
   public class RuntimeBehaviorProperty : ICloneable, IDisposable
   {
      /// <summary>
      /// CustomMessage starts non-null because Clone reads CustomMessage.CustomMessage directly and
      /// would throw if it had been set to null.
      /// </summary>
      public RuntimeBehaviorProperty()
      {
         CustomMessage = new CustomMessageProperty();
      }

      public bool AllowColumnResize { get; set; }
      public int AutoResumeDuration { get; set; }
      public bool AutoScroll { get; set; }
      public CustomMessageProperty CustomMessage { get; set; }
      public bool HideErrors { get; set; }
      public bool QueryStartup { get; set; }
      public bool RetainHidden { get; set; }
      public string RowSelection { get; set; }
      public bool ShowContextMenu { get; set; }
      public bool ShowGrid { get; set; }
      public bool ShowHeading { get; set; }
      public bool ShowMessage { get; set; }
      public bool ShowRowHeader { get; set; }
      public bool ShowStatusBar { get; set; }
      public ElleLix.AlarmGrid.UI.Grid.Properties.ContextMenu ContextMenu { get; set; }
      public bool RequiresShelveSignature { get; set; }
      public bool RequiresACKSignature { get; set; }
      public int FromPriority { get; set; }
      public int ToPriority { get; set; }
      public bool DisableFileBrowsing { get; set; }
      public bool AlaramQueryChangeAtDesignTime { get; set; }
      public bool SaveUserQueriesNFilters { get; set; }
      public string SaveUserQNFPath { get; set; }
      public bool OverwritedesigntimequeriesNfilters { get; set; }

      public object Clone()
      {
         RuntimeBehaviorProperty copy = (RuntimeBehaviorProperty)MemberwiseClone();
         // The copy gets a fresh CustomMessageProperty so it does not share that object with the
         // original; only its CustomMessage value is carried over.
         copy.CustomMessage = new CustomMessageProperty { CustomMessage = CustomMessage.CustomMessage };
         return copy;
      }

      public void Dispose()
      {
         // Only the context menu reference is dropped; all other settings are left as they are.
         ContextMenu = null;
      }
   }
}
