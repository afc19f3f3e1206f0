using System;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// A host expression the grid subscribes to (operator, reference or tag value) with its last value.
   /// </summary>
   public class ExpressionData : IDisposable
   {
      /// <summary>
      /// Handle of the subscription; passed by reference to the subscription service.
      /// </summary>
      public int SubscriptionHandle;

      public ExpressionData(IExpression expression, int subscriptionHandle)
      {
         Expression = expression;
         SubscriptionHandle = subscriptionHandle;
      }

      public IExpression Expression { get; set; }
      public bool IsActivated { get; set; }
      public bool IsSubscribed { get; set; }
      public string Node { get; set; }
      public string ProviderName { get; set; }
      public string Value { get; set; }

      public void Dispose()
      {
         Expression = null;
      }
   }
}
