/*
 * Filter operators, each tagged with the text a script uses for it: symbols for comparisons, words
 * for And, Or, Like and Not Like.
 */
using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.Common.Constants
{
   /// <summary>
   /// Filter operators; the description is the operator text in the scripts.
   /// </summary>
   public enum FilterOperator
   {
      /// <summary>
      /// NotSet carries an empty description, so it maps to no operator text.
      /// </summary>
      [EnumDescription("")]
      NotSet,
      [EnumDescription("AND")]
      And,
      [EnumDescription("OR")]
      Or,
      [EnumDescription("=")]
      EqualTo,
      [EnumDescription("!=")]
      NotEqualTo,
      [EnumDescription(">")]
      LargeThan,
      [EnumDescription(">=")]
      LargeOrEqualTo,
      [EnumDescription("<")]
      SmallThan,
      [EnumDescription("<=")]
      SmallOrEqualTo,
      [EnumDescription("Like")]
      Like,
      /// <summary>
      /// This is the only description that holds a space.
      /// </summary>
      [EnumDescription("Not Like")]
      NotLike
   }
}
