// This node's installation as the platform sets it up: the framework root path, under which
// applications are deployed, the multiplier of the folder synchronizer's wait for a settled
// source, and the folder of the node's application list.
using System.IO;
using System.Reflection;
using Archestra.Visualization.InTouchViewAppRuntimePrimitive;
using Microsoft.Win32;

namespace RuntimePrimitiveHost
{
    public static class Node
    {
        public static void Configure(string rootPath, int folderSyncWaitTime)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Archestra\Framework"))
                key.SetValue("RootPath", rootPath);
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\ElleLix\Framework\GR"))
                key.SetValue("FolderSyncWaitTime", folderSyncWaitTime);
            Directory.CreateDirectory(Path.GetDirectoryName(AppListPath));
        }

        /// <summary>The node's application list, at the place the primitive names.</summary>
        public static string AppListPath
        {
            get
            {
                MethodInfo appListPath = typeof(aaInTouchViewAppRuntime).GetMethod("AppListPath", BindingFlags.NonPublic | BindingFlags.Static);
                return ((string)appListPath.Invoke(null, null)).Replace('\\', Path.DirectorySeparatorChar);
            }
        }
    }
}
