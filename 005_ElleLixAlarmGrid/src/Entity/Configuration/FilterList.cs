using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace ElleLix.AlarmGrid.Entity.Configuration
{
   /// <summary>
   /// A list of queries and filters, with name lookup and import/export as an XML file.
   /// </summary>
   public class FilterList : List<Filter>, IDisposable
   {
      internal const string XML_FILTERS = "Filters";
      internal const string XML_FILTER = "Filter";
      private const string XML_NAME = "Name";
      private const string XML_DISPLAYNAME = "DisplayName";
      private const string XML_ISFILTER = "IsFilter";
      private const string XML_ISSELECTED = "IsSelected";
      private const string DEFAULT = "Default";

      /// <summary>
      /// Columns given to the filters read into the list.
      /// </summary>
      internal List<Column> Columns { get; set; }

      /// <summary>
      /// Adds the filter unless one of that name is already in the list.
      /// </summary>
      public bool AddFilter(Filter filter)
      {
         if (GetFilterByName(filter.FilterName) != null)
            return false;
         Add(filter);
         return true;
      }

      /// <summary>
      /// How many other filters of the list have the name.
      /// </summary>
      public int CheckFilterName(Filter filter, string name)
      {
         return FindAll(f => f != filter && string.Equals(f.FilterName, name, StringComparison.OrdinalIgnoreCase)).Count;
      }

      public FilterList Clone()
      {
         FilterList list = new FilterList { Columns = Columns };
         foreach (Filter f in this)
            list.Add(f.Clone());
         return list;
      }

      public void Dispose()
      {
         Clear();
      }

      public Filter GetDefaultFilter()
      {
         return GetFilterByName(DEFAULT);
      }

      public Filter GetFilterByName(string name)
      {
         return Find(f => string.Equals(f.FilterName, name, StringComparison.OrdinalIgnoreCase));
      }

      /// <summary>
      /// Every filter has a name, no two share one, and a Default query is there.
      /// </summary>
      public bool Validate()
      {
         foreach (Filter f in this)
         {
            if (string.IsNullOrEmpty(f.FilterName) || CheckFilterName(f, f.FilterName) > 0)
               return false;
         }
         return GetDefaultFilter() != null;
      }

      /// <summary>
      /// Writes the list to an XML file; false when it cannot be written.
      /// </summary>
      public bool Export(string path)
      {
         try
         {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(XML_FILTERS);
            doc.AppendChild(root);
            WriteXml(doc, root);
            doc.Save(path);
            return true;
         }
         catch (IOException)
         {
            return false;
         }
         catch (UnauthorizedAccessException)
         {
            return false;
         }
      }

      /// <summary>
      /// Reads a list written by Export; null when the file cannot be read.
      /// </summary>
      public FilterList Import(string path)
      {
         try
         {
            FilterList list = new FilterList { Columns = Columns };
            using (XmlReader reader = XmlReader.Create(path))
               list.ReadXml(reader, false);
            return list;
         }
         catch (IOException)
         {
            return null;
         }
         catch (XmlException)
         {
            return null;
         }
      }

      /// <summary>
      /// Reads the Filter elements from the reader's position on; append keeps the filters already in the list.
      /// </summary>
      public void ReadXml(XmlReader reader, bool append)
      {
         if (!append)
            Clear();
         while (!reader.EOF)
         {
            if (reader.NodeType == XmlNodeType.Element && reader.Name == XML_FILTER)
            {
               string name = reader.GetAttribute(XML_NAME);
               string display = reader.GetAttribute(XML_DISPLAYNAME);
               bool isFilter = string.Equals(reader.GetAttribute(XML_ISFILTER), bool.TrueString, StringComparison.OrdinalIgnoreCase);
               bool isSelected = string.Equals(reader.GetAttribute(XML_ISSELECTED), bool.TrueString, StringComparison.OrdinalIgnoreCase);
               Filter filter = new Filter(name, reader.ReadElementContentAsString(), Columns, isFilter, isSelected);
               filter.DisplayName = display ?? name;
               Add(filter);
            }
            else
               reader.Read();
         }
      }

      /// <summary>
      /// Appends one Filter element per filter to parent.
      /// </summary>
      internal void WriteXml(XmlDocument doc, XmlElement parent)
      {
         foreach (Filter f in this)
         {
            XmlElement e = doc.CreateElement(XML_FILTER);
            e.SetAttribute(XML_NAME, f.FilterName);
            e.SetAttribute(XML_DISPLAYNAME, f.DisplayName);
            e.SetAttribute(XML_ISFILTER, f.IsFilter.ToString());
            e.SetAttribute(XML_ISSELECTED, f.IsSelected.ToString());
            e.InnerText = f.FilterCriteria;
            parent.AppendChild(e);
         }
      }
   }
}
