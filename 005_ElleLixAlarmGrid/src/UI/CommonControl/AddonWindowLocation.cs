namespace ElleLix.AlarmGrid.UI.CommonControl
{
   /// <summary>
   /// Where the add-on part of an extended file dialog is placed.
   /// </summary>
   public enum AddonWindowLocation
   {
      None,
      Right,
      Bottom
   }
}
