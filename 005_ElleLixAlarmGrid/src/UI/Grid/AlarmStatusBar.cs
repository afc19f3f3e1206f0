/*
 * A WinForms status strip for an alarm grid that shows alarm mode, unacknowledged and suppressed
 * counts, frozen state, paging range, query and filter names, progress, server and database info
 * and time zone. Callers set plain properties, which only store values, and then call BindData,
 * which rewrites label text, icons and tooltips on the UI thread. SetDesignTimeMode and
 * SetStatusBarType decide which labels sit in the strip: each calls InitStatusBar, which clears
 * the strip and refills it with the set of items for design mode, current alarms or historical
 * data. Both UI-touching paths go through RunOnUiThread, so worker threads may call them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using ElleLix.HistClient.Util;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;

namespace ElleLix.AlarmGrid.UI.Grid
{
   internal partial class AlarmStatusBar : UserControl
   {
      /// <summary>
      /// Time zone shown in the last label; when null, BindData leaves that label blank.
      /// </summary>
      private aaTimeZone m_TimeZone;

      /// <summary>
      /// Raised by the requery button, which is only visible in the historical layout.
      /// </summary>
      public event EventHandler StatusBar_RequaryEvent;

      #region Constructor

      /// <summary>
      /// Captures the creating thread's dispatcher first, then builds the designer controls and
      /// fills label content once. The strip itself stays empty until InitStatusBar runs, which
      /// happens only when SetDesignTimeMode or SetStatusBarType receives a value different from
      /// the current one.
      /// </summary>
      public AlarmStatusBar()
      {
         CurrentDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
         InitializeComponent();
         BindData();//designmode bind data
      }

      #endregion Constructor

      #region public property

      /// <summary>
      /// The dispatcher of the thread that created the control; label and strip updates run on
      /// that thread through RunOnUiThread.
      /// </summary>
      public System.Windows.Threading.Dispatcher CurrentDispatcher
      {
         get; set;
      }
      /// <summary>
      /// The field starts as true, so calling this with true first does nothing, and the
      /// design-time layout is not built until the mode actually changes.
      /// </summary>
      public void SetDesignTimeMode(bool designMode)
      {
         if (designMode == m_DesignTimeMode)
         {
            return;
         }

         m_DesignTimeMode = designMode;
         InitStatusBar();
      }

      /// <summary>
      /// Only a change of control type rebuilds the strip. The three historical types map to the
      /// Historical bar type; any other value, including RecentAlarmsAndEvents, maps to Current.
      /// After the rebuild, the requery button width is reapplied from resources.
      /// </summary>
      public void SetStatusBarType(Common.Constants.AlarmControlType alarmControlType)
      {
         if (m_alarmControlType == alarmControlType)
         {
            return;
         }
        
         m_alarmControlType = alarmControlType;
         switch (alarmControlType)
         {
            case Common.Constants.AlarmControlType.HistoricalAlarms:
            case Common.Constants.AlarmControlType.HistoricalEvents:
            case Common.Constants.AlarmControlType.HistoricalAlarmsAndEvents:
               m_StatusBarType = Common.Constants.AlarmStatusBarType.Historical;
               break;
            default:
               m_StatusBarType = Common.Constants.AlarmStatusBarType.Current;
               break;
         }

         InitStatusBar();
         OnResize(null, null);
      }

      /// <summary>
      /// This and the following setters only store values; nothing on screen changes until BindData
      /// is called, so set all values first and then bind once.
      /// </summary>
      public int UnackedAlarms
      {
         get
         {
            return m_UnackedAlarms;
         }
         set
         {
            m_UnackedAlarms = value;
         }
      }

      public String QueryName
      {
         get
         {
            return m_QueryName;
         }
         set
         {
            m_QueryName = value;
         }
      }

      public string FilterName
      {
         get
         {
            return m_FilterName;
         }
         set
         {
            m_FilterName = value;
         }
      }

      public int QueryProgress
      {
         get
         {
            return m_QueryProgress;
         }
         set
         {
            m_QueryProgress = value;
         }
      }

      public int DisplayItemFrom
      {
         get
         {
            return m_DisplayItemFrom;
         }
         set
         {
            m_DisplayItemFrom = value;
         }
      }

      public int DisplayItemTo
      {
         get
         {
            return m_DisplayItemTo;
         }
         set
         {
            m_DisplayItemTo = value;
         }
      }

      public int DisplayItemAll
      {
         get
         {
            return m_DisplayItemAll;
         }
         set
         {
            m_DisplayItemAll = value;
         }
      }

      public bool Frozen
      {
         get
         {
            return m_Frozen;
         }
         set
         {
            m_Frozen = value;
         }
      }

      public int SuppressedAlarms
      {
         get
         {
            return m_SuppressedAlarms;
         }
         set
         {
            m_SuppressedAlarms = value;
         }
      }

      public string DBName
      {
         get
         {
            return m_DBName;
         }

         set
         {
            m_DBName = value;
         }
      }

      public string ServerName
      {
         get
         {
            return m_ServerName;
         }
         set
         {
            m_ServerName = value;
         }
      }

      public string ServerConnectionStatus
      {
         get
         {
            return m_ServerConnectionStatus;
         }
         set
         {
            m_ServerConnectionStatus = value;
         }
      }

      /// <summary>
      /// Read-only; changed only through SetStatusBarType.
      /// </summary>
      public Common.Constants.AlarmStatusBarType StatusBarType
      {
        get
        {
          return m_StatusBarType;
        }
      }

      public bool DesignTimeMode
      {
        get
        {
          return m_DesignTimeMode;
        }
      }

      public aaTimeZone TimeZone
      {
         get { return m_TimeZone; }
         set { m_TimeZone = value; }
      }

      #endregion public property

      #region Private method

      /// <summary>
      /// Runs the update on the thread that owns the control, synchronously (Mono's WPF dispatcher
      /// does not implement Invoke).
      /// </summary>
      private void RunOnUiThread(System.Action update)
      {
         if (InvokeRequired)
            Invoke(update);
         else
            update();
      }

      /// <summary>
      /// Rebuilds the strip in layout order: labels alternate with their own separators. Each
      /// separator is a single instance, so it can appear only once in the strip. LblTimeZone is
      /// placed last and has Spring set, so it takes the width left over.
      /// </summary>
      private void InitStatusBar()
      {
         // RunOnUiThread is synchronous, so a worker thread calling this waits until the UI
         // thread has rebuilt the strip.
         RunOnUiThread(
          (System.Action)(() =>
          {
             // Clearing first lets a repeated call replace the layout rather than append a second
             // copy of the items.
             statusStrip1.Items.Clear();

             if (DesignTimeMode)
             {
                // Design mode shows only the alarm-mode icon and hides the requery button.
                statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { lblAlarmMode, m_AlarmModeSeparator });
                BtnRequery.Visible = false;
             }
             else
             {
                // Current Status
                if (StatusBarType == Common.Constants.AlarmStatusBarType.Current)
                {
                   // The current layout has 17 items: eight labels (not including DB info or
                   // server status) and nine separators.
                   statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {  
                                                 lblAlarmMode,m_AlarmModeSeparator,LblUnAckAlarm,m_UnAckedAlarmSeparator,
                                                 LblSuppressed,m_SuppressedSeparator,LblFrozen,m_FrozenSeparator,
                                                 LblDisplayStatus,m_DisplayStatusSeparator,LblQueryName,m_QueryNameSeparator,LblFilterName,m_FilterNameSeparator,
                                                 LblQueryStatus,m_QueryStatusSeparator, LblTimeZone
                                                 });
                   
                   BtnRequery.Visible = false;
                }
                // Historical Status
                else
                {
                   // The historical layout drops the unacknowledged, suppressed, frozen, query,
                   // filter and progress labels and adds DB info and server status, giving 9
                   // items.
                   statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { 
                                                lblAlarmMode,m_AlarmModeSeparator,LblDisplayStatus,m_DisplayStatusSeparator,
                                                LblDBInfoStatus,m_DBInfoSeparator,LblServerStatus,m_ServerStatusSeparator,LblTimeZone
                                                });
                   
                   BtnRequery.Visible = true;
                }
             }
          }
          )
         );
      }

      /// <summary>
      /// int.Parse throws if the BtnRequeryWidth resource string is missing or not an integer.
      /// </summary>
      public  void OnResize(object sender,EventArgs e)
      {
        BtnRequery.Width = int.Parse( resources.GetString("BtnRequeryWidth"));
      }

      /// <summary>
      /// Public entry point for refreshing labels after properties have been set; it runs
      /// synchronously on the UI thread.
      /// </summary>
      public void BindData()
      {
         GenerateStatusInfo();
      }

      /// <summary>
      /// Get server status description
      /// </summary>
      private string GetDisplayStatus4DB(string connectStatus)
      {
         // Matches are case-insensitive against the enum names, so "connected" and "Connected"
         // give the same text. Any other value, including null, falls through to an empty label.
         if (string.Compare(connectStatus, Common.Constants.ConnectStatus.Connected.ToString(), true) == 0)
            return EAC.StatusBar_Connected;
         else if (string.Compare(connectStatus, Common.Constants.ConnectStatus.InProgress.ToString(), true) == 0)
            return EAC.StatusBar_InProgress;
         else if (string.Compare(connectStatus, Common.Constants.ConnectStatus.NotConnected.ToString(), true) == 0)
            return EAC.StatusBar_NotConnected;

         return ("");
      }

      private void GenerateStatusInfo()
      {
         RunOnUiThread(
            (System.Action)(() =>
            {
               // Each icon label disposes its previous image before a new one is assigned, so
               // repeated BindData calls do not keep old bitmaps alive.
               if (LblUnAckAlarm.Image != null)
               {
                  LblUnAckAlarm.Image.Dispose();
               }

               // Example: UnackedAlarms = 3 on a Current bar shows the alarm icon and a localized
               // tooltip built with 3. On a Historical bar, or with 0, the label gets the empty
               // image and no tooltip.
               if (UnackedAlarms > 0 && m_StatusBarType == Common.Constants.AlarmStatusBarType.Current)
               {
                  LblUnAckAlarm.Image = ElleLix.AlarmGrid.Properties.Resources.UnackAlarm_16x16; 
                  LblUnAckAlarm.ToolTipText = Common.Util.StringUtil.GetLocalizationString("StatusBar_UnAck", UnackedAlarms);
               }
               else
               {
                  LblUnAckAlarm.Image = ElleLix.AlarmGrid.Properties.Resources.empty;
                  LblUnAckAlarm.ToolTipText = "";
               }

               if (LblSuppressed.Image != null)
               {
                  LblSuppressed.Image.Dispose();
               }

               if (SuppressedAlarms > 0 && m_StatusBarType == Common.Constants.AlarmStatusBarType.Current)
               {
                  LblSuppressed.Image = ElleLix.AlarmGrid.Properties.Resources.HiddenAlarm_16x16; 
                  LblSuppressed.ToolTipText = Common.Util.StringUtil.GetLocalizationString("StatusBar_Suppress", SuppressedAlarms);
               }
               else
               {
                  LblSuppressed.Image = ElleLix.AlarmGrid.Properties.Resources.empty;
                  LblSuppressed.ToolTipText = "";
               }

               if (LblFrozen.Image != null)
               {
                  LblFrozen.Image.Dispose();
               }

               // Frozen and the two counts above only produce an icon on Current bars; Historical
               // bars always show the empty image for these three.
               if (Frozen && m_StatusBarType == Common.Constants.AlarmStatusBarType.Current)
               {
                  LblFrozen.Image = ElleLix.AlarmGrid.Properties.Resources.Freeze_Display_16x16;
                  LblFrozen.ToolTipText = Common.Util.StringUtil.GetLocalizationString("StatusBar_Frozen");
               }
               else
               {
                  LblFrozen.Image = ElleLix.AlarmGrid.Properties.Resources.empty;
                  LblFrozen.ToolTipText = "";
               }

               if (lblAlarmMode.Image != null)
               {
                  lblAlarmMode.Image.Dispose();
               }

               // check is this design mode
               if (!DesignTimeMode)
               {
                  // Current Status
                  if (StatusBarType == Common.Constants.AlarmStatusBarType.Current)
                  {
                     LblDisplayStatus.Text = Common.Util.StringUtil.GetLocalizationString("StatusBar_DisplayStatus", DisplayItemFrom, DisplayItemTo, DisplayItemAll);
                     lblAlarmMode.Image = ElleLix.AlarmGrid.Properties.Resources.DistributeAlarm;
                  }
                  else //historical status
                  {
                     LblDisplayStatus.Text = Common.Util.StringUtil.GetLocalizationString("StatusBar_DisplayStatus", DisplayItemFrom, DisplayItemTo, DisplayItemAll);
                     lblAlarmMode.Image = ElleLix.AlarmGrid.Properties.Resources.DBAlarm;
                  }

                  lblAlarmMode.ToolTipText = GetAlarmModeName(m_alarmControlType);
                  LblDisplayStatus.ToolTipText = LblDisplayStatus.Text;

                  LblQueryName.Text = Common.Util.StringUtil.GetLocalizationString("StatusBar_Query", QueryName);
                  LblFilterName.Text= Common.Util.StringUtil.GetLocalizationString("StatusBar_Filter", FilterName);
                  LblQueryName.ToolTipText = LblQueryName.Text;
                  LblFilterName.ToolTipText = LblFilterName.Text;

                  LblQueryStatus.Text = Common.Util.StringUtil.GetLocalizationString("StatusBar_Progress", QueryProgress);
                  LblQueryStatus.ToolTipText = LblQueryStatus.Text;

                  // Example: ServerName "S1" and DBName "Db" give "S1 - Db"; an empty DBName gives
                  // just "S1".
                  LblDBInfoStatus.Text = ServerName;
                  if (!string.IsNullOrEmpty(DBName))
                     LblDBInfoStatus.Text += " - " + DBName;
                  LblDBInfoStatus.ToolTipText = LblDBInfoStatus.Text;

                  LblServerStatus.Text = GetDisplayStatus4DB(ServerConnectionStatus);
                  // Bold is applied by comparing the displayed text with the in-progress string.
                  // The font is not reset for other states, so once bold it stays bold on later
                  // calls.
                  if (LblServerStatus.Text == EAC.StatusBar_InProgress) 
                      LblServerStatus.Font = new System.Drawing.Font(LblServerStatus.Font, System.Drawing.FontStyle.Bold);
                  LblServerStatus.ToolTipText = LblServerStatus.Text;

                  // The null branch clears Text and Tag but leaves any earlier ToolTipText in
                  // place.
                  if (TimeZone == null)
                  {
                     LblTimeZone.Text = "";
                     LblTimeZone.Tag = "";
                  }
                  else
                  {
                     // The label shows the short form from DateUtil, and the tooltip keeps the
                     // full DisplayName.
                     LblTimeZone.Text = Common.Util.DateUtil.GetTimeZoneString(TimeZone.DisplayName);
                     LblTimeZone.ToolTipText = TimeZone.DisplayName;
                  }
               }
               else //is design mode
               {
                  // Design mode blanks every text label and resets the icons to the empty image.
                  // Only the alarm-mode icon and its tooltip still reflect the bar type.
                  LblUnAckAlarm.Image = ElleLix.AlarmGrid.Properties.Resources.empty;
                  LblSuppressed.Image = ElleLix.AlarmGrid.Properties.Resources.empty;
                  LblFrozen.Image = ElleLix.AlarmGrid.Properties.Resources.empty;
                  LblDisplayStatus.Text = "";
                  LblQueryName.Text = "";
                  LblFilterName.Text = "";
                  LblQueryStatus.Text = "";
                  LblServerStatus.Text = "";
                  LblDBInfoStatus.Text = "";
                  LblTimeZone.Text = "";

                  //Common Status - Alarm Mode
                  if (StatusBarType == Common.Constants.AlarmStatusBarType.Current)
                  {
                     lblAlarmMode.Image = ElleLix.AlarmGrid.Properties.Resources.DistributeAlarm;
                  }
                  else
                  {
                     lblAlarmMode.Image = ElleLix.AlarmGrid.Properties.Resources.DBAlarm;
                  }
                  lblAlarmMode.ToolTipText = GetAlarmModeName(m_alarmControlType);               }
            }
            )
         );
          
      }

      /// <summary>
      /// Covers all five control types; any other value gives an empty tooltip.
      /// </summary>
      private string GetAlarmModeName(Common.Constants.AlarmControlType alarmmode)
      {
         switch (alarmmode)
         {
            case Common.Constants.AlarmControlType.CurrentAlarms:
               return EAC.StatusBar_CurrentAlarms;
            case Common.Constants.AlarmControlType.RecentAlarmsAndEvents:
               return EAC.StatusBar_RecentAlarmsAndEvents;
            case Common.Constants.AlarmControlType.HistoricalAlarms:
               return EAC.StatusBar_HistoricalAlarms;
            case Common.Constants.AlarmControlType.HistoricalEvents:
               return EAC.StatusBar_HistoricalEvents;
            case Common.Constants.AlarmControlType.HistoricalAlarmsAndEvents:
               return EAC.StatusBar_HistoricalAlarmsAndEvents;
            default:
               return "";
         }
      }

      #endregion Private method

      #region  message method

      /// <summary>
      /// Returns early unless the item has a Tag whose trimmed text is non-empty.
      /// </summary>
      private void StatusBarItem_MouseHover(object sender, EventArgs e)
      {
         ToolStripItem sbp = (ToolStripItem)sender;
         if (sbp == null)
         {
            return;
         }

         if (sbp.Tag == null)
         {
            return;
         }

         string message = sbp.Tag.ToString().Trim();
         if (string.IsNullOrEmpty(message) || message.Length == 0)
         {
            return;
         }

         Point mousePoint = new Point(Control.MousePosition.X + 20, Control.MousePosition.Y + 20);
         mousePoint = this.PointToClient(mousePoint);
      }

      private void StatusBarItem_MouseLeave(object sender, EventArgs e)
      {
      }

      #endregion  message method

      /// <summary>
      /// Subscribers receive null for both the sender and the event args, not the button.
      /// </summary>
      private void BtnRequery_Click(object sender, EventArgs e)
      {          
          StatusBar_RequaryEvent(null,null);            
      }

      /// <summary>
      /// The text comes from the same resource key the designer uses for the button's tooltip and
      /// caption. The point 20 pixels below the cursor is converted from screen to client
      /// coordinates because ToolTip.Show with a window positions the tip relative to that window.
      /// </summary>
      private void BtnRequery_MouseHover(object sender, EventArgs e)
      {
        string requeryBtnTooltip =  resources.GetString("BtnRequery.ToolTip");

         if (string.IsNullOrEmpty(requeryBtnTooltip))
         {
            return;
         }

         Point mousePoint = new Point(Control.MousePosition.X, Control.MousePosition.Y + 20);
         mousePoint = this.PointToClient(mousePoint);
         toolTip1.Show(requeryBtnTooltip, this, mousePoint);
      }

      /// <summary>
      /// Hides the tooltip shown on hover; it was shown against this control, so it is hidden
      /// against the same window.
      /// </summary>
      private void BtnRequery_MouseLeave(object sender, EventArgs e)
      {
         toolTip1.Hide(this);
      }
    }
}
