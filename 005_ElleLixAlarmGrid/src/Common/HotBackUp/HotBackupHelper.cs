using System;
using System.Collections.Generic;
using System.IO;

namespace ElleLix.AlarmGrid.Common.HotBackUp
{
   /// <summary>
   /// Looks up the hot-backup pairs of the application. They are kept in the application folder
   /// (beside the alarm-group file) in HotBackup.ini, one "Name=\\Primary\Provider,\\Backup\Provider" line each, under [HotBackup].
   /// </summary>
   public class HotBackupHelper
   {
      private const string HOTBACKUP_FILE = "HotBackup.ini";
      private readonly Dictionary<string, HotBackupItem> m_Items = new Dictionary<string, HotBackupItem>(StringComparer.OrdinalIgnoreCase);

      public HotBackupHelper()
      {
         string almgrp = string.Empty;
         Util.Util.IsAlrmgrpFileExist(ref almgrp);
         if (almgrp.Length == 0)
            return;
         string file = Path.Combine(Path.GetDirectoryName(almgrp), HOTBACKUP_FILE);
         if (!File.Exists(file))
            return;
         bool inSection = false;
         foreach (string raw in File.ReadAllLines(file))
         {
            string line = raw.Trim();
            if (line.StartsWith("["))
            {
               inSection = string.Equals(line, "[HotBackup]", StringComparison.OrdinalIgnoreCase);
               continue;
            }
            int eq = line.IndexOf('=');
            if (!inSection || eq <= 0)
               continue;
            string[] pair = line.Substring(eq + 1).Split(',');
            HotBackupItem item = new HotBackupItem { Name = line.Substring(0, eq).Trim(), Primary = pair[0].Trim(), Backup = pair.Length > 1 ? pair[1].Trim() : string.Empty };
            m_Items[item.Name] = item;
         }
      }

      /// <summary>
      /// The pair named by a provider name (or by a query segment "\\node\name!group"); null when there is none.
      /// </summary>
      public HotBackupItem GetHotBackup(string name)
      {
         if (string.IsNullOrEmpty(name))
            return null;
         HotBackupItem item;
         return m_Items.TryGetValue(ProviderOf(name), out item) ? item : null;
      }

      /// <summary>
      /// True when any segment of an alarm query names a hot-backup pair.
      /// </summary>
      public bool CheckHotBackupExist(string query)
      {
         if (string.IsNullOrEmpty(query))
            return false;
         foreach (string segment in query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
         {
            if (GetHotBackup(segment) != null)
               return true;
         }
         return false;
      }

      private static string ProviderOf(string segment)
      {
         string s = segment.Trim();
         int bang = s.IndexOf('!');
         if (bang >= 0)
            s = s.Substring(0, bang);
         int slash = s.LastIndexOf('\\');
         return slash >= 0 ? s.Substring(slash + 1) : s;
      }
   }
}
