using System.Threading;

namespace Archestra.Visualization.InTouchViewAppRuntimePrimitive
{
    /// <summary>
    /// Named semaphores by which processes announce that they run.
    /// </summary>
    internal static class ProcessSemaphore
    {
        /// <summary>
        /// True while some process holds a semaphore of this name.
        /// </summary>
        public static bool Exists(string name)
        {
            Semaphore semaphore;
            if (!Semaphore.TryOpenExisting(name, out semaphore))
            {
                return false;
            }
            semaphore.Dispose();
            return true;
        }
    }
}
