using System;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// A host expression the grid subscribes to (operator, reference or tag value) with its last value.
   /// As an IExpression it hands each call on to the expression it holds.
   /// </summary>
   public class ExpressionData : IExpression, IDisposable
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

      string IExpression.ExpressionString
      {
         get { return Expression.ExpressionString; }
         set { Expression.ExpressionString = value; }
      }

      bool IExpression.HasError
      {
         get { return Expression.HasError; }
      }

      IData IExpression.Value
      {
         get { return Expression.Value; }
      }

      IQuality IExpression.Quality
      {
         get { return Expression.Quality; }
      }

      void IExpression.Compile(ICompiledData compiledData)
      {
         Expression.Compile(compiledData);
      }

      public void Dispose()
      {
         Expression = null;
      }
   }
}
