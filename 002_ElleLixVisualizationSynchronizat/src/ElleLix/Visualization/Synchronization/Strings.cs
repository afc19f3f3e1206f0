/*
 * Looks up resource texts by id through one shared ResourceManager, and tests strings for content.
 */
using System.Resources;

namespace ElleLix.Visualization.Synchronization
{
   /// <summary>
   /// String helpers; the texts are in Strings.resx.
   /// </summary>
   internal static class Strings
   {
      private static readonly ResourceManager m_ResourceManager = new ResourceManager(typeof(Strings));

      internal static bool IsValidString(string str)
      {
         // Null and empty both count as invalid; whitespace-only text counts as valid.
         return str != null && str.Length > 0;
      }

      internal static string GetString(string strResourceId)
      {
         return m_ResourceManager.GetString(strResourceId);
      }
   }
}
