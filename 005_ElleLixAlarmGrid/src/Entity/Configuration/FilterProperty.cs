using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace ElleLix.AlarmGrid.Entity.Configuration
{
   /// <summary>
   /// The queries and filters of a grid: the Default query, the favourite queries and filters,
   /// and the name of the one running. Saved with the grid (binary or XML) and, when the grid
   /// keeps user queries, in a per-instance XML file.
   /// </summary>
   public class FilterProperty : ICloneable, IDisposable
   {
      private const string DEFAULT = "Default";
      private const string XML_DEFAULT = "DefaultCriteria";
      private const string XML_RUN = "RunFilterName";
      private const string XML_ROOT = "QueryFilters";
      private List<Column> m_Columns;

      public FilterProperty(List<Column> columns)
      {
         m_Columns = columns;
         DefaultFilter = new Filter(DEFAULT, ConstValues.DEFAULT_FILTER_CRITERIA_NAME, columns, false, true);
         FavoriteFilters = new FilterList { Columns = columns };
         RunFilterName = DEFAULT;
      }

      public Filter DefaultFilter { get; set; }
      public FilterList FavoriteFilters { get; set; }
      public string RunFilterName { get; set; }

      public object Clone()
      {
         FilterProperty copy = (FilterProperty)MemberwiseClone();
         copy.DefaultFilter = DefaultFilter == null ? null : DefaultFilter.Clone();
         copy.FavoriteFilters = FavoriteFilters.Clone();
         return copy;
      }

      public void Dispose()
      {
         FavoriteFilters.Dispose();
      }

      /// <summary>
      /// Gives the filters the grid's columns; their scripts are built again.
      /// </summary>
      public void SetColumns(List<Column> columns)
      {
         m_Columns = columns;
         FavoriteFilters.Columns = columns;
         if (DefaultFilter != null)
            DefaultFilter.Columns = columns;
         foreach (Filter f in FavoriteFilters)
            f.Columns = columns;
      }

      /// <summary>
      /// The queries; the Default query comes first when the favourites have none.
      /// </summary>
      public FilterList GetAllQueries()
      {
         FilterList list = new FilterList { Columns = m_Columns };
         if (FavoriteFilters.GetDefaultFilter() == null && DefaultFilter != null)
            list.Add(DefaultFilter);
         list.AddRange(FavoriteFilters.FindAll(f => !f.IsFilter));
         return list;
      }

      public FilterList GetAllFilters()
      {
         FilterList list = new FilterList { Columns = m_Columns };
         list.AddRange(FavoriteFilters.FindAll(f => f.IsFilter));
         return list;
      }

      public Filter GetFilterByName(string name)
      {
         Filter filter = FavoriteFilters.GetFilterByName(name);
         if (filter == null && string.Equals(name, DEFAULT, StringComparison.OrdinalIgnoreCase))
            filter = DefaultFilter;
         return filter;
      }

      public Filter GetSelectedQuery()
      {
         return GetAllQueries().Find(f => f.IsSelected);
      }

      public Filter GetSelectedFilter()
      {
         return GetAllFilters().Find(f => f.IsSelected);
      }

      /// <summary>
      /// True when the named filter selects shelved alarms (its criteria test a shelved state, SHELVE_…).
      /// </summary>
      public bool IsShelveFilter(string name)
      {
         Filter filter = GetFilterByName(name);
         return filter != null && filter.FilterCriteria.IndexOf(ConstValues.SHELVE, StringComparison.OrdinalIgnoreCase) >= 0;
      }

      #region binary

      public void Save(IBinaryWriter writer)
      {
         writer.Write(DefaultFilter == null ? string.Empty : DefaultFilter.FilterCriteria);
         writer.Write(RunFilterName ?? string.Empty);
         writer.Write(FavoriteFilters.Count);
         foreach (Filter f in FavoriteFilters)
         {
            writer.Write(f.FilterName ?? string.Empty);
            writer.Write(f.DisplayName ?? string.Empty);
            writer.Write(f.FilterCriteria);
            writer.Write(f.IsFilter);
            writer.Write(f.IsSelected);
         }
      }

      /// <summary>
      /// Reads what Save(IBinaryWriter) wrote into a new FilterProperty with these columns.
      /// </summary>
      public FilterProperty Load(IBinaryReader reader)
      {
         FilterProperty fp = new FilterProperty(m_Columns);
         fp.DefaultFilter.FilterCriteria = reader.ReadString();
         fp.RunFilterName = reader.ReadString();
         int count = reader.ReadInt32();
         for (int i = 0; i < count; i++)
         {
            string name = reader.ReadString();
            string display = reader.ReadString();
            string criteria = reader.ReadString();
            bool isFilter = reader.ReadBoolean();
            Filter f = new Filter(name, criteria, m_Columns, isFilter, reader.ReadBoolean());
            f.DisplayName = display;
            fp.FavoriteFilters.Add(f);
         }
         return fp;
      }

      #endregion

      #region XML

      public void Save(XmlDocument doc, XmlElement node)
      {
         node.SetAttribute(XML_DEFAULT, DefaultFilter == null ? string.Empty : DefaultFilter.FilterCriteria);
         node.SetAttribute(XML_RUN, RunFilterName ?? string.Empty);
         XmlElement filters = doc.CreateElement(FilterList.XML_FILTERS);
         FavoriteFilters.WriteXml(doc, filters);
         node.AppendChild(filters);
      }

      /// <summary>
      /// Reads what Save(XmlDocument, XmlElement) wrote into this object.
      /// </summary>
      public FilterProperty Load(XmlNode node)
      {
         XmlElement element = (XmlElement)node;
         if (element.HasAttribute(XML_DEFAULT))
            DefaultFilter.FilterCriteria = element.GetAttribute(XML_DEFAULT);
         if (element.HasAttribute(XML_RUN))
            RunFilterName = element.GetAttribute(XML_RUN);
         XmlNode filters = node.SelectSingleNode(FilterList.XML_FILTERS);
         FavoriteFilters.Clear();
         if (filters != null)
         {
            using (XmlReader reader = new XmlNodeReader(filters))
               FavoriteFilters.ReadXml(reader, false);
         }
         return this;
      }

      #endregion

      #region per-user file

      /// <summary>
      /// Saves the queries and filters to the grid instance's user file when the grid keeps user queries.
      /// </summary>
      public void Save(AlarmClient grid)
      {
         if (!grid.SaveUserQueryFilter)
            return;
         using (InstancesMappingConfiguration mapping = CreateMapping(grid))
         {
            string path = grid.UserQueryFilterFilePath;
            if (!mapping.IsInstanceExistInMapFile(ref path))
               mapping.WriteInstanceIntoMapFile(ref path);
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement(XML_ROOT);
            doc.AppendChild(root);
            Save(doc, root);
            doc.Save(path);
         }
      }

      /// <summary>
      /// Loads the grid instance's user file, when the grid keeps user queries and the file exists:
      /// its favourites replace the configured ones when the grid overwrites them, otherwise the
      /// ones with new names are added; the query the user left running runs.
      /// </summary>
      public FilterProperty Load(AlarmClient grid)
      {
         if (!grid.SaveUserQueryFilter)
            return this;
         using (InstancesMappingConfiguration mapping = CreateMapping(grid))
         {
            string path = grid.UserQueryFilterFilePath;
            if (!mapping.IsInstanceExistInMapFile(ref path) || !File.Exists(path))
               return this;
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            FilterProperty user = new FilterProperty(m_Columns).Load(doc.DocumentElement);
            if (grid.OverwriteDesigntimeQueriesFilters)
            {
               DefaultFilter = user.DefaultFilter;
               FavoriteFilters = user.FavoriteFilters;
            }
            else
            {
               foreach (Filter f in user.FavoriteFilters)
                  FavoriteFilters.AddFilter(f);
            }
            // The query ticked in the file is the one the user left running (the queries page saves
            // before it names the running query): it alone is ticked, and the grid runs it.
            Filter running = user.GetSelectedQuery();
            if (running != null)
            {
               foreach (Filter f in GetAllQueries())
                  f.IsSelected = string.Equals(f.FilterName, running.FilterName, StringComparison.OrdinalIgnoreCase);
               RunFilterName = running.DisplayName;
               grid.m_FavoritesName = running.FilterName;
            }
         }
         return this;
      }

      private static InstancesMappingConfiguration CreateMapping(AlarmClient grid)
      {
         string instance;
         grid.GetFullyQualifiedName(out instance);
         InstancesMappingConfiguration mapping = new InstancesMappingConfiguration();
         mapping.SetACInstanceNSectionName(string.IsNullOrEmpty(instance) ? grid.Name : instance);
         return mapping;
      }

      #endregion
   }
}
