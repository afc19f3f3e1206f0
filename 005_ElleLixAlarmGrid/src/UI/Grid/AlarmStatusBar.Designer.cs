namespace ElleLix.AlarmGrid.UI.Grid
{
   partial class AlarmStatusBar
   {
      /// <summary> 
      /// 必需的设计器变量。 
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary> 
      /// 清理所有正在使用的资源。 
      /// </summary>
      /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmStatusBar));
            this.LblUnAckAlarm = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblSuppressed = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblFrozen = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblDisplayStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblQueryStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblTimeZone = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblDBInfoStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblServerStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.lblAlarmMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblQueryName = new System.Windows.Forms.ToolStripStatusLabel();
            this.LblFilterName = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.BtnRequery = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.SuspendLayout();
            // 
            // LblUnAckAlarm
            // 
            this.LblUnAckAlarm.Name = "LblUnAckAlarm";
            resources.ApplyResources(this.LblUnAckAlarm, "LblUnAckAlarm");
            // 
            // LblSuppressed
            // 
            this.LblSuppressed.Name = "LblSuppressed";
            resources.ApplyResources(this.LblSuppressed, "LblSuppressed");
            // 
            // LblFrozen
            // 
            this.LblFrozen.Name = "LblFrozen";
            resources.ApplyResources(this.LblFrozen, "LblFrozen");
            // 
            // LblDisplayStatus
            // 
            this.LblDisplayStatus.Name = "LblDisplayStatus";
            resources.ApplyResources(this.LblDisplayStatus, "LblDisplayStatus");
            // 
            // LblQueryStatus
            // 
            this.LblQueryStatus.Name = "LblQueryStatus";
            resources.ApplyResources(this.LblQueryStatus, "LblQueryStatus");
            // 
            // LblTimeZone
            // 
            this.LblTimeZone.Name = "LblTimeZone";
            resources.ApplyResources(this.LblTimeZone, "LblTimeZone");
            this.LblTimeZone.Spring = true;            
            // 
            // LblDBInfoStatus
            // 
            this.LblDBInfoStatus.Name = "LblDBInfoStatus";
            resources.ApplyResources(this.LblDBInfoStatus, "LblDBInfoStatus");
            // 
            // LblServerStatus
            // 
            this.LblServerStatus.Name = "LblServerStatus";
            resources.ApplyResources(this.LblServerStatus, "LblServerStatus");
            // 
            // lblAlarmMode
            // 
            this.lblAlarmMode.Name = "lblAlarmMode";
            resources.ApplyResources(this.lblAlarmMode, "lblAlarmMode");            
            // 
            // LblQueryName
            // 
            this.LblQueryName.Name = "LblQueryName";
            resources.ApplyResources(this.LblQueryName, "LblQueryName");
            // 
            // LblFilterName
            // 
            this.LblFilterName.Name = "LblFilterName";
            resources.ApplyResources(this.LblFilterName, "LblFilterName");
            // 
            // BtnRequery
            // 
            this.BtnRequery.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.BtnRequery, "BtnRequery");
            this.BtnRequery.BackgroundImage = global::ElleLix.AlarmGrid.Properties.Resources.btnbk;
            this.BtnRequery.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.BtnRequery.Name = "BtnRequery";
            this.toolTip1.SetToolTip(this.BtnRequery, resources.GetString("BtnRequery.ToolTip"));
            this.BtnRequery.UseVisualStyleBackColor = false;
            this.BtnRequery.MouseLeave += new System.EventHandler(this.BtnRequery_MouseLeave);
            this.BtnRequery.Click += new System.EventHandler(this.BtnRequery_Click);
            this.BtnRequery.MouseHover += new System.EventHandler(this.BtnRequery_MouseHover);
            this.BtnRequery.Text = resources.GetString("BtnRequery.ToolTip");
            System.Drawing.FontFamily fontfm = new System.Drawing.FontFamily("tahoma");
            this.BtnRequery.Font =new System.Drawing.Font(fontfm, BtnRequery.Font.Size, BtnRequery.Font.Style, BtnRequery.Font.Unit);
            // 
            // statusStrip1
            // 
            this.statusStrip1.BackColor = System.Drawing.SystemColors.ButtonFace;
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.ShowItemToolTips = true;
            // 
            // AlarmStatusBar
            // 
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.BtnRequery);
            this.Name = "AlarmStatusBar";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();

      }
      #region 
      private ElleLix.AlarmGrid.Common.Constants.AlarmControlType m_alarmControlType = ElleLix.AlarmGrid.Common.Constants.AlarmControlType.CurrentAlarms;
      private System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AlarmStatusBar));
      private ElleLix.AlarmGrid.Common.Constants.AlarmStatusBarType m_StatusBarType = ElleLix.AlarmGrid.Common.Constants.AlarmStatusBarType.Current;
      private bool m_DesignTimeMode = true;
      private int m_UnackedAlarms = 0;
      private string m_QueryName = "";
      private string m_FilterName = "";
      private int m_QueryProgress = 0;
      private int m_DisplayItemFrom = 0;
      private int m_DisplayItemTo = 0;
      private int m_DisplayItemAll = 0;
      private bool m_Frozen = false;
      private int m_SuppressedAlarms = 0;
      private string m_DBName = "";
      private string m_ServerName = "";
      private string m_ServerConnectionStatus = "";
      private System.Windows.Forms.ToolStripSeparator m_AlarmModeSeparator = new System.Windows.Forms.ToolStripSeparator();
      private System.Windows.Forms.ToolStripSeparator m_UnAckedAlarmSeparator = new System.Windows.Forms.ToolStripSeparator();
      private System.Windows.Forms.ToolStripSeparator m_SuppressedSeparator = new System.Windows.Forms.ToolStripSeparator();
      private System.Windows.Forms.ToolStripSeparator m_FrozenSeparator = new System.Windows.Forms.ToolStripSeparator();
      private System.Windows.Forms.ToolStripSeparator m_DisplayStatusSeparator = new System.Windows.Forms.ToolStripSeparator();
      private System.Windows.Forms.ToolStripSeparator m_QueryNameSeparator = new System.Windows.Forms.ToolStripSeparator();
      private System.Windows.Forms.ToolStripSeparator m_FilterNameSeparator = new System.Windows.Forms.ToolStripSeparator();
      private System.Windows.Forms.ToolStripSeparator m_QueryStatusSeparator = new System.Windows.Forms.ToolStripSeparator();
      private System.Windows.Forms.ToolStripSeparator m_RequeryButtonSeparator = new System.Windows.Forms.ToolStripSeparator();
      private System.Windows.Forms.ToolStripSeparator m_DBInfoSeparator = new System.Windows.Forms.ToolStripSeparator();
      private System.Windows.Forms.ToolStripSeparator m_ServerStatusSeparator = new System.Windows.Forms.ToolStripSeparator();

      private System.Windows.Forms.ToolStripStatusLabel LblUnAckAlarm;
      private System.Windows.Forms.ToolStripStatusLabel LblSuppressed;
      private System.Windows.Forms.ToolStripStatusLabel LblFrozen;
      private System.Windows.Forms.ToolStripStatusLabel LblDisplayStatus;
      private System.Windows.Forms.ToolStripStatusLabel LblQueryStatus;
      private System.Windows.Forms.ToolStripStatusLabel LblTimeZone;
      private System.Windows.Forms.ToolStripStatusLabel LblDBInfoStatus;
      private System.Windows.Forms.ToolStripStatusLabel LblServerStatus;
      private System.Windows.Forms.ToolStripStatusLabel lblAlarmMode;
      private System.Windows.Forms.ToolStripStatusLabel LblQueryName;
      private System.Windows.Forms.ToolStripStatusLabel LblFilterName;

      private System.Windows.Forms.ToolTip toolTip1;
      private System.Windows.Forms.StatusStrip statusStrip1;
      internal System.Windows.Forms.Button BtnRequery;
      #endregion
   }
}
