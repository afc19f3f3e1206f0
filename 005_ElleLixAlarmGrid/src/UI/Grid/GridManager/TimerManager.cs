using System;
using System.Windows.Forms;

namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
   /// <summary>
   /// The grid's timers: flashing of unacknowledged alarms, and the automatic end of a frozen display.
   /// </summary>
   public class TimerManager
   {
      private const int FLASH_INTERVAL_MS = 1000;
      private readonly AlarmClient m_Grid;
      private Timer m_FlashTimer;
      private Timer m_AutoResumeTimer;
      private bool m_FlashOn;

      public TimerManager(AlarmClient grid)
      {
         m_Grid = grid;
      }

      /// <summary>
      /// Starts flashing: every period (in seconds) the unacknowledged rows switch between their
      /// flash and normal colours.
      /// </summary>
      public void StartFlashUnAckTimer(int seconds)
      {
         if (m_FlashTimer == null)
         {
            m_FlashTimer = new Timer();
            m_FlashTimer.Tick += FlashTimer_Tick;
         }
         m_FlashTimer.Interval = Math.Max(1, seconds) * FLASH_INTERVAL_MS;
         m_FlashTimer.Enabled = true;
      }

      public void StopFlashUnAckTimer()
      {
         if (m_FlashTimer != null)
            m_FlashTimer.Enabled = false;
         m_FlashOn = false;
      }

      /// <summary>
      /// Ends the frozen display after the given seconds.
      /// </summary>
      public void StartAutoResumeTimer(int seconds)
      {
         if (m_AutoResumeTimer == null)
         {
            m_AutoResumeTimer = new Timer();
            m_AutoResumeTimer.Tick += AutoResumeTimer_Tick;
         }
         m_AutoResumeTimer.Enabled = false;
         m_AutoResumeTimer.Interval = Math.Max(1, seconds) * 1000;
         m_AutoResumeTimer.Enabled = true;
      }

      public void StopAutoResumeTimer()
      {
         if (m_AutoResumeTimer != null)
            m_AutoResumeTimer.Enabled = false;
      }

      public void StopAllTimer()
      {
         StopFlashUnAckTimer();
         StopAutoResumeTimer();
      }

      private void FlashTimer_Tick(object sender, EventArgs e)
      {
         m_FlashOn = !m_FlashOn;
         if (m_FlashOn)
            m_Grid.ColorManager.SetFlash4Unack();
         else
            m_Grid.ColorManager.SetNormalColor4Unack();
      }

      private void AutoResumeTimer_Tick(object sender, EventArgs e)
      {
         StopAutoResumeTimer();
         if (m_Grid.AlarmStatusManager.IsFrozen())
            m_Grid.RuntimeBehaviorManager.UnFreezeAlarms();
      }
   }
}
