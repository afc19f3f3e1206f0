namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Support the explicit calculation of stateful information depending on the StateCalculation 
    /// that was provided when the tag was added
    /// </summary>
    class aaRetrievalParameters
    {
        #region Private Members

        /// <summary>
        /// Read-only after construction: every value is fixed by the constructor and exposed
        /// through getters only, so one instance can describe one request or tag without being
        /// changed later.
        /// </summary>
        private bool m_bGetSummaryData;
        private Database.aaRetrievalMode m_RetrievalMode;
        //
        //Always deal as if we have a good state calculation type provided
        //
        private Database.aaStateCalculation m_StateCalc;
        //
        //Support dynamic resolution managed by caller as desired.  
        //Values can vary per tag in each channel or per request
        //
        private int m_iResolution;

        private int m_iPixels;

        private int m_iMovingAverageValues;

        #endregion

        #region Constructors
        /// <summary>
        /// Arguments are stored as given, with no range or consistency checks. Callers must supply
        /// valid values, including a state calculation, for use during retrieval.
        /// </summary>
        public aaRetrievalParameters( bool getSummaryData, Database.aaRetrievalMode retrievalMode, Database.aaStateCalculation stateCalc, int resolution, int pixels, int movingAverageValues)
        {
            m_bGetSummaryData = getSummaryData;
            
            m_RetrievalMode = retrievalMode;
            
            m_StateCalc = stateCalc;
            
            m_iResolution = resolution;

            m_iPixels = pixels;

            m_iMovingAverageValues = movingAverageValues;
        }
        #endregion
        #region Public Members
        public bool GetSummaryData
        {
            get
            {
                return m_bGetSummaryData;
            }
        }
        public Database.aaRetrievalMode RetrievalMode
        {
            get
            {
                return m_RetrievalMode;
            }
        }

        public Database.aaStateCalculation StateCalc
        {
            get
            {
                return m_StateCalc;
            }
        }
        public int Resolution
        {
            get
            {
                return m_iResolution;
            }
        }

        public int Pixels
        {
            get
            {
                return m_iPixels;
            }
        }
        
        /// <summary>
        /// Returned unchanged from the constructor. Whether zero means no averaging is up to the
        /// code that reads it.
        /// </summary>
        public int MovingAverageValues
        {
            get
            {
                return m_iMovingAverageValues;
            }
        }
        #endregion
    }
}
