/*
 * Lets the user choose the zone in which times are shown. Setting Servers rebuilds the list from
 * the servers' TimeZones, after a first entry that holds null for the servers' own zone. The
 * TimeZone setter stores the value and selects the entry whose RegistryName matches. Any
 * selection, by the user or by SelectZone, runs ZoneSelected, which writes m_timeZone back and
 * rewrites the daylight-saving line.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using ElleLix.HistClient.Database;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI.TimeZonePicker
{
    /// <summary>
    /// Chooses the time zone in which times are shown: the servers' zone (TimeZone null) or one
    /// of the zones the servers know. Below the list it shows when daylight saving time starts
    /// and ends this year in the chosen zone.
    /// </summary>
    public class aaTimeZonePicker : UserControl
    {
        private readonly ComboBox m_zones = new ComboBox();
        private readonly Label m_daylight = new Label();
        private aaTimeZoneList m_timeZoneList;
        private aaTimeZone m_timeZone;

        public aaTimeZonePicker()
        {
            m_zones.DropDownStyle = ComboBoxStyle.DropDownList;
            m_zones.Dock = DockStyle.Top;
            m_zones.SelectedIndexChanged += ZoneSelected;
            m_daylight.Dock = DockStyle.Top;
            m_daylight.Height = 36;
            m_daylight.Padding = new Padding(0, 6, 0, 0);
            // Both controls dock to the top, and the one added last sits highest, so the combo box
            // appears above the label.
            Controls.Add(m_daylight);
            Controls.Add(m_zones);
            Size = new System.Drawing.Size(360, 60);
        }

        /// <summary>The servers whose time zones are offered.</summary>
        public IServersInterface Servers
        {
            set
            {
                // A null server list leaves only the server-zone entry.
                m_timeZoneList = value == null ? null : value.TimeZones;
                FillList();
            }
        }

        /// <summary>The chosen zone; null for the servers' own zone.</summary>
        public aaTimeZone TimeZone
        {
            get { return m_timeZone; }
            set
            {
                m_timeZone = value;
                // When TimeZone is set before Servers, the list is filled first, so that at least
                // the null entry exists to match.
                if (m_zones.Items.Count == 0)
                {
                    FillList();
                }
                SelectZone();
            }
        }

        private void FillList()
        {
            m_zones.BeginUpdate();
            m_zones.Items.Clear();
            m_zones.Items.Add(new aaStringObjectPair("(Server time zone)", null));
            foreach (aaTimeZone zone in m_timeZoneList ?? new aaTimeZoneList())
            {
                m_zones.Items.Add(new aaStringObjectPair(zone.DisplayName, zone));
            }
            m_zones.EndUpdate();
            // Clear drops the selection, so the stored zone is selected again.
            SelectZone();
        }

        private void SelectZone()
        {
            for (int i = 0; i < m_zones.Items.Count; i++)
            {
                aaTimeZone zone = (aaTimeZone)((aaStringObjectPair)m_zones.Items[i]).Object;
                // Matching by RegistryName finds an equal zone even in another instance. A null
                // zone matches only the first entry.
                if (m_timeZone == null ? zone == null : zone != null && zone.RegistryName == m_timeZone.RegistryName)
                {
                    m_zones.SelectedIndex = i;
                    return;
                }
            }
            // With no match, ZoneSelected empties the label but leaves m_timeZone as it was set.
            m_zones.SelectedIndex = -1;
        }

        private void ZoneSelected(object sender, EventArgs e)
        {
            aaStringObjectPair item = m_zones.SelectedItem as aaStringObjectPair;
            if (item == null)
            {
                m_daylight.Text = string.Empty;
                return;
            }
            m_timeZone = (aaTimeZone)item.Object;
            int year = DateTime.Now.Year;
            string start = m_timeZone == null ? "" : m_timeZone.StartForYear(year);
            // The server zone, or a zone whose StartForYear is empty, shows no text. EndForYear is
            // asked only when a start exists.
            m_daylight.Text = start.Length == 0 ? string.Empty : string.Format(CultureInfo.CurrentCulture,
                "Daylight saving time {0}: {1} to {2}", year, start, m_timeZone.EndForYear(year));
        }
    }
}
