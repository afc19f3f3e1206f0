namespace ElleLix.AlarmGrid.Common.HotBackUp
{
   /// <summary>
   /// A hot-backup pair: one name that stands for a primary and a backup alarm provider.
   /// </summary>
   public class HotBackupItem
   {
      public string Name { get; set; }
      public string Primary { get; set; }
      public string Backup { get; set; }
   }
}
