/*
 * Edits a grid's time format and time zone. Clear copies the grid's current format, format type
 * and zone into the fields, while m_Showing holds back the combo boxes' change handlers. Validate
 * sets HasErrors, and Commit builds a TimeFormatAndZoneEntity from the fields and assigns it to
 * the grid. A user format can be typed or composed from a date part and a time part picked from
 * TimeFormatConst lists, and ShowFormatState previews the current time in the chosen format.
 * Initialize and Cancel both call Clear, so they show the grid's values again.
 */
using System.Drawing;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Localization;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.UnredoEntity;
using ElleLix.HistClient.Util;
using ElleLix.Visualization.GraphicLibraryPublic;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
   /// <summary>
   /// The Time Format and Zone page: the .NET default or a user time format, and the time zone
   /// the grid shows times in (blank is the client's zone).
   /// </summary>
   public class TimeFormatAndZoneControl : UserControl, ICustomConfigurationControl
   {
      private readonly AlarmClient m_Grid;
      private readonly CheckBox chkNetFormat = new CheckBox();
      private readonly ComboBox cmbDate = new ComboBox();
      private readonly ComboBox cmbTime = new ComboBox();
      private readonly TextBox txtFormat = new TextBox();
      private readonly Label lblPreview = new Label();
      private readonly ComboBox cmbTimeZone = new ComboBox();
      private bool m_HasErrors;
      /// <summary>
      /// True while Clear fills the fields, so selecting combo entries does not overwrite the
      /// format being loaded.
      /// </summary>
      private bool m_Showing;

      public TimeFormatAndZoneControl(AlarmClient grid)
      {
         m_Grid = grid;
         chkNetFormat.Text = StringUtil.GetLocalizationString("UseNetTimeFormat");
         chkNetFormat.SetBounds(0, 3, 250, 20);
         chkNetFormat.CheckedChanged += (s, e) => ShowFormatState();
         // The user format is typed, or put together from a date and a time part of the .NET
         // formats the grid knows.
         Label lblDate = new Label { Text = "Date format", Location = new Point(20, 33), AutoSize = true };
         Label lblTime = new Label { Text = "Time format", Location = new Point(20, 60), AutoSize = true };
         Label lblFormat = new Label { Text = "Format", Location = new Point(20, 87), AutoSize = true };
         cmbDate.SetBounds(120, 30, 200, 21);
         cmbTime.SetBounds(120, 57, 200, 21);
         foreach (ComboBox part in new[] { cmbDate, cmbTime })
         {
            part.DropDownStyle = ComboBoxStyle.DropDownList;
            part.SelectedIndexChanged += (s, e) => ComposeFormat();
         }
         cmbDate.Items.AddRange(TimeFormatConst.NETDateFormat);
         cmbTime.Items.AddRange(TimeFormatConst.NETTimeFormat);
         txtFormat.SetBounds(120, 84, 250, 20);
         txtFormat.TextChanged += (s, e) => ShowFormatState();
         lblPreview.SetBounds(120, 108, 300, 20);
         Label lblZone = new Label { Text = StringUtil.GetLocalizationString("TimeZone"), Location = new Point(0, 140), AutoSize = true };
         cmbTimeZone.DropDownStyle = ComboBoxStyle.DropDownList;
         cmbTimeZone.SetBounds(0, 158, 400, 20);
         Controls.AddRange(new Control[] { chkNetFormat, lblDate, cmbDate, lblTime, cmbTime, lblFormat, txtFormat, lblPreview, lblZone, cmbTimeZone });
         Size = new Size(440, 190);
      }

      private void ComposeFormat()
      {
         // Joins the two parts with a blank; Trim drops the blank when one part is empty, e.g. an
         // empty time part leaves just the date part.
         if (!m_Showing)
            txtFormat.Text = (cmbDate.Text + " " + cmbTime.Text).Trim();
      }

      /// <summary>
      /// Enables the user format's fields and shows the current time in the format chosen.
      /// </summary>
      private void ShowFormatState()
      {
         cmbDate.Enabled = cmbTime.Enabled = txtFormat.Enabled = !chkNetFormat.Checked;
         string format = chkNetFormat.Checked ? TimeFormatManager.GetDetaultNetFormat() : txtFormat.Text;
         try
         {
            // A format string DateTime rejects throws FormatException, which blanks the preview
            // instead of failing the event.
            lblPreview.Text = System.DateTime.Now.ToString(format);
         }
         catch (System.FormatException)
         {
            lblPreview.Text = string.Empty;
         }
      }

      public bool HasErrors
      {
         get { return m_HasErrors; }
      }

      public void Initialize(ICustomConfigurationSite editorSite)
      {
         Clear();
      }

      public void UpdateThemeColors()
      {
      }

      /// <summary>
      /// A user format must format a time.
      /// </summary>
      public void Validate()
      {
         m_HasErrors = false;
         // The .NET default format is not checked, so ticking it clears any earlier error.
         if (chkNetFormat.Checked)
            return;
         try
         {
            // A user format that throws FormatException or formats to empty text marks the page as
            // having errors.
            m_HasErrors = string.IsNullOrEmpty(System.DateTime.Now.ToString(txtFormat.Text));
         }
         catch (System.FormatException)
         {
            m_HasErrors = true;
         }
      }

      public void Commit()
      {
         TimeFormatAndZoneEntity entity = new TimeFormatAndZoneEntity();
         entity.TimeFormatType = chkNetFormat.Checked ? TimeFormatType.USENETFORMAT : TimeFormatType.USERDEFINED;
         entity.TimeFormat = chkNetFormat.Checked ? TimeFormatManager.GetDetaultNetFormat() : txtFormat.Text;
         // The blank first entry is a string, not an aaTimeZone, so choosing it stores an empty
         // zone, which stands for the client's zone.
         aaTimeZone zone = cmbTimeZone.SelectedItem as aaTimeZone;
         entity.TimeZone = zone == null ? string.Empty : zone.StandardName;
         m_Grid.TimeFormatAndZoneEntity = entity;
      }

      public void Cancel()
      {
         Clear();
      }

      /// <summary>
      /// Shows the grid's current settings.
      /// </summary>
      public void Clear()
      {
         m_Showing = true;
         string format = m_Grid.m_TimeFormat_Format ?? string.Empty;
         chkNetFormat.Checked = m_Grid.m_TimeFormatType == TimeFormatType.USENETFORMAT;
         // Picks the last known date format that the saved format starts with. Empty entries are
         // skipped because every string starts with one. With no match FindLastIndex gives -1,
         // which Math.Max turns into the first entry.
         cmbDate.SelectedIndex = System.Math.Max(0, System.Array.FindLastIndex(TimeFormatConst.NETDateFormat, f => f.Length > 0 && format.StartsWith(f)));
         cmbTime.SelectedIndex = System.Math.Max(0, System.Array.FindLastIndex(TimeFormatConst.NETTimeFormat, f => f.Length > 0 && format.EndsWith(f)));
         txtFormat.Text = format;
         m_Showing = false;
         // Called directly because the assignments above raise no event when the check box and
         // text already hold these values.
         ShowFormatState();
         cmbTimeZone.Items.Clear();
         cmbTimeZone.Items.Add(string.Empty);
         string current = m_Grid.TimeZone.TimeZone;
         cmbTimeZone.SelectedIndex = 0;
         foreach (aaTimeZone zone in new aaServers().TimeZones)
         {
            int index = cmbTimeZone.Items.Add(zone);
            // Zones are matched by display name, the form read from the grid's TimeZone, while
            // Commit stores the standard name.
            if (!string.IsNullOrEmpty(current) && zone.DisplayName == current)
               cmbTimeZone.SelectedIndex = index;
         }
         m_HasErrors = false;
      }
   }
}
