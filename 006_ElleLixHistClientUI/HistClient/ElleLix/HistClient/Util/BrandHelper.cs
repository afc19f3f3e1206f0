using System.IO;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Locates the brand folder: the images (event markers, annotation images) that the
    /// installed product ships beside its assemblies.
    /// </summary>
    public sealed class BrandHelper
    {
        private static readonly BrandHelper s_instance = new BrandHelper();
        private readonly string m_brandFolderPath;

        private BrandHelper()
        {
            m_brandFolderPath = Path.Combine(aaUtilities.GetInstallFolder(), "Brand") + Path.DirectorySeparatorChar;
        }

        public static BrandHelper Instance
        {
            get { return s_instance; }
        }

        /// <summary>
        /// The brand folder, ending with a directory separator so that callers can append a
        /// file name.
        /// </summary>
        public string BrandFolderPath
        {
            get { return m_brandFolderPath; }
        }
    }
}
