using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using ElleLix.HistClient.TimeRangePicker;
using ElleLix.HistClient.UI.Simulation;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    /// <summary>
    /// Picks the time range of a trend or query: a start and an end time, shown in the picker's
    /// time zone, and a duration. A fixed duration is the last N minutes, hours or days up to the
    /// current time (the given times do not matter); any other keeps the given start and end.
    /// The "update to current time" button moves the range, keeping its length, to end at the
    /// current time; editing the end turns it off. In relative date mode the range is
    /// also shown as offsets from a reference time.
    /// Child order (callers enable children by index): the row panel holds the start picker,
    /// the duration list, the end picker, the update button, the trend mode and the reference
    /// time.
    /// </summary>
    public class aaTimeRangePicker : UserControl
    {
        public delegate void DateRangeChangedDelegate(object sender, aaDateRangeChangedArgs args);
        public delegate void EnteredTimeRangePickerDelegate();
        public delegate void LeftTimeRangePickerDelegate();
        public delegate void ResetUpdateToCurrentTimeButtonStateDelegate();
        public delegate void SetUpdateToCurrentTimeButtonStateDelegate();

        /// <summary>The range or its duration changed.</summary>
        public event DateRangeChangedDelegate OnDateRangeChanged;
        public event EnteredTimeRangePickerDelegate EnteredTimeRangePicker;
        public event LeftTimeRangePickerDelegate LeftTimeRangePicker;
        /// <summary>The user turned "update to current time" off (by the button or by editing the end).</summary>
        public event ResetUpdateToCurrentTimeButtonStateDelegate ResetUpdateToCurrentTimeButtonState;
        /// <summary>The user turned "update to current time" on.</summary>
        public event SetUpdateToCurrentTimeButtonStateDelegate SetUpdateToCurrentTimeButtonState;

        private static readonly aaTimeRangeEnumeration[] s_fixedDurations =
        {
            aaTimeRangeEnumeration.Minute1, aaTimeRangeEnumeration.Minute5, aaTimeRangeEnumeration.Minute10,
            aaTimeRangeEnumeration.Minute15, aaTimeRangeEnumeration.Minute30, aaTimeRangeEnumeration.Hour1,
            aaTimeRangeEnumeration.Hour2, aaTimeRangeEnumeration.Hour4, aaTimeRangeEnumeration.Hour8,
            aaTimeRangeEnumeration.Hour12, aaTimeRangeEnumeration.Day1, aaTimeRangeEnumeration.Day2,
            aaTimeRangeEnumeration.Day7, aaTimeRangeEnumeration.Day14, aaTimeRangeEnumeration.Day30,
            aaTimeRangeEnumeration.Day90
        };

        private readonly FlowLayoutPanel m_row = new FlowLayoutPanel();
        private readonly DateTimePicker m_start = new DateTimePicker();
        private readonly ComboBox m_durationList = new ComboBox();
        private readonly DateTimePicker m_end = new DateTimePicker();
        private readonly CheckBox m_updateToCurrentTime = new CheckBox();
        private readonly Label m_trendModeLabel = new Label();
        private readonly Label m_referenceLabel = new Label();

        private DateTime m_startUtc;
        private DateTime m_endUtc;
        private aaTimeRangeEnumeration m_duration = aaTimeRangeEnumeration.Hour1;
        private aaTimeRangeEnumeration m_relativeDuration = aaTimeRangeEnumeration.Undefined;
        private aaDateModeEnumeration m_dateMode = aaDateModeEnumeration.Normal;
        private DateTime m_referenceTimeUtc;
        private aaTimeZone m_timeZone;
        private System.TimeSpan m_timeOffset;
        private aaTrendModeEnum m_trendMode;
        private bool m_webPanelOrientation;
        private bool m_updating;

        public aaTimeRangePicker()
        {
            m_endUtc = NowUtc;
            m_startUtc = m_endUtc - TimeSpan(m_duration);

            ToolTip toolTip = new ToolTip();
            foreach (DateTimePicker picker in new[] { m_start, m_end })
            {
                picker.Format = DateTimePickerFormat.Custom;
                picker.Width = 170;
                picker.CloseUp += TimeEdited;
                picker.Leave += TimeEdited;
            }
            toolTip.SetToolTip(m_start, "Start time");
            toolTip.SetToolTip(m_end, "End time");
            m_durationList.DropDownStyle = ComboBoxStyle.DropDownList;
            m_durationList.Width = 110;
            m_durationList.Items.Add(new aaStringObjectPair(DurationText(aaTimeRangeEnumeration.Custom), aaTimeRangeEnumeration.Custom));
            foreach (aaTimeRangeEnumeration duration in s_fixedDurations)
            {
                m_durationList.Items.Add(new aaStringObjectPair(DurationText(duration), duration));
            }
            m_durationList.SelectionChangeCommitted += DurationChosen;
            toolTip.SetToolTip(m_durationList, "Duration");
            m_updateToCurrentTime.Appearance = Appearance.Button;
            m_updateToCurrentTime.AutoSize = true;
            m_updateToCurrentTime.Text = "Now";
            m_updateToCurrentTime.CheckedChanged += UpdateToCurrentTimeToggled;
            toolTip.SetToolTip(m_updateToCurrentTime, "Update to current time");
            m_trendModeLabel.AutoSize = true;
            m_trendModeLabel.Anchor = AnchorStyles.Left;
            m_referenceLabel.AutoSize = true;
            m_referenceLabel.Anchor = AnchorStyles.Left;
            m_referenceLabel.Visible = false;

            m_row.Dock = DockStyle.Fill;
            m_row.WrapContents = false;
            m_row.Controls.AddRange(new Control[] { m_start, m_durationList, m_end, m_updateToCurrentTime, m_trendModeLabel, m_referenceLabel });
            Controls.Add(m_row);
            Size = new Size(560, 30);
            ShowRange();
        }

        /// <summary>The length of a fixed duration; zero for the durations without a fixed length.</summary>
        public static System.TimeSpan TimeSpan(aaTimeRangeEnumeration duration)
        {
            switch (duration)
            {
                case aaTimeRangeEnumeration.Minute1: return System.TimeSpan.FromMinutes(1);
                case aaTimeRangeEnumeration.Minute5: return System.TimeSpan.FromMinutes(5);
                case aaTimeRangeEnumeration.Minute10: return System.TimeSpan.FromMinutes(10);
                case aaTimeRangeEnumeration.Minute15: return System.TimeSpan.FromMinutes(15);
                case aaTimeRangeEnumeration.Minute30: return System.TimeSpan.FromMinutes(30);
                case aaTimeRangeEnumeration.Hour1: return System.TimeSpan.FromHours(1);
                case aaTimeRangeEnumeration.Hour2: return System.TimeSpan.FromHours(2);
                case aaTimeRangeEnumeration.Hour4: return System.TimeSpan.FromHours(4);
                case aaTimeRangeEnumeration.Hour8: return System.TimeSpan.FromHours(8);
                case aaTimeRangeEnumeration.Hour12: return System.TimeSpan.FromHours(12);
                case aaTimeRangeEnumeration.Day1: return System.TimeSpan.FromDays(1);
                case aaTimeRangeEnumeration.Day2: return System.TimeSpan.FromDays(2);
                case aaTimeRangeEnumeration.Day7: return System.TimeSpan.FromDays(7);
                case aaTimeRangeEnumeration.Day14: return System.TimeSpan.FromDays(14);
                case aaTimeRangeEnumeration.Day30: return System.TimeSpan.FromDays(30);
                case aaTimeRangeEnumeration.Day90: return System.TimeSpan.FromDays(90);
                default: return System.TimeSpan.Zero;
            }
        }

        /// <summary>The format of the times shown: the culture's short date and long time.</summary>
        public string Format
        {
            get { return aaFormatUtilities.NominalDateTimeFormat; }
        }

        /// <summary>The zone the times are shown and entered in; the local zone when not set.</summary>
        public aaTimeZone TimeZone
        {
            set
            {
                m_timeZone = value;
                ShowRange();
            }
        }

        /// <summary>How far the servers' clock is ahead of this machine's; "now" is shifted by it.</summary>
        public System.TimeSpan TimeOffset
        {
            set { m_timeOffset = value; }
        }

        public aaTrendModeEnum TrendMode
        {
            get { return m_trendMode; }
            set
            {
                m_trendMode = value;
                m_trendModeLabel.Text = value == aaTrendModeEnum.Normal ? string.Empty : value.ToString();
            }
        }

        /// <summary>Shows the state of the "update to current time" button without raising events.</summary>
        public aaUpdateToCurrentTimeState UpdateToCurrentTimeState
        {
            get { return m_updateToCurrentTime.Checked ? aaUpdateToCurrentTimeState.Visible : aaUpdateToCurrentTimeState.Hidden; }
            set
            {
                m_updating = true;
                m_updateToCurrentTime.Checked = value == aaUpdateToCurrentTimeState.Visible;
                m_updating = false;
            }
        }

        /// <summary>True stacks the parts one below the other, for a narrow panel.</summary>
        public bool WebPanelOrientation
        {
            get { return m_webPanelOrientation; }
            set
            {
                m_webPanelOrientation = value;
                m_row.FlowDirection = value ? FlowDirection.TopDown : FlowDirection.LeftToRight;
            }
        }

        public aaDateModeEnumeration DateMode
        {
            get { return m_dateMode; }
        }

        /// <summary>The duration given with the relative date mode.</summary>
        public aaTimeRangeEnumeration RelativeDuration
        {
            get { return m_relativeDuration; }
        }

        /// <summary>The time that offsets count from: the reference time in relative date mode, else the start.</summary>
        public DateTime ReferenceTimeUTC
        {
            get { return m_dateMode == aaDateModeEnumeration.Relative ? m_referenceTimeUtc : m_startUtc; }
        }

        public DateTime StartDateUTC
        {
            get { return m_startUtc; }
        }

        public DateTime EndDateUTC
        {
            get { return m_endUtc; }
        }

        /// <summary>The start in the picker's zone.</summary>
        public DateTime StartDate
        {
            get { return Zone.FromUtc(m_startUtc); }
        }

        /// <summary>The end in the picker's zone.</summary>
        public DateTime EndDate
        {
            get { return Zone.FromUtc(m_endUtc); }
        }

        /// <summary>The duration. Setting a fixed one makes the range the last that long up to now.</summary>
        public aaTimeRangeEnumeration TimeDuration
        {
            get { return m_duration; }
            set { SetRange(m_startUtc, m_endUtc, value, true); }
        }

        /// <summary>The length of the range in milliseconds. Setting it keeps the end and makes the duration custom.</summary>
        public double DurationMS
        {
            get { return (m_endUtc - m_startUtc).TotalMilliseconds; }
            set { SetRange(m_endUtc.AddMilliseconds(-value), m_endUtc, aaTimeRangeEnumeration.Custom, true); }
        }

        public aaTimeRangeEnumeration GetStartAndEndTimesUTC(out DateTime startTime, out DateTime endTime)
        {
            startTime = m_startUtc;
            endTime = m_endUtc;
            return m_duration;
        }

        /// <summary>Sets the range from times in the picker's zone; see <see cref="SetStartAndEndTimesUTC(DateTime, DateTime, aaTimeRangeEnumeration)"/>.</summary>
        public bool SetStartAndEndTimes(DateTime startTime, DateTime endTime, aaTimeRangeEnumeration duration)
        {
            return SetStartAndEndTimesUTC(Zone.ToUtc(startTime), Zone.ToUtc(endTime), duration);
        }

        /// <summary>
        /// Sets the range and raises <see cref="OnDateRangeChanged"/>. A fixed duration ignores the
        /// times and ends the range now. False, changing nothing, when the start is not before
        /// the end.
        /// </summary>
        public bool SetStartAndEndTimesUTC(DateTime startTime, DateTime endTime, aaTimeRangeEnumeration duration)
        {
            return SetRange(startTime, endTime, duration, true);
        }

        /// <summary>Sets the range keeping the duration.</summary>
        public void SetStartAndEndTimesUTC(DateTime startTime, DateTime endTime)
        {
            SetRange(startTime, endTime, m_duration, true);
        }

        public void SetStartAndEndTimesUTCWithoutFiringEvents(DateTime startTime, DateTime endTime, aaTimeRangeEnumeration duration)
        {
            SetRange(startTime, endTime, duration, false);
        }

        /// <summary>
        /// Sets a range whose length the user chose and which keeps following the current time:
        /// the "update to current time" button is shown pressed.
        /// </summary>
        public void SetStartAndEndTimeUTCForCustomDuration(DateTime startTime, DateTime endTime, aaTimeRangeEnumeration duration)
        {
            UpdateToCurrentTimeState = aaUpdateToCurrentTimeState.Visible;
            SetRange(startTime, endTime, duration, true);
        }

        /// <summary>Moves the range, keeping its length, to end at the current time.</summary>
        public void RefreshTimes(bool fireEvent)
        {
            DateTime end = NowUtc;
            SetRange(end - (m_endUtc - m_startUtc), end, m_duration, fireEvent);
        }

        public void SetAbsoluteDateMode()
        {
            m_dateMode = aaDateModeEnumeration.Absolute;
            ShowRange();
        }

        /// <summary>Shows the range relative to the reference time (UTC).</summary>
        public void SetRelativeDateMode(DateTime referenceTimeUtc, aaTimeRangeEnumeration duration, bool fireEvent)
        {
            m_dateMode = aaDateModeEnumeration.Relative;
            m_referenceTimeUtc = referenceTimeUtc;
            m_relativeDuration = duration;
            ShowRange();
            if (fireEvent)
            {
                RaiseDateRangeChanged();
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            if (EnteredTimeRangePicker != null)
            {
                EnteredTimeRangePicker();
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            if (LeftTimeRangePicker != null)
            {
                LeftTimeRangePicker();
            }
        }

        private aaTimeZone Zone
        {
            get { return m_timeZone ?? (m_timeZone = new aaTimeZoneList().LocalTimeZone); }
        }

        private DateTime NowUtc
        {
            get { return aaClock.UtcNow + m_timeOffset; }
        }

        private bool SetRange(DateTime startUtc, DateTime endUtc, aaTimeRangeEnumeration duration, bool fireEvent)
        {
            System.TimeSpan length = TimeSpan(duration);
            if (length > System.TimeSpan.Zero)
            {
                endUtc = NowUtc;
                startUtc = endUtc - length;
            }
            if (startUtc >= endUtc)
            {
                return false;
            }
            m_startUtc = startUtc;
            m_endUtc = endUtc;
            m_duration = duration;
            ShowRange();
            if (fireEvent)
            {
                RaiseDateRangeChanged();
            }
            return true;
        }

        private void RaiseDateRangeChanged()
        {
            if (OnDateRangeChanged != null)
            {
                OnDateRangeChanged(this, new aaDateRangeChangedArgs());
            }
        }

        private void ShowRange()
        {
            m_updating = true;
            m_start.CustomFormat = m_end.CustomFormat = Format;
            m_start.Value = ForPicker(StartDate);
            m_end.Value = ForPicker(EndDate);
            m_durationList.SelectedIndex = Math.Max(0, Array.IndexOf(s_fixedDurations, m_duration) + 1);
            m_referenceLabel.Visible = m_dateMode == aaDateModeEnumeration.Relative;
            m_referenceLabel.Text = string.Format(CultureInfo.CurrentCulture, "{0} to {1} from {2}",
                aaTimeOffsetFormat.ToLongForm(m_startUtc - m_referenceTimeUtc), aaTimeOffsetFormat.ToLongForm(m_endUtc - m_referenceTimeUtc),
                Zone.FromUtc(m_referenceTimeUtc).ToString(Format, CultureInfo.CurrentCulture));
            m_updating = false;
        }

        private static DateTime ForPicker(DateTime time)
        {
            return time < DateTimePicker.MinimumDateTime ? DateTimePicker.MinimumDateTime
                : time > DateTimePicker.MaximumDateTime ? DateTimePicker.MaximumDateTime : time;
        }

        private void DurationChosen(object sender, EventArgs e)
        {
            aaTimeRangeEnumeration duration = (aaTimeRangeEnumeration)((aaStringObjectPair)m_durationList.SelectedItem).Object;
            SetRange(m_startUtc, m_endUtc, duration, true);
        }

        /// <summary>
        /// A start or end the user entered makes the duration custom; a new start while the range
        /// follows the current time makes it a user duration (CUR_SPECIFIC), a new end turns
        /// "update to current time" off. An entry that puts the start at or after the end is
        /// undone.
        /// </summary>
        private void TimeEdited(object sender, EventArgs e)
        {
            if (m_updating)
            {
                return;
            }
            if (sender == m_start)
            {
                DateTime start = Zone.ToUtc(m_start.Value);
                if (start == m_startUtc)
                {
                    return;
                }
                aaTimeRangeEnumeration duration = m_updateToCurrentTime.Checked ? aaTimeRangeEnumeration.CUR_SPECIFIC : aaTimeRangeEnumeration.Custom;
                if (!SetRange(start, m_endUtc, duration, true))
                {
                    ShowRange();
                }
            }
            else
            {
                DateTime end = Zone.ToUtc(m_end.Value);
                if (end == m_endUtc)
                {
                    return;
                }
                if (m_updateToCurrentTime.Checked)
                {
                    m_updateToCurrentTime.Checked = false;
                }
                if (!SetRange(m_startUtc, end, aaTimeRangeEnumeration.Custom, true))
                {
                    ShowRange();
                }
            }
        }

        private void UpdateToCurrentTimeToggled(object sender, EventArgs e)
        {
            if (m_updating)
            {
                return;
            }
            if (m_updateToCurrentTime.Checked)
            {
                if (SetUpdateToCurrentTimeButtonState != null)
                {
                    SetUpdateToCurrentTimeButtonState();
                }
                RefreshTimes(true);
            }
            else if (ResetUpdateToCurrentTimeButtonState != null)
            {
                ResetUpdateToCurrentTimeButtonState();
            }
        }

        private static string DurationText(aaTimeRangeEnumeration duration)
        {
            System.TimeSpan length = TimeSpan(duration);
            if (length == System.TimeSpan.Zero)
            {
                return "Custom";
            }
            if (length.TotalHours < 1)
            {
                return Plural((int)length.TotalMinutes, "minute");
            }
            return length.TotalDays < 1 ? Plural((int)length.TotalHours, "hour") : Plural((int)length.TotalDays, "day");
        }

        private static string Plural(int count, string unit)
        {
            return count.ToString(CultureInfo.CurrentCulture) + " " + unit + (count == 1 ? "" : "s");
        }
    }
}
