/*
 * Static helpers that check numeric text, convert colors between RGB(r,g,b), HTML and packed ARGB
 * forms, measure and cut strings where characters above code 255 count as two units, and localize
 * alarm records. Three resource managers are built once, when the class is first used.
 * GetErrorMessage, GetDescription and GetLocalizationString each pass one of them to
 * GetValueFromResource for lookup and formatting. The color parsers report every failure as a
 * UserException carrying a localized message. UpdateLocalizedAlarmState also fills the static
 * StateMapping table, which maps localized state text back to its raw state for the whole process.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Reflection;
using System.Text;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Common.Localization;
using ElleLix.AlarmGrid.Entity.Alarm;
using ElleLix.AlarmGrid.UI.Grid.GridManager;

using System.Text.RegularExpressions;
#endregion

namespace ElleLix.AlarmGrid.Common.Util
{
    /// <summary>
    /// String util class
    /// </summary>
    public class StringUtil
    {
        /// <summary>
        /// Each manager reads resources embedded in this assembly, and GetString resolves against
        /// the current UI culture. This one feeds the error texts placed in UserException.
        /// </summary>
        private static ResourceManager rm = new ResourceManager("ArchestrA.AlarmGrid.UI.EAC_Error", Assembly.GetExecutingAssembly());
        private static ResourceManager rm_description = new ResourceManager("ArchestrA.AlarmGrid.UI.EAC_Description", Assembly.GetExecutingAssembly());
        private static ResourceManager rm_msg = new ResourceManager("ArchestrA.AlarmGrid.UI.EAC", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Maps localized state text to the raw state string. Only UpdateLocalizedAlarmState fills
        /// it, nothing here clears it, and every caller shares it.
        /// </summary>
        private static Dictionary<string, string> stateMapping = new Dictionary<string, string>();

        /// <summary>
        /// Returns the live dictionary itself, so any change a caller makes is seen everywhere.
        /// </summary>
        public static Dictionary<string, string> StateMapping
        {
            get { return StringUtil.stateMapping; }

        }
        /// <summary>
        /// Check if the input is Integer
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool IsInteger(string source)
        {
            int result;
            // TryParse allows surrounding white space and a leading sign. Null, non-numeric or
            // out-of-range input gives false.
            return int.TryParse(source, out result);
        }
        /// <summary>
        /// Check if the input is numeric string
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool IsNumeric(string source)
        {
            if (source == null)
                return false;

            // Removes every run of ASCII digits and counts the text as numeric if nothing is left.
            // So "123" is true, while "-5", "1.5" and " 1" are false, and an empty string is true.
            Regex reg = new Regex("[0-9]+");
            source = reg.Replace(source, "");
            if (source.Length == 0)
                return true;
            return false;

        }

        public static bool IsDecimal(string source)
        {
            if (source == null)
                return false;
            bool bValid = true;

            try
            {
                // Any conversion failure, such as bad format or a value beyond the decimal range,
                // is caught and reported as false. The decimal separator follows the current
                // culture.
                Convert.ToDecimal(source);
            }
            catch
            {
                bValid = false;
            }
            return bValid;
        }
        /// <summary>
        /// Check if the source string is Integer
        /// </summary>
        /// <param name="source"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public static bool IsInteger(string source, out int result)
        {
            return int.TryParse(source, out result);
        }
        /// <summary>
        /// Check if the input string is a Integer and > 0
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        public static bool IsPositiveInteger(string source)
        {
            if (!IsInteger(source))
            {
                return false;
            }

            // This second parse runs only after IsInteger has succeeded, so it cannot throw. Zero
            // and negative values return false.
            return int.Parse(source) > 0;
        }
        /// <summary>
        ///  Convert color type to string
        /// </summary>
        /// <param name="colorValue"></param>
        /// <returns></returns>
        public static string ConvertColorToRGB(Color colorValue)
        {
            // Alpha is dropped, so Color.FromArgb(128, 255, 0, 0) gives "RGB(255,0,0)", the form
            // ConvertRGBToColor reads back.
            string strResult = "RGB(" + colorValue.R.ToString()
                                      + "," + colorValue.G.ToString()
                                      + "," + colorValue.B.ToString() + ")";
            return strResult;
        }
        /// <summary>
        /// Convert string to color. Stings are valid in the format RGB(r,g,b)
        /// </summary>
        /// <param name="rgbValue"></param>
        /// <returns></returns>
        public static Color ConvertRGBToColor(string rgbValue)
        {
            // Upper-casing lets "rgb(...)" match. A null argument throws here, before the try
            // block, so it is not wrapped in a UserException.
            rgbValue = rgbValue.ToUpper();
            //Remove blanks in the beginning and..
            rgbValue = rgbValue.Trim();
            try
            {
                if (rgbValue.StartsWith("RGB(") && rgbValue.EndsWith(")"))
                {
                    // Cuts the four-character prefix and the closing parenthesis, so " rgb(10,
                    // 20,30) " becomes "10, 20,30". int.Parse accepts the spaces around each part.
                    rgbValue = rgbValue.Substring(4, rgbValue.Length - 5);
                    string[] strArr;
                    strArr = rgbValue.Split(new char[] { ',' });
                    if (strArr.Length != 3)
                        throw new UserException();

                    // Parts outside 0 to 255 make FromArgb throw, and non-numeric parts make
                    // int.Parse throw; both land in the catch below. The color is always fully
                    // opaque.
                    return Color.FromArgb(int.Parse(strArr[0]), int.Parse(strArr[1]), int.Parse(strArr[2]));

                }
                else  //not a valid formatted string
                {
                    throw new UserException();
                }
            }
            catch (System.Exception)
            {
                // Every failure above, including the bare UserExceptions, is re-raised with the
                // same Error_ConvertStringToColor text.
                throw new UserException(GetErrorMessage("Error_ConvertStringToColor"));

            }
        }
        /// <summary>
        /// Convert Color Color type to string(HTML Format)
        /// </summary>
        /// <param name="colorValue"></param>
        /// <returns></returns>
        public static string ConvertColorToString(Color colorValue)
        {
            string strResult = ColorTranslator.ToHtml(colorValue);
            return strResult;
        }
        /// <summary>
        /// Convert string(HTML format) to color
        /// </summary>
        /// <param name="colorStr"></param>
        /// <returns></returns>
        public static Color ConvertStringToColor(string colorStr)
        {
            try
            {
                // Accepts forms such as "#FF0000" or a known color name.
                Color aColor = ColorTranslator.FromHtml(colorStr);
                return aColor;
            }
            catch
            {
                throw new UserException(GetErrorMessage("Error_ConvertStringToColor"));
            }
        }
        /// <summary>
        /// Convert color to integer
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        public static int ConvertColorToInteger(Color color)
        {
            // Packs alpha, red, green and blue into one int. ConvertIntegerToColor reverses this,
            // though a named color comes back unnamed.
            return color.ToArgb();
        }
        /// <summary>
        /// Convert integer to color
        /// </summary>
        /// <param name="intValue"></param>
        /// <returns></returns>
        public static Color ConvertIntegerToColor(int intValue)
        {
            return Color.FromArgb(intValue);
        }
        /// <summary>
        /// Generate GUID.
        /// </summary>
        /// <returns></returns>
        public static string GetGUID()
        {
            Guid guid = Guid.NewGuid();
            return guid.ToString();
        }
        public static string CheckNull(string source)
        {
            // Null and empty both come back as an empty string, so callers never receive null.
            if
                (String.IsNullOrEmpty(source))
            {
                return "";
            }
            else
                return source;
        }
        public static string ConvertObjToString(object obj)
        {
            if (obj == null)
            {
                return "";
            }
            return obj.ToString();
        }
        public static string GetErrorMessage(string key, params object[] parameters)
        {
            return GetValueFromResource(rm, key, parameters);
        }
        public static string GetDescription(string key, params object[] parameters)
        {
            return GetValueFromResource(rm_description, key, parameters);

        }
        public static string GetLocalizationString(string key, params object[] parameters)
        {
            return GetValueFromResource(rm_msg, key, parameters);

        }
        /// <summary>
        /// Looks up the trimmed key, then fills its placeholders with String.Format. A null manager
        /// or an empty key returns an empty string, as does any exception thrown by the lookup
        /// itself.
        /// </summary>
        private static string GetValueFromResource(ResourceManager rm, string key, object[] parameters)
        {
            if (rm == null || String.IsNullOrEmpty(key))
            {
                return "";
            }
            string strResult = "";
            try
            {
                strResult = rm.GetString(key.Trim());
            }
            catch
            {
                return "";
            }
            int count = parameters.Length;
            // The argument array is three slots longer than the parameters, and the extra slots
            // stay null, which String.Format prints as empty. With one parameter the array has
            // four slots, so "{0} {3}" formats but "{4}" throws.
            int length = count + 3;
            object[] obj_array = new object[length];

            //if no parameter in string.return result directly.
            if (parameters == null)
            {
                return strResult;
            }

            // Placeholder {i} receives parameters[i].
            for (int i = 0; i < count; i++)
            {
                obj_array.SetValue(parameters[i], i);
            }
            try
            {
                strResult = String.Format(strResult, obj_array);
            }
            catch (System.Exception fe)
            {
                // The format error's message becomes the argument of the localized
                // Error_FormatMessage text.
                throw new UserException(GetErrorMessage("Error_FormatMessage", fe.Message));
            }
            return strResult;
        }


        /// <summary>
        /// Counts each character above code 255 as two units and every other character as one, so
        /// "ab" gives 2 and "a中" gives 3. A null source throws.
        /// </summary>
        public static int GetDoubleByteLength(string source)
        {
            int length = source.Length;
            char[] array;
            array = source.ToCharArray();
            for (int i = 0; i < array.Length; i++)
            {
                if (Convert.ToInt32(array[i]) > 255)
                {
                    length++;
                }
            }
            return length;
        }
        public static string GetDoubleByteStringLeft(string source, int aLength)
        {
            // A limit of two or less returns the whole source unchanged, whatever its length.
            if (aLength <= 2)//in case.
            {
                return source;
            }
            char[] charArray = source.ToCharArray();

            int charLength = charArray.Length;
            int realLength = 0;
            StringBuilder sb = new StringBuilder();
            // Uses the same two-unit rule and stops at the first character that would pass the
            // limit. With "ab中c" and a limit of 3, a and b reach 2 and 中 would reach 4, so the
            // result is "ab".
            for (int i = 0; i < charLength; i++)
            {
                if (Convert.ToInt32(charArray[i]) > 255)
                {
                    realLength = realLength + 2;
                }
                else
                {
                    realLength++;
                }
                if (realLength > aLength)
                {
                    break;
                }

                sb.Append(charArray[i].ToString());

            }
            string ss = sb.ToString();
            return ss;
        }
        public static string[] SplitQuerys(string querys)
        {
            // Adjacent separators leave empty entries, so "a, b" yields "a", "" and "b".
            char[] seperater = { '\t', '\r', '\n', ' ', ',' };
            string[] result = querys.Split(seperater);
            return result;
        }


        public static void UpdateLocalizedAlarmRecord(Alarm localizedAlarm, LocalizationHelper locHelper)
        {
            // A null argument leaves the alarm unchanged. For Application Server alarms whose
            // upper-cased type contains HI or LO (so HIHI and LOLO too), the comment key is tag
            // plus type, as in "Tank1.HI"; all other alarms use the tag name alone.
            if (localizedAlarm != null && locHelper != null)
            {
                //Update the alarm type, we need special processing for each type.. 
                if (String.Compare(localizedAlarm.Provider, "Application Server", StringComparison.OrdinalIgnoreCase) == 0
                    && (localizedAlarm.Type.ToUpper().Contains("HI") || localizedAlarm.Type.ToUpper().Contains("LO")))
                {
                    //Add the TAGNAME.TYPENAME as part of the entity name for the Loc Entity      
                    localizedAlarm.AlarmComment = locHelper.GetLocalizedAlarmComment(localizedAlarm.TagName.Trim() + "." + localizedAlarm.Type.Trim(), localizedAlarm.Provider, localizedAlarm.Group, localizedAlarm.AlarmComment == null ? string.Empty : localizedAlarm.AlarmComment);
                }
                else
                {
                    // A null comment is passed as empty in both branches. The type is localized
                    // only after this, because the comment key above needs the unlocalized type.
                    localizedAlarm.AlarmComment = locHelper.GetLocalizedAlarmComment(localizedAlarm.TagName.Trim(), localizedAlarm.Provider, localizedAlarm.Group, localizedAlarm.AlarmComment == null ? string.Empty : localizedAlarm.AlarmComment);
                }

                //Update the TagDescription            
                localizedAlarm.TagComment = locHelper.GetLocalizedTagComment(localizedAlarm.TagName, localizedAlarm.TagComment);                            
                //Update the Class
                localizedAlarm.Class = locHelper.GetLocalizedClass(localizedAlarm.Class);
                //Update the type
                localizedAlarm.Type = locHelper.GetLocalizedType(localizedAlarm.Type);
            }            
        }

        /// <summary>
        /// Replaces State with localized text and records which raw state produced it. The resource
        /// key is the trimmed, upper-cased raw state; if that lookup throws, the raw state text
        /// goes to locHelper instead.
        /// </summary>
        public static void UpdateLocalizedAlarmState(Alarm localizedAlarm, LocalizationHelper locHelper)
        {
            //Update the state.
            string stateKey = null;
            string state;
            try
            {
                stateKey = localizedAlarm.State.ToString();
                state = StringUtil.GetLocalizationString(localizedAlarm.State.ToString().Trim().ToUpper());
            }
            catch
            {
                state = localizedAlarm.State.ToString();//Default display if are not able to locate the localized strings
            }

            localizedAlarm.State = locHelper.GetLocalizedState(localizedAlarm.State, state);
            string value;
            // Only the first raw state seen for a given localized text is kept.
            if (!StringUtil.StateMapping.TryGetValue(localizedAlarm.State, out value))
            {
                try
                {
                    StringUtil.StateMapping.Add(localizedAlarm.State, stateKey);

                }
                catch (ArgumentException ex)
                {
                    // An ArgumentException from Add is only logged as a warning, so the mapping
                    // step never stops localization.
                    MessageUtil.LogWarningMessage("Failed to add item to dictioanry " + ex.Message);
                }
            }
        }

        ///New function added to localize the time 
        public static void UpdatedTimeformatAlarmRecord(Alarm alarmData, TimeFormatManager tfManager)
        {
            // Nothing changes if either argument is null. Otherwise the same TimeFormatManager
            // formats all three raw timestamps.
            if (alarmData != null && tfManager != null)
            {
                alarmData.FormattedOriginalAlarmTime = tfManager.GetTimeString(alarmData.OriginalAlarmTime);
                alarmData.FormattedLastChangedTime = tfManager.GetTimeString(alarmData.LastChangedTime);
                alarmData.FormattedTime = tfManager.GetTimeString(alarmData.Time);
            }
        }
    }
}
