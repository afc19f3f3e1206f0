/*
 * Carries the retrieval settings of one data request as a fixed set of values. The constructor
 * takes all eighteen values and stores them unchanged. Each property has a private setter, so
 * other code can read the values but not change them after construction.
 */
using ElleLix.HistClient.Database;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// The retrieval settings of one data request, as handed to the host's data container that
    /// runs the query (source, mode, limits, filters and rules).
    /// </summary>
    public class aaRetrievalOptions
    {
        /// <summary>
        /// No checks are made: null strings, negative limits and any enum values are stored as
        /// given. Several neighbouring parameters are int, so swapping two arguments would still
        /// compile and silently store the wrong setting.
        /// </summary>
        public aaRetrievalOptions(aaRetrievalSource source, aaRetrievalMode mode, int rowLimit, int cycleCount, int resolution,
                                  aaInterpolationType interpolationType, int timeDeadband, double valueDeadband,
                                  aaRetrievalVersion version, aaTimeStampRules timeStampRule, aaQualityRules qualityRule,
                                  aaStateCalculation stateCalculation, string state, string analogFilter, bool phantomFilter,
                                  int summaryFrequency, int movingAverageValues, int maxSamplesPerTag)
        {
            Source = source;
            Mode = mode;
            RowLimit = rowLimit;
            CycleCount = cycleCount;
            Resolution = resolution;
            InterpolationType = interpolationType;
            TimeDeadband = timeDeadband;
            ValueDeadband = valueDeadband;
            Version = version;
            TimeStampRule = timeStampRule;
            QualityRule = qualityRule;
            StateCalculation = stateCalculation;
            State = state;
            AnalogFilter = analogFilter;
            PhantomFilter = phantomFilter;
            SummaryFrequency = summaryFrequency;
            MovingAverageValues = movingAverageValues;
            MaxSamplesPerTag = maxSamplesPerTag;
        }

        /// <summary>
        /// Only this class's constructor assigns these, so a value read from an instance stays the
        /// same for its whole life.
        /// </summary>
        public aaRetrievalSource Source { get; private set; }
        public aaRetrievalMode Mode { get; private set; }
        public int RowLimit { get; private set; }
        public int CycleCount { get; private set; }
        public int Resolution { get; private set; }
        public aaInterpolationType InterpolationType { get; private set; }
        public int TimeDeadband { get; private set; }
        public double ValueDeadband { get; private set; }
        public aaRetrievalVersion Version { get; private set; }
        public aaTimeStampRules TimeStampRule { get; private set; }
        public aaQualityRules QualityRule { get; private set; }
        public aaStateCalculation StateCalculation { get; private set; }
        /// <summary>
        /// State and AnalogFilter are plain text, kept as passed; either may be null or empty.
        /// </summary>
        public string State { get; private set; }
        public string AnalogFilter { get; private set; }
        public bool PhantomFilter { get; private set; }
        public int SummaryFrequency { get; private set; }
        public int MovingAverageValues { get; private set; }
        public int MaxSamplesPerTag { get; private set; }
    }
}
