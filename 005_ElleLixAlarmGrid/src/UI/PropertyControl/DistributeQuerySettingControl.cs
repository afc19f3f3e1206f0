/*
 * Edits the live-mode alarm query and the default acknowledge comment of a grid. LoadData copies
 * the grid's values into the fields and remembers the grid. ValidateData checks the query against
 * the grid's columns, and SaveData writes the fields into an AlarmModeEntity passed by reference.
 * The default-comment box is enabled only while its check box is ticked. Until LoadData has run,
 * ValidateData has no grid and accepts anything.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Filter;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.UnredoEntity;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
   /// <summary>
   /// Settings of the live modes on the Alarm Mode page: the alarm query and the default
   /// acknowledge comment.
   /// </summary>
   public class DistributeQuerySettingControl : UserControl
   {
      private readonly TextBox txtAlarmQuery = new TextBox();
      private readonly CheckBox chkUseDefaultComment = new CheckBox();
      private readonly TextBox txtDefaultComment = new TextBox();
      private AlarmClient m_Grid;

      public DistributeQuerySettingControl()
      {
         Label lblQuery = new Label { Text = StringUtil.GetLocalizationString("AlarmQuery"), Location = new Point(0, 6), AutoSize = true };
         txtAlarmQuery.SetBounds(120, 3, 320, 20);
         txtAlarmQuery.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
         txtAlarmQuery.Leave += txtAlarmQuery_Leave;
         chkUseDefaultComment.Text = StringUtil.GetLocalizationString("UseDefaultAckComment");
         chkUseDefaultComment.SetBounds(0, 32, 200, 20);
         // Keeps the comment box enabled only while the default comment is in use.
         chkUseDefaultComment.CheckedChanged += (s, e) => txtDefaultComment.Enabled = chkUseDefaultComment.Checked;
         txtDefaultComment.SetBounds(200, 32, 240, 20);
         txtDefaultComment.Anchor = txtAlarmQuery.Anchor;
         txtDefaultComment.MaxLength = Common.Constants.ConstValues.MAX_LENGTH_COMMENT;
         Controls.AddRange(new Control[] { lblQuery, txtAlarmQuery, chkUseDefaultComment, txtDefaultComment });
         Size = new Size(450, 60);
         VisibleChanged += DistributeQuerySettingControl_VisibleChanged;
      }

      public void LoadData(AlarmClient grid)
      {
         m_Grid = grid;
         txtAlarmQuery.Text = grid.AlarmModeEntity.AlarmQuery;
         chkUseDefaultComment.Checked = grid.AckComment.UseDefault;
         txtDefaultComment.Text = grid.AckComment.DefaultValue;
         // Set directly because CheckedChanged fires only when Checked actually changes. Loading
         // false into an already unticked box would otherwise leave the comment box as it was.
         txtDefaultComment.Enabled = chkUseDefaultComment.Checked;
      }

      internal void SaveData(AlarmClient grid, ref AlarmModeEntity alarmMode)
      {
         alarmMode.AlarmQuery = txtAlarmQuery.Text.Trim();
         // A new AckComment is built on every save, so the entity does not hold the same object as
         // the grid's current settings.
         alarmMode.AckComment = new AckComment { UseDefault = chkUseDefaultComment.Checked, DefaultValue = txtDefaultComment.Text };
      }

      /// <summary>
      /// Throws when the alarm query is not a valid "\\node\provider!group" list.
      /// </summary>
      public void ValidateData()
      {
         // The query is trimmed as SaveData will store it, so surrounding blanks cannot decide the
         // check.
         if (m_Grid != null && !new QueryFilterConverter(m_Grid.ColumnsManager.GetColumnList()).ValidateQueries(txtAlarmQuery.Text.Trim()))
            throw new UserException(StringUtil.GetErrorMessage("Error_ConvertQuery_Default"));
      }

      /// <summary>
      /// Keeps the query without surrounding blanks.
      /// </summary>
      public void txtAlarmQuery_Leave(object sender, EventArgs e)
      {
         txtAlarmQuery.Text = txtAlarmQuery.Text.Trim();
      }

      /// <summary>
      /// A page shown again starts in the query box.
      /// </summary>
      public void DistributeQuerySettingControl_VisibleChanged(object sender, EventArgs e)
      {
         // Focus moves only when the page becomes visible; hiding it leaves focus alone.
         if (Visible)
            txtAlarmQuery.Focus();
      }
   }
}
