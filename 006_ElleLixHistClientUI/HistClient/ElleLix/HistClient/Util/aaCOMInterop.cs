/*
 * Adds and removes registry entries under HKEY_CLASSES_ROOT\CLSID\{guid} for a type. ComRegister
 * writes the .NET component category and, for controls, the Control marker and the MiscStatus
 * value. ComUnregister deletes those same three subkeys. Both methods build the path through
 * ClassKey, so they always agree on it.
 */
using System;
using Microsoft.Win32;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Extra registry entries written when a COM-visible class of the product is registered
    /// (called from the classes' ComRegisterFunction/ComUnregisterFunction).
    /// </summary>
    public static class aaCOMInterop
    {
        // OLEMISC flags of a control: RECOMPOSEONRESIZE, CANTLINKINSIDE, INSIDEOUT,
        // ACTIVATEWHENVISIBLE, SETCLIENTSITEFIRST.
        private const string ControlMiscStatus = "131457";

        public static void ComRegister(Type t, bool isControl)
        {
            // CreateSubKey opens the key if it already exists, so registering twice writes over
            // the entries instead of failing.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(ClassKey(t)))
            {
                using (RegistryKey categories = key.CreateSubKey("Implemented Categories"))
                {
                    // Category: .NET component.
                    categories.CreateSubKey("{62C8FE65-4EBB-45e7-B440-6E39B2CDBF29}").Close();
                }
                if (isControl)
                {
                    key.CreateSubKey("Control").Close();
                    using (RegistryKey misc = key.CreateSubKey("MiscStatus"))
                    {
                        // An empty value name sets the key's default value, which is where
                        // MiscStatus is read from.
                        misc.SetValue("", ControlMiscStatus);
                    }
                }
            }
        }

        public static void ComUnregister(Type t)
        {
            // The key is opened writable so that subkeys can be deleted. A class that was never
            // registered has no key, so the method returns.
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(ClassKey(t), true))
            {
                if (key == null)
                {
                    return;
                }
                // Passing false makes a missing subkey no error, so a class registered without
                // isControl unregisters cleanly. The CLSID key itself is left in place.
                key.DeleteSubKeyTree("Implemented Categories", false);
                key.DeleteSubKeyTree("Control", false);
                key.DeleteSubKeyTree("MiscStatus", false);
            }
        }

        private static string ClassKey(Type t)
        {
            // The "B" format puts the GUID in braces, the form that CLSID key names use.
            return @"CLSID\" + t.GUID.ToString("B");
        }
    }
}
