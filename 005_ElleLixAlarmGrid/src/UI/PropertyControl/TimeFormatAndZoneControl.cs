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
      private readonly TextBox txtFormat = new TextBox();
      private readonly ComboBox cmbTimeZone = new ComboBox();
      private bool m_HasErrors;

      public TimeFormatAndZoneControl(AlarmClient grid)
      {
         m_Grid = grid;
         chkNetFormat.Text = StringUtil.GetLocalizationString("UseNetTimeFormat");
         chkNetFormat.SetBounds(0, 3, 250, 20);
         chkNetFormat.CheckedChanged += (s, e) => txtFormat.Enabled = !chkNetFormat.Checked;
         txtFormat.SetBounds(0, 30, 250, 20);
         Label lblZone = new Label { Text = StringUtil.GetLocalizationString("TimeZone"), Location = new Point(0, 62), AutoSize = true };
         cmbTimeZone.DropDownStyle = ComboBoxStyle.DropDownList;
         cmbTimeZone.SetBounds(0, 80, 400, 20);
         Controls.AddRange(new Control[] { chkNetFormat, txtFormat, lblZone, cmbTimeZone });
         Size = new Size(420, 110);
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
         if (chkNetFormat.Checked)
            return;
         try
         {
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
         chkNetFormat.Checked = m_Grid.m_TimeFormatType == TimeFormatType.USENETFORMAT;
         txtFormat.Text = m_Grid.m_TimeFormat_Format;
         txtFormat.Enabled = !chkNetFormat.Checked;
         cmbTimeZone.Items.Clear();
         cmbTimeZone.Items.Add(string.Empty);
         string current = m_Grid.TimeZone.m_TimeZone;
         cmbTimeZone.SelectedIndex = 0;
         foreach (aaTimeZone zone in new aaServers().TimeZones)
         {
            int index = cmbTimeZone.Items.Add(zone);
            if (!string.IsNullOrEmpty(current) && zone.StandardName == current)
               cmbTimeZone.SelectedIndex = index;
         }
         m_HasErrors = false;
      }
   }
}
