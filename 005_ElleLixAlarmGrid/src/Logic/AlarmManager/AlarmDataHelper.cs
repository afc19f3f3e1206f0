/*
 * Converts alarm manager records into DistributeAlarm objects for the grid. The state text gives
 * the acknowledged and in-alarm flags. Durations run from the origination time and are clamped at
 * zero. The array overload calls the single-record overload for each non-null record.
 */
using System;
using System.Collections.Generic;
using AlarmMgrDataProviderCOM;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Alarm;

namespace ElleLix.AlarmGrid.Logic.AlarmManager
{
   /// <summary>
   /// Turns the alarm manager's records into the grid's alarms.
   /// </summary>
   public static class AlarmDataHelper
   {
      /// <summary>
      /// The alarm of a record; null for no record. The durations are "hh:mm:ss.fff" texts
      /// measured to now while the alarm is active or unacknowledged.
      /// </summary>
      public static Alarm ConvertAlarmRecordToAlarm(AlarmRecord rec)
      {
         if (rec == null)
            return null;
         // Captured once so both open-ended durations end at the same instant.
         DateTime now = DateTime.Now;
         // A null state becomes empty, which reads as unacknowledged and in alarm.
         string state = rec.ar_State ?? string.Empty;
         // "UNACK_ALM" contains UNACK and gives false; "ACK_ALM" gives true; a state with no ACK
         // at all gives false.
         bool acked = state.IndexOf("UNACK", StringComparison.OrdinalIgnoreCase) < 0 && state.IndexOf("ACK", StringComparison.OrdinalIgnoreCase) >= 0;
         // Only a state ending in "_RTN", such as "ACK_RTN", counts as out of alarm.
         bool inAlarm = !state.EndsWith("_RTN", StringComparison.OrdinalIgnoreCase);
         // AlarmDuration ends at ar_Time once the alarm has returned, and UnAckDuration ends at
         // ar_AckTime once it is acknowledged.
         DistributeAlarm alarm = new DistributeAlarm
         {
            AlarmID = rec.ar_AlarmID.ToString(),
            Class = rec.ar_Class,
            Type = rec.ar_Type,
            State = state,
            Priority = rec.ar_Priority,
            Node = rec.ar_Node,
            Provider = rec.ar_Provider,
            Group = rec.ar_Group,
            TagName = rec.ar_Name,
            Value = rec.ar_Value,
            m_Value = rec.ar_Value,
            Limit = rec.ar_Limit,
            TagComment = rec.ar_TagComment,
            AlarmComment = rec.ar_AlarmComment,
            User1 = rec.ar_User1,
            User2 = rec.ar_User2,
            User3 = rec.ar_User3,
            Operator = rec.ar_Operator,
            OperatorFullName = rec.ar_OperatorFullName,
            OperatorDomain = rec.ar_OperatorDomain,
            OperatorNode = rec.ar_OperatorNode,
            LastChangedTime = rec.ar_Time,
            Time = rec.ar_Time,
            OriginalAlarmTime = rec.ar_OriginationTime,
            UTCTime = rec.ar_Time.ToUniversalTime(),
            AckState = acked ? AlarmState.ACK.ToString() : AlarmState.UNACK.ToString(),
            InAlarm = inAlarm ? "1" : "0",
            Alarm_ShelveReason = rec.ar_ShelveReason,
            Alarm_ShelveStartTimeUTC = rec.ar_ShelveStartTime.ToUniversalTime(),
            Alarm_ShelveDurationMs = (rec.ar_ShelveEndTime - rec.ar_ShelveStartTime).TotalMilliseconds,
            AlarmDuration = Duration(rec.ar_OriginationTime, inAlarm ? now : rec.ar_Time),
            UnAckDuration = Duration(rec.ar_OriginationTime, acked ? rec.ar_AckTime : now)
         };
         return alarm;
      }

      public static List<Alarm> ConvertAlarmRecordToAlarm(AlarmRecord[] recs)
      {
         List<Alarm> list = new List<Alarm>();
         if (recs != null)
         {
            foreach (AlarmRecord rec in recs)
            {
               // Null records are skipped, so the list can be shorter than the array; a null array
               // gives an empty list.
               if (rec != null)
                  list.Add(ConvertAlarmRecordToAlarm(rec));
            }
         }
         return list;
      }

      private static string Duration(DateTime from, DateTime to)
      {
         // A span where to precedes from becomes 0. The milliseconds are passed as
         // invariant-culture text, so a value like 90500.5 never uses a local decimal separator.
         double ms = Math.Max(0, (to - from).TotalMilliseconds);
         return DateUtil.ConvertMSToTimeFormat(ms.ToString(System.Globalization.CultureInfo.InvariantCulture));
      }
   }
}
