using System.Resources;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The images shared by the trend (tag type icons, freeze and replay badges), embedded as
    /// ElleLix.HistClient.UI.CommonResource.resources.
    /// </summary>
    internal static class CommonResource
    {
        private static ResourceManager s_resourceManager;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (s_resourceManager == null)
                {
                    s_resourceManager = new ResourceManager("ElleLix.HistClient.UI.CommonResource", typeof(CommonResource).Assembly);
                }
                return s_resourceManager;
            }
        }
    }
}
