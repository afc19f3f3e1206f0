using ElleLix.AlarmGrid.UI.Grid;
using System;

namespace ElleLix.AlarmGrid.UI.UnredoEntity
{
    /// <summary>
    /// The entity class of Alarm mode control
    /// </summary>
    [Serializable()]
    internal class AlarmModeEntity : ICloneable, IDisposable
    {
        /// <summary>
        /// This is the undo/redo snapshot of the alarm mode page. Sub-objects are owned: Clone
        /// copies them and Dispose disposes them.
        /// </summary>
        private int m_clientMode;

        /// <summary>
        /// Gets or sets the mode of the client.
        /// </summary>
        /// <value>The mode of the client.</value>
        public int ClientMode
        {
            get { return m_clientMode; }
            set { m_clientMode = value; }
        }

        private int m_retrievalMode;

        /// <summary>
        /// Gets or sets the retrieval mode.
        /// </summary>
        /// <value>The retrieval mode.</value>
        public int RetrievalMode
        {
            get { return m_retrievalMode; }
            set { m_retrievalMode = value; }
        }

        private string m_alarmQuery;

        /// <summary>
        /// Gets or sets the alarm query.
        /// </summary>
        /// <value>The alarm query.</value>
        public string AlarmQuery
        {
            get { return m_alarmQuery; }
            set { m_alarmQuery = value; }
        }

        private ElleLix.AlarmGrid.UI.Grid.Properties.AckComment m_ackComment;

        /// <summary>
        /// Gets or sets the ack comment.
        /// </summary>
        /// <value>The ack comment.</value>
        public ElleLix.AlarmGrid.UI.Grid.Properties.AckComment AckComment
        {
            get
            {
                // The getter never returns null, so reading it creates an instance on first
                // access.
                if (m_ackComment == null)
                {
                    m_ackComment = new ElleLix.AlarmGrid.UI.Grid.Properties.AckComment();
                }
                return m_ackComment;
            }
            set { m_ackComment = value; }
        }

        private ElleLix.AlarmGrid.UI.Grid.Properties.Database m_database;

        /// <summary>
        /// Gets or sets the database.
        /// </summary>
        /// <value>The database.</value>
        public ElleLix.AlarmGrid.UI.Grid.Properties.Database Database
        {
            get
            {
                if (m_database == null)
                {
                    // This is built from the control grid. An instance made by the private
                    // constructor has none, so Clone assigns Database explicitly.
                    m_database = new ElleLix.AlarmGrid.UI.Grid.Properties.Database(m_ControlGrid);
                }
                return m_database;
            }
            set { m_database = value; }
        }

        private string m_domain;

        /// <summary>
        /// Gets or sets the domain.
        /// </summary>
        /// <value>The domain.</value>
        public string Domain
        {
            get { return m_domain; }
            set { m_domain = value; }
        }

        private int m_maxDatabaseRecords;

        /// <summary>
        /// Gets or sets the max database records.
        /// </summary>
        /// <value>The max database records.</value>
        public int MaxDatabaseRecords
        {
            get { return m_maxDatabaseRecords; }
            set { m_maxDatabaseRecords = value; }
        }

        private bool m_updateToCurrentTime;

        /// <summary>
        /// Gets or sets the update to current time.
        /// </summary>
        /// <value>The update to current time.</value>
        public bool UpdateToCurrentTime
        {
            get { return m_updateToCurrentTime; }
            set { m_updateToCurrentTime = value; }
        }

        private ElleLix.AlarmGrid.UI.Grid.Properties.TimeRangePicker m_timeRangePicker;

        /// <summary>
        /// Gets or sets the time range picker.
        /// </summary>
        /// <value>The time range picker.</value>
        public ElleLix.AlarmGrid.UI.Grid.Properties.TimeRangePicker TimeRangePicker
        {
            get
            {
                if (m_timeRangePicker == null)
                {
                    // This dereferences m_ControlGrid, so lazy creation needs an instance built
                    // with a non-null AlarmClient.
                    m_timeRangePicker = new ElleLix.AlarmGrid.UI.Grid.Properties.TimeRangePicker(m_ControlGrid.GridManager, m_ControlGrid);
                }
                return m_timeRangePicker;
            }
            set { m_timeRangePicker = value; }
        }

        private AlarmClient m_ControlGrid = null;

        /// <summary>
        /// Return a new AlarmModeEntity clone of this class.
        /// </summary>
        /// <returns>A instance of AlarmModeEntity</returns>
        public object Clone()
        {
            // The private constructor leaves m_ControlGrid null on the copy.
            AlarmModeEntity retval = new AlarmModeEntity();
            retval.ClientMode = this.ClientMode;
            retval.RetrievalMode = this.RetrievalMode;
            retval.AlarmQuery = this.AlarmQuery;
            // Reading AckComment creates one on this instance if absent, so this check always
            // passes and the copy gets its own clone.
            if (this.AckComment != null)
            {
                retval.m_ackComment = (ElleLix.AlarmGrid.UI.Grid.Properties.AckComment)this.AckComment.Clone();
            }
            if (this.Database != null)
            {
                retval.Database = (ElleLix.AlarmGrid.UI.Grid.Properties.Database)this.Database.Clone();
            }
            retval.Domain = this.Domain;
            retval.MaxDatabaseRecords = this.MaxDatabaseRecords;
            retval.UpdateToCurrentTime = this.UpdateToCurrentTime;
            if (this.TimeRangePicker != null)
            {
                retval.TimeRangePicker = (ElleLix.AlarmGrid.UI.Grid.Properties.TimeRangePicker)this.TimeRangePicker.Clone();
            }
            return retval;
        }

        /// <summary>
        /// Initializes a new instance of the AlarmModeEntity class.
        /// </summary>
        private AlarmModeEntity()
        {
        }

        /// <summary>
        /// Initializes a new instance of the AlarmModeEntity class.
        /// </summary>
        /// <param name="controlGrid">The AlarmClient control grid.</param>
        public AlarmModeEntity(AlarmClient controlGrid)
        {
            this.m_ControlGrid = controlGrid;
        }

        #region IDisposable 成员

        /// <summary>
        /// Releases the resource used in this class.
        /// </summary>
        public void Dispose()
        {
            // Fields are reset and owned sub-objects disposed. A later read of a lazy property
            // builds a fresh sub-object.
            m_clientMode = 0;
            m_alarmQuery = null;
            if (m_ackComment != null)
            {
                m_ackComment.Dispose();
                m_ackComment = null;
            }
            if (m_database != null)
            {
                m_database.Dispose();
                m_database = null;
            }
            m_domain = null;
            m_maxDatabaseRecords = 0;
            m_updateToCurrentTime = false;
            if (m_timeRangePicker != null)
            {
                m_timeRangePicker.Dispose();
                m_timeRangePicker = null;
            }
        }

        #endregion
    }
}
