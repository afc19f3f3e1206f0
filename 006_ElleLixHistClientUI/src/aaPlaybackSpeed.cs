/*
 * Holds a playback speed clamped to the range of a fixed set of preset speeds and tags it with the
 * matching preset or a custom marker. A static preset table is built lazily and indexed both by
 * numeric speed and by enum position; it backs clamping, tagging and menu work. BuildMenuItems
 * fills a menu with one item per preset plus a final custom item. UpdateMenu checks the item for
 * the current tag and HandleClick turns a clicked index back into a preset. UpdateMenu reads the
 * table without building it, so setting Speed or calling BuildMenuItems must come first.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ElleLix.HistClient.Util;

namespace ElleLix.HistClient.UI
{
    public class aaPlaybackSpeed : IPlaybackSpeed
    {
        #region Declarations

        /// <summary>
        /// Custom whenever m_speed equals no preset value.
        /// </summary>
        private aaPlaybackSpeeds m_enumeratedSpeed;
        private double m_speed;

        /// <summary>
        /// Keys are boxed doubles compared by value, so only an exact match such as 2.0 finds a
        /// preset, while 2.0000001 is tagged Custom.
        /// </summary>
        private static Hashtable s_supportedSpeedsBySpeed;
        /// <summary>
        /// Indexed by the enum's integer value, which relies on the enum being zero-based and
        /// contiguous.
        /// </summary>
        private static aaPlaybackSpeed[] s_supportedSpeedsByEnumeratedSpeed;
        /// <summary>
        /// Derived from the presets, giving 0.5 here and 128 for the maximum.
        /// </summary>
        private static double s_minimumSpeed;
        private static double s_maximumSpeed;

        private static aaLocalizer s_localizer = aaLocalizer.GetLocalizer("ElleLix.HistClient.UI.TrendObjectLocalization");

        #endregion Declarations

        #region Construction

        internal aaPlaybackSpeed(double initialSpeed)
        {
            // Goes through the setter so the value is clamped and tagged.
            Speed = initialSpeed;
        }

        /// <summary>
        /// Used only to create preset table entries.
        /// </summary>
        private aaPlaybackSpeed(aaPlaybackSpeeds enumeratedSpeed, double speed)
        {
            m_enumeratedSpeed = enumeratedSpeed;
            m_speed = speed;
        }

        #endregion Construction

        #region IPlaybackSpeed Members

        public override string ToString()
        {
            return GetText("Display");
        }

        public double Speed
        {
            get
            {
                return m_speed;
            }
            set
            {
                if (s_supportedSpeedsBySpeed == null)
                {
                    PopulateSupportedSpeeds();
                }

                // Clamps to the preset range: 200 becomes 128 (OneTwentyEight), 0.1 becomes 0.5
                // (OneHalf), and 3 stays 3 and is tagged Custom.
                m_speed = Math.Min(s_maximumSpeed, Math.Max(s_minimumSpeed, value));

                aaPlaybackSpeed match = (aaPlaybackSpeed)s_supportedSpeedsBySpeed[Speed];

                if (match != null)
                {
                    m_enumeratedSpeed = match.m_enumeratedSpeed;
                }
                else
                {
                    m_enumeratedSpeed = aaPlaybackSpeeds.Custom;
                }
            }
        }

        internal bool IsCustomSpeed
        {
            get
            {
                return aaPlaybackSpeeds.Custom == m_enumeratedSpeed;
            }
        }

        public void UpdateMenu(Menu m)
        {
            if (m == null)
            {
                throw new ArgumentNullException("m");
            }

            int itemIndex = 0;
            // Menu positions must follow enum order, and the menu needs at least Custom + 1 items,
            // as BuildMenuItems provides.
            foreach (aaPlaybackSpeed supportedSpeed in s_supportedSpeedsByEnumeratedSpeed)
            {
                m.MenuItems[itemIndex++].Checked = supportedSpeed.m_enumeratedSpeed == m_enumeratedSpeed;
            }

            // The slot right after the presets is the custom entry.
            MenuItem custom = m.MenuItems[itemIndex];
            custom.Visible = IsCustomSpeed;
            if (IsCustomSpeed)
            {
                custom.Checked = true;
                custom.Text = MenuText;
            }
        }

        public void HandleClick(MenuItem mi, IChartControl t)
        {
            if (mi == null)
            {
                throw new ArgumentNullException("mi");
            }

            // Clicking the custom item (index 9) is ignored and the speed stays as it is.
            if (mi.Index < (int)aaPlaybackSpeeds.Custom)
            {
                aaPlaybackSpeed source = s_supportedSpeedsByEnumeratedSpeed[mi.Index];
                m_speed = source.m_speed;
                m_enumeratedSpeed = source.m_enumeratedSpeed;

                if (t != null)
                {
                    // Raised only after both fields are updated, so the chart sees a consistent
                    // speed.
                    t.PlaybackSpeedChanged();
                }
            }
        }

        public static void BuildMenuItems(Menu menuSource)
        {
            if (menuSource == null)
            {
                throw new ArgumentNullException("menuSource");
            }

            // Clearing first keeps repeated builds from duplicating items.
            menuSource.MenuItems.Clear();

            if (s_supportedSpeedsByEnumeratedSpeed == null)
            {
                PopulateSupportedSpeeds();
            }

            for (int menuItemIndex = 0; menuItemIndex < (int)aaPlaybackSpeeds.Custom; menuItemIndex++)
            {
                menuSource.MenuItems.Add(new MenuItem(s_supportedSpeedsByEnumeratedSpeed[menuItemIndex].MenuText));
            }

            // Placeholder text; UpdateMenu hides this item or replaces its text with the custom
            // speed's label.
            menuSource.MenuItems.Add(new MenuItem("POPUP FAILED TO SET CUSTOM!"));
        }

        #endregion IPlaybackSpeed Members

        #region Helpers

        private string MenuText
        {
            get
            {
                return GetText("Menu");
            }
        }

        private string GetText(string label)
        {
            // For example, tag Two with label "Menu" gives the key "aaPlaybackSpeed_Menu_Two",
            // formatted with the speed 2.
            return s_localizer.Format("aaPlaybackSpeed_" + label + "_" + m_enumeratedSpeed.ToString(), Speed);
        }

        private static void PopulateSupportedSpeeds()
        {
            s_supportedSpeedsBySpeed = new Hashtable();
            s_supportedSpeedsByEnumeratedSpeed = new aaPlaybackSpeed[(int)aaPlaybackSpeeds.Custom];

            // Inverted seeds let the first added preset set both bounds.
            s_minimumSpeed = double.MaxValue;
            s_maximumSpeed = double.MinValue;

            AddSupportedSpeed(aaPlaybackSpeeds.OneHalf, 0.5);
            AddSupportedSpeed(aaPlaybackSpeeds.One, 1);
            AddSupportedSpeed(aaPlaybackSpeeds.Two, 2);
            AddSupportedSpeed(aaPlaybackSpeeds.Four, 4);
            AddSupportedSpeed(aaPlaybackSpeeds.Eight, 8);
            AddSupportedSpeed(aaPlaybackSpeeds.Sixteen, 16);
            AddSupportedSpeed(aaPlaybackSpeeds.ThirtyTwo, 32);
            AddSupportedSpeed(aaPlaybackSpeeds.SixtyFour, 64);
            AddSupportedSpeed(aaPlaybackSpeeds.OneTwentyEight, 128);
        }

        private static void AddSupportedSpeed(aaPlaybackSpeeds enumeratedSpeed, double speed)
        {
            aaPlaybackSpeed newlySupportedSpeed = new aaPlaybackSpeed(enumeratedSpeed, speed);
            // Hashtable.Add throws on a duplicate key, so each preset speed must be distinct.
            s_supportedSpeedsBySpeed.Add(speed, newlySupportedSpeed);
            s_supportedSpeedsByEnumeratedSpeed[(int)enumeratedSpeed] = newlySupportedSpeed;

            s_minimumSpeed = Math.Min(s_minimumSpeed, speed);
            s_maximumSpeed = Math.Max(s_maximumSpeed, speed);
        }

        private enum aaPlaybackSpeeds
        {
            // Must be zero-based contiguous with each other.
            OneHalf,
            One,
            Two,
            Four,
            Eight,
            Sixteen,
            ThirtyTwo,
            SixtyFour,
            OneTwentyEight,

            /// <summary>
            /// Must stay last: its value equals the preset count, which sizes the array and bounds
            /// the menu loops.
            /// </summary>
            Custom
        }

        #endregion Helpers
    }
}
