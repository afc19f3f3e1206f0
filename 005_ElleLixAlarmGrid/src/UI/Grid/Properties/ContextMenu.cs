/*
 * Holds one on/off switch per context-menu item of the grid, each starting as true, and stores
 * them either as a bare run of booleans in a binary stream or as one attribute per item in XML.
 * Every save and load walks the bool properties found by reflection through Items, so a new bool
 * property joins both formats without further code. Binary values carry no names, so Save and Load
 * must see the same properties in the same order. LoadOldVersion reads the shorter run that lacks
 * the shelve items.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace ElleLix.AlarmGrid.UI.Grid.Properties
{
   /// <summary>
   /// Which items the grid's context menu offers. The older saved format has no shelve items.
   /// </summary>
   public class ContextMenu
   {
      public bool AckAll { get; set; } = true;
      public bool AckOthers { get; set; } = true;
      public bool AckSelected { get; set; } = true;
      public bool AckSelectedGroups { get; set; } = true;
      public bool AckSelectedPriorities { get; set; } = true;
      public bool AckSelectedTags { get; set; } = true;
      public bool AckVisible { get; set; } = true;
      public bool Favorites { get; set; } = true;
      public bool Freeze { get; set; } = true;
      public bool Hidden { get; set; } = true;
      public bool HideAll { get; set; } = true;
      public bool HideOthers { get; set; } = true;
      public bool HideSelected { get; set; } = true;
      public bool HideSelectedGroups { get; set; } = true;
      public bool HideSelectedPriorities { get; set; } = true;
      public bool HideSelectedTags { get; set; } = true;
      public bool HideVisible { get; set; } = true;
      public bool Requery { get; set; } = true;
      public bool Reset { get; set; } = true;
      public bool Sort { get; set; } = true;
      public bool Statistics { get; set; } = true;
      public bool UnhideAll { get; set; } = true;
      public bool ShelveAll { get; set; } = true;
      public bool ShelveOthers { get; set; } = true;
      public bool ShelveSelected { get; set; } = true;
      public bool ShelveSelectedGroups { get; set; } = true;
      public bool ShelveSelectedPriorities { get; set; } = true;
      public bool ShelveSelectedSeverities { get; set; } = true;
      public bool ShelveSelectedTags { get; set; } = true;
      public bool ShelveVisible { get; set; } = true;
      public bool UnshelveAll { get; set; } = true;
      public bool UnshelveOthers { get; set; } = true;
      public bool UnshelveSelected { get; set; } = true;
      public bool UnshelveSelectedGroups { get; set; } = true;
      public bool UnshelveSelectedPriorities { get; set; } = true;
      public bool UnshelveSelectedSeverities { get; set; } = true;
      public bool UnshelveSelectedTags { get; set; } = true;
      public bool UnshelveVisible { get; set; } = true;

      /// <summary>
      /// Yields the bool properties. With withShelve false it drops every one whose name contains
      /// "shelve" in any letter case, which also drops the Unshelve items. That leaves 22 of the
      /// 38, AckAll through UnhideAll.
      /// </summary>
      private IEnumerable<PropertyInfo> Items(bool withShelve)
      {
         foreach (PropertyInfo p in typeof(ContextMenu).GetProperties())
         {
            if (p.PropertyType == typeof(bool) && (withShelve || p.Name.IndexOf("shelve", StringComparison.OrdinalIgnoreCase) < 0))
               yield return p;
         }
      }

      public void Save(IBinaryWriter writer)
      {
         foreach (PropertyInfo p in Items(true))
            writer.Write((bool)p.GetValue(this, null));
      }

      public void Load(IBinaryReader reader)
      {
         foreach (PropertyInfo p in Items(true))
            p.SetValue(this, reader.ReadBoolean(), null);
      }

      /// <summary>
      /// Reads only 22 booleans, so the 16 shelve items keep the values they had before the call.
      /// </summary>
      public void LoadOldVersion(IBinaryReader reader)
      {
         foreach (PropertyInfo p in Items(false))
            p.SetValue(this, reader.ReadBoolean(), null);
      }

      /// <summary>
      /// Writes one attribute per item on node.
      /// </summary>
      public void Save(XmlDocument doc, XmlNode node)
      {
         foreach (PropertyInfo p in Items(true))
         {
            XmlAttribute attribute = doc.CreateAttribute(p.Name);
            // bool.ToString gives "True" or "False", which bool.Parse in Load reads back.
            attribute.Value = p.GetValue(this, null).ToString();
            node.Attributes.SetNamedItem(attribute);
         }
      }

      public void Load(XmlNode node)
      {
         foreach (PropertyInfo p in Items(true))
         {
            XmlAttribute attribute = node.Attributes[p.Name];
            // An absent attribute leaves the item as it is, so XML lacking some items still loads.
            // A value that is not a true/false text makes bool.Parse throw.
            if (attribute != null)
               p.SetValue(this, bool.Parse(attribute.Value), null);
         }
      }
   }
}
