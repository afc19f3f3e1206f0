using ElleLix.AlarmGrid.Common.Constants;

namespace ElleLix.AlarmGrid.Entity.Filter
{
   /// <summary>
   /// The operator of an And/Or node; it joins the scripts of the node's children.
   /// </summary>
   public class AndOrOper : Oper
   {
      public AndOrOper(FilterOperator op)
         : base(op)
      {
      }

      public override object Clone()
      {
         return new AndOrOper(Operator);
      }
   }
}
