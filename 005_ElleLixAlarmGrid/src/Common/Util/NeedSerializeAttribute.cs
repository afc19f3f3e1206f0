using System;

namespace ElleLix.AlarmGrid.Common.Util
{
   /// <summary>
   /// Marks a control property that is saved with the configuration, under the given name.
   /// </summary>
   [AttributeUsage(AttributeTargets.Property)]
   public class NeedSerializeAttribute : Attribute
   {
      private readonly string m_Name;

      public NeedSerializeAttribute(string name)
      {
         m_Name = name;
      }

      public string Name
      {
         get { return m_Name; }
      }
   }
}
