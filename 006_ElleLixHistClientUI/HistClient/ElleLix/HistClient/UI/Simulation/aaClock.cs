using System;

namespace ElleLix.HistClient.UI.Simulation
{
    /// <summary>
    /// The trend's clock: the simulated time while a simulation runs, the real time otherwise.
    /// </summary>
    public static class aaClock
    {
        public static DateTime UtcNow
        {
            get { return aaSimulationAccess.IsSimTime ? aaSimulationAccess.SimulatedUtcNow : DateTime.UtcNow; }
        }
    }
}
