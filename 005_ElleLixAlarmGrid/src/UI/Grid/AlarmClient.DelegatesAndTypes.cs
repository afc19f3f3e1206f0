/*
 * Declares the callback delegates and small nested types used by the AlarmClient control, a helper
 * that writes and reads a version header for its saved binary state, and a grid subclass that
 * changes arrow-key handling. Save and Load are a pair: Load expects the reader to sit where Save
 * wrote its header. Load records the version it finds in a static field that every instance
 * shares.
 */
namespace ElleLix.AlarmGrid.UI.Grid
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Windows.Forms;
    using ElleLix.AlarmGrid.Common.Constants;
    using ElleLix.AlarmGrid.Entity.Alarm;
    using ElleLix.AlarmGrid.UI.Shared.Util;
    using ElleLix.Visualization.GraphicLibraryPublic;
    using Infragistics.Win.UltraWinGrid;

    /// <summary>
    /// Alarm client control.
    /// </summary>
    public partial class AlarmClient : UserControl, INotifyPropertyChanged, IWellKnownClientControl, IRuntimeEvents,
                                IExpressionDataChangeCallback, IUndoRedo
    {
        #region Delegates and Types
        private delegate void LanguageChangeHandler();

        public delegate void NewAlarmDelegate();

        /// <summary>
        /// Handler to notify the dashboard that alarm mode has changed.
        /// </summary>
        public delegate void OnAlarmModeChanged();

        public delegate void OnChangeDelegate();

        private enum RequestType
        {
            Subscribe,
            Desubscribe,
            ActiveAlarm,
            AlarmChange
        }

        private delegate ReadOnlyCollection<SlimEvent> RetrieveAlarmEventsUsingRESTDelegate(ref ConnectStatus statusCode);

        /// <summary>
        /// Bundles the result of a SQL connection and view check, so it can be passed as one
        /// argument to SetCheckSQLConnectionAndViewDelegateComplete.
        /// </summary>
        public struct SQLDB
        {
            public SQLMode sqlMode;
            public bool IsDbExist;
            public bool IsCreateViewSuccess;
            public string historianPartner;
        }

        public delegate void SetAlarmListDelegate(List<ElleLix.AlarmGrid.Entity.Alarm.Alarm> alarmList);

        private delegate void SetCheckSQLConnectionAndViewDelegateComplete(SQLDB sqlDB);

        private delegate void SetHistoryBlocksConnectionDelegateComplete(HistoryBlocksDB sqlDB);

        /// <summary>
        /// Handler to notify the dashboard of unload completion.
        /// </summary>
        public delegate void ShutdownDelegate();

        /// <summary>
        /// Handler to notify the dashboard of load completion.
        /// </summary>
        public delegate void StartUpDelegate();

        private delegate void UpdateGridEAC();

        private delegate void WatcherChangedEventHandler(AlarmMgrDataProviderCOM.AlarmRecord[] alarms, int percent, Exception error);

        private delegate void WatcherChangedEventHandler2(AlarmMgrDataProviderCOM.AlarmRecord[] alarms, int percent);
        #endregion
    }
    public class AlarmClientLoadSave
    {
        /// <summary>
        /// Specify the current version 
        /// </summary>
        internal static uint currentloadedversion = 0;

        /// <summary>
        /// Save writes this version. Load returns it for data saved with the header and returns 99
        /// for data without one.
        /// </summary>
        internal static uint LATEST_SERIALIZATION_VERSION = 107;

        public static uint Load(IBinaryReader binReaderEAC)
        {
            // 99 is also the result when the reader is null, or when reading fails before a
            // version is read.
            uint uiLoadedVersion = 99;
            try
            {
                if (binReaderEAC != null)
                {
                    // Keep the position so a headerless stream can be rewound and its first value
                    // read again by the caller.
                    long oldPos = ((IBinaryReader2)binReaderEAC).GetCurrentStreamPosition();

                    int readIfTwoByteHeader = binReaderEAC.ReadInt32();
                    // A leading -1 marks the header written by Save. For example, -1 followed by
                    // 107 makes Load return 107.
                    if (readIfTwoByteHeader == -1)
                    {
                        uiLoadedVersion = binReaderEAC.ReadUInt32();
                    }
                    else
                    {
                        // Any other value is headerless data: the Int32 just read belongs to the
                        // payload, so the stream is sought back to where it was.
                        uiLoadedVersion = 99;
                        ((IBinaryReader2)binReaderEAC).SeekStream(oldPos);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so Load itself never throws.
                MessageUtil.LogTraceMessage("Load(IBinaryReader binReaderEAC) AlarmClientLoadSave error:" + ex.Message);
            }

            // This static value is shared by all AlarmClient instances, so the most recent Load
            // call sets it.
            currentloadedversion = uiLoadedVersion;

            return uiLoadedVersion;
        }


        public static void Save(IBinaryWriter binWriterEAC)
        {
            if (binWriterEAC != null)
            {
                // The -1 marker must come before the version so Load can tell versioned data from
                // older headerless data.
                binWriterEAC.Write(-1);
                binWriterEAC.Write(LATEST_SERIALIZATION_VERSION);
            }
        }
    }

    public class EACGrid : UltraGrid
    {
        const int WM_KEYDOWN = 0x0100;
        const int WM_KEYUP = 0x0101;

        protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, Keys keyData)
        {
            // With zero or one row, Up and Down fall through to the base grid handling.
            if (this.Rows != null && this.Rows.Count > 1)
            {
                switch (keyData)
                {
                    // Up and Down move the active cell one row, and returning true stops further
                    // processing of the key.
                    case Keys.Up:
                        this.PerformAction(UltraGridAction.AboveCell);
                        return true;
                    case Keys.Down:
                        this.PerformAction(UltraGridAction.BelowCell);
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public override bool PreProcessMessage(ref System.Windows.Forms.Message msg)
        {
            // WParam holds the virtual-key code for key messages. It is cast for every message,
            // but it is only acted on when Msg is a key-down or key-up.
            Keys key = (Keys)(int)msg.WParam;
            if ((key == Keys.Left || key == Keys.Down || key == Keys.Up || key == Keys.Right))
            {
                // Arrow keys raise KeyUp or KeyDown directly and are reported as handled, so base
                // preprocessing never sees them.
                if (msg.Msg == WM_KEYUP)
                {
                    this.OnKeyUp(new System.Windows.Forms.KeyEventArgs(key));
                    return true;
                }
                if (msg.Msg == WM_KEYDOWN)
                {
                    this.OnKeyDown(new System.Windows.Forms.KeyEventArgs(key));
                    return true;
                }
            }

            return base.PreProcessMessage(ref msg);
        }
    }


}
