using System.Globalization;
using System.IO;
using ElleLix.AlarmGrid.UI.Grid;

namespace ElleLix.AlarmGrid.Common.Localization
{
   /// <summary>
   /// Gives the shown text of the parts of an alarm record (state, class, type,
   /// comments) and follows the language chosen in the viewer's ini file.
   /// </summary>
   public class LocalizationHelper
   {
      private const string INTOUCH_INI = "InTouch.ini";

      /// <summary>
      /// Set when the language changed and the visible rows must be localized again.
      /// </summary>
      public bool IsLocalizationChange { get; set; }

      /// <summary>
      /// True when the viewer's application folder (with its ini file) is known.
      /// </summary>
      public bool IsInInTouchPath()
      {
         string path = AlmCmtLocalization.InTouchAppPath;
         return !string.IsNullOrEmpty(path) && File.Exists(Path.Combine(path, INTOUCH_INI));
      }

      /// <summary>
      /// Language of the viewer: LanguageID in the ini file, or the current UI culture.
      /// </summary>
      public uint GetCurrentLanguageID()
      {
         uint lcid = (uint)CultureInfo.CurrentUICulture.LCID;
         if (!IsInInTouchPath())
            return lcid;
         return NativeMethods.GetPrivateProfileInt("InTouch", "LanguageID", (int)lcid, Path.Combine(AlmCmtLocalization.InTouchAppPath, INTOUCH_INI));
      }

      /// <summary>
      /// The localized state text when there is one, else the raw state.
      /// </summary>
      public string GetLocalizedState(string state, string localizedState)
      {
         return string.IsNullOrEmpty(localizedState) ? state : localizedState;
      }

      /// <summary>
      /// The class as shown: the alarm systems already give it as display text.
      /// </summary>
      public string GetLocalizedClass(string alarmClass)
      {
         return alarmClass;
      }

      public string GetLocalizedType(string alarmType)
      {
         return alarmType;
      }

      /// <summary>
      /// The comment of an alarm; no translation table holds tag-specific texts, so it stays as it is.
      /// </summary>
      public string GetLocalizedAlarmComment(string entity, string provider, string group, string comment)
      {
         return comment;
      }

      public string GetLocalizedTagComment(string tagName, string comment)
      {
         return comment;
      }
   }
}
