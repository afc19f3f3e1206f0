/*
 * Helpers for selecting WinForms combo items, a fixed en-US culture, parsing dates in the UI
 * culture, and finding and reading almgrp.ini. IsAlrmgrpFileExist builds the ini path from the
 * InTouch application directory and returns it by ref. GetProviderStrs reads numbered provider
 * keys from a section of a given ini file.
 */
#region Using Directives
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.Common.Exception;
using System.Drawing;
using ElleLix.AlarmGrid.UI.Provider;
using System.Globalization;
using System.Runtime.InteropServices;
using ElleLix.AlarmGrid.Common.Localization;
#endregion
namespace ElleLix.AlarmGrid.Common.Util
{
    /// <summary>
    /// Util class
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// Copies a key's value, or the default when the key is absent, into the buffer and returns
        /// the number of characters copied.
        /// </summary>
        [DllImport("kernel32")]
        private static extern UInt32 GetPrivateProfileString(string AppName, string KeyName, string Default, [Out] StringBuilder ReturnedString, UInt32 Size, string FileName);

        [DllImport("ItAppPath.dll", CharSet = CharSet.Auto)]
        private static extern int wwGetProfileString(
           [MarshalAs(UnmanagedType.LPStr)]
      string AppName,
           [MarshalAs(UnmanagedType.LPStr)]
      string KeyName,
           [MarshalAs(UnmanagedType.LPStr)]
      string Default,
           [MarshalAs(UnmanagedType.LPStr)]
      StringBuilder returnString,
                    int size);

        [DllImport("ItAppPath.dll", CharSet = CharSet.Auto)]
        private static extern int wwGetProfileInt(
[MarshalAs(UnmanagedType.LPStr)]
  string AppName,
[MarshalAs(UnmanagedType.LPStr)]
  string KeyName,
       int size);

        //determines whether the application path is a network path
        [DllImport("shlwapi.dll")]
        private static extern bool PathIsNetworkPath(string pszPath);

        /// <summary>
        /// Selects the first item whose ToString text equals the value's. With no match or a null
        /// value the first item is selected, and an empty combo is left alone.
        /// </summary>
        public static void BindComboValue(ComboBox cmb, object value)
        {
            if (cmb.Items.Count > 0 && value != null)
            {
                foreach (object item in cmb.Items)
                {
                    if (item.ToString() == value.ToString())
                    {
                        cmb.SelectedItem = item;
                        return;

                    }
                }
                cmb.SelectedIndex = 0;
            }
            else if (cmb.Items.Count > 0 && value == null)
            {
                cmb.SelectedIndex = 0;
            }
        }

        public static void BindComboNameDescValue(ComboBox cmb, object value)
        {
            if (cmb.Items.Count > 0 && value != null)
            {
                foreach (object item in cmb.Items)
                {
                    // Only NameDesc items are compared, by Description. A list with no NameDesc
                    // items always falls back to index 0.
                    if (item.GetType() == typeof(EnumDescriptionAttribute.NameDesc))
                    {
                        if (((EnumDescriptionAttribute.NameDesc)item).Description == value.ToString())
                        {
                            cmb.SelectedItem = item;
                            return;

                        }
                    }
                }
                cmb.SelectedIndex = 0;
            }
            else if (cmb.Items.Count > 0 && value == null)
            {
                cmb.SelectedIndex = 0;
            }
        }

        public static CultureInfo GetDefaultCultureInfo()
        {
            // Creates a new en-US instance on each call, unaffected by machine or user settings.
            return new CultureInfo("en-US");
        }

        public static string[] GetProviderStrs(string sectionstr, string AlmgrpPath)
        {
            int i = 1;
            string[] mProviders = new string[100];
            string[] ProviderStrArray = new string[100];

            UInt32 Size = 1000;
            StringBuilder Temp = new StringBuilder(Convert.ToInt32(Size));
            // Reads Provider1, Provider2 and so on until a key is missing or empty, up to 100
            // keys. If Provider3 is absent, only the first two slots are filled and the rest stay
            // null. The reused buffer is overwritten on each call, and values longer than 999
            // characters are truncated.
            for (i = 1; i <= 100; i++)
            {
                ProviderStrArray[i - 1] = "Provider" + i;
                GetPrivateProfileString(sectionstr, ProviderStrArray[i - 1], "", Temp, Size, AlmgrpPath);
                if (Temp.Length != 0)
                {
                    mProviders[i - 1] = Temp.ToString();
                }
                else
                {
                    break;
                }
            }
            return mProviders;
        }
        public static bool IsAlrmgrpFileExist(ref string AlmgrpPath)
        {
            bool IsAlrmgrpFileExist = false;
            int nSize = 1000;
            int IsCacheEnabled = 0;
            StringBuilder returnString = new StringBuilder(Convert.ToInt32(nSize));
            wwGetProfileString("InTouch", "ApplicationDirectory", "", returnString, nSize);
            IsCacheEnabled = wwGetProfileInt("InTouch", "ViewNADCopyApplicationOnStartup", IsCacheEnabled);

            // A network application directory is replaced by AlmCmtLocalization.InTouchAppPath
            // only when the startup integer is nonzero.
            bool isNetworkPath = PathIsNetworkPath(returnString.ToString());
            AlmgrpPath = returnString.ToString();
            if (IsCacheEnabled != 0 & isNetworkPath)
            {
                AlmgrpPath = AlmCmtLocalization.InTouchAppPath;
            }
            // An empty directory leaves the path empty and returns false. Otherwise the caller
            // gets the full path even if the file is missing, so C:\App becomes
            // C:\App//almgrp.ini.
            if (AlmgrpPath.Length != 0)
            {
                AlmgrpPath = AlmgrpPath + @"//almgrp.ini";
                IsAlrmgrpFileExist = File.Exists(AlmgrpPath);
            }
            return IsAlrmgrpFileExist;
        }
        public static bool GetCultureDate(string source, out DateTime date)
        {

            // Uses the current UI culture's date format, not the current culture. On failure the
            // date is DateTime.MinValue.
            if (DateTime.TryParse(source,
                System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat, DateTimeStyles.None, out date))
            {
                return true;
            }
            else return false;
        }
    }
}
