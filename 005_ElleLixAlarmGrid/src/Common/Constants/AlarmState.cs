/*
 * Alarm states, each tagged with the text a filter holds; every description here is exactly its
 * member name, including the mixed casing of the All_ members.
 */
using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Alarm states; the description is the text a filter holds.
   /// </summary>
   public enum AlarmState
   {
      /// <summary>
      /// The numeric values run from 0 for ACK to 9 for All_UNACK_Records, in declaration order.
      /// </summary>
      [EnumDescription("ACK")]
      ACK,
      [EnumDescription("ACK_ALM")]
      ACK_ALM,
      [EnumDescription("ACK_RTN")]
      ACK_RTN,
      [EnumDescription("UNACK")]
      UNACK,
      [EnumDescription("UNACK_ALM")]
      UNACK_ALM,
      [EnumDescription("UNACK_RTN")]
      UNACK_RTN,
      [EnumDescription("All_ACK_Records")]
      All_ACK_Records,
      [EnumDescription("All_ALM_Records")]
      All_ALM_Records,
      [EnumDescription("All_RTN_Records")]
      All_RTN_Records,
      [EnumDescription("All_UNACK_Records")]
      All_UNACK_Records
   }
}
