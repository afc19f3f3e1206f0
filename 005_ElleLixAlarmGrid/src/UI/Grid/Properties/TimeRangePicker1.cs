/*
 * Copies the five settings of a TimeRangePicker into a plain serializable object for binary
 * saving.
 */
using System;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// The saved form of a TimeRangePicker (binary serialization).
   /// </summary>
   [Serializable]
   public class TimeRangePicker1
   {
      public string StartDate { get; set; }
      public string EndDate { get; set; }
      public string Format { get; set; }
      public int TimeDuration { get; set; }
      public double DurationMS { get; set; }

      public void CloneFromTimeRangePicker(TimeRangePicker picker)
      {
         StartDate = picker.StartDate;
         EndDate = picker.EndDate;
         Format = picker.Format;
         TimeDuration = picker.TimeDuration;
         // Reading DurationMS only returns the stored length; its setter, which would mark the
         // picker custom, is not involved.
         DurationMS = picker.DurationMS;
      }
   }
}
