using System;
using System.Collections.Generic;

namespace ElleLix.AlarmGrid.Common.Util
{
   /// <summary>
   /// A list that can be saved with the XML or binary serializers.
   /// </summary>
   [Serializable]
   public class SerializableList<T> : List<T>
   {
   }
}
