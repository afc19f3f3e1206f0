using System;
using System.Collections.Generic;
using System.Reflection;

namespace ElleLix.AlarmGrid.Common.Util
{
   /// <summary>
   /// Gives an enum value a description text (for example the operator text of a filter operator)
   /// and maps between values and descriptions.
   /// </summary>
   [AttributeUsage(AttributeTargets.Field)]
   public class EnumDescriptionAttribute : Attribute
   {
      private readonly string m_Description;

      public EnumDescriptionAttribute(string description)
      {
         m_Description = description;
      }

      public string Description
      {
         get { return m_Description; }
      }

      /// <summary>
      /// Name and description of one enum value.
      /// </summary>
      public class NameDesc
      {
         public string Name { get; set; }
         public string Description { get; set; }

         public override string ToString()
         {
            return Description;
         }
      }

      /// <summary>
      /// Name and description of a value; the name stands in when the value has no description.
      /// </summary>
      public static NameDesc GetEnumNameValue(Enum e)
      {
         string name = e.ToString();
         FieldInfo field = e.GetType().GetField(name);
         EnumDescriptionAttribute attr = field == null ? null : (EnumDescriptionAttribute)Attribute.GetCustomAttribute(field, typeof(EnumDescriptionAttribute));
         return new NameDesc { Name = name, Description = attr == null ? name : attr.Description };
      }

      /// <summary>
      /// Names and descriptions of every value of e's enum type.
      /// </summary>
      public static List<NameDesc> GetEnumNameValues(Enum e)
      {
         List<NameDesc> list = new List<NameDesc>();
         foreach (Enum value in Enum.GetValues(e.GetType()))
            list.Add(GetEnumNameValue(value));
         return list;
      }

      /// <summary>
      /// The value of e's enum type whose description (or name) is the given text, ignoring case;
      /// e itself when none matches.
      /// </summary>
      public static object DescriptionToEnum(Enum e, string description)
      {
         foreach (Enum value in Enum.GetValues(e.GetType()))
         {
            NameDesc nd = GetEnumNameValue(value);
            if (string.Equals(nd.Description, description, StringComparison.OrdinalIgnoreCase)
               || string.Equals(nd.Name, description, StringComparison.OrdinalIgnoreCase))
               return value;
         }
         return e;
      }
   }
}
