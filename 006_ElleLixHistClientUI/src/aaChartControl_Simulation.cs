using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;

using ElleLix.Common.Util;
using ElleLix.Diagnostics;
using Dundas.Charting.WinControl;

using ElleLix.HistClient.Database;
using ElleLix.HistClient.UI.Simulation;
using ElleLix.HistClient.Util;
using Cursor = System.Windows.Forms.Cursor;

namespace ElleLix.HistClient.UI
{
  partial class aaChartControl
  {
    private void PrepareEventColorImages(Color penColor)
    {
      /*
       * This method prepares the colored images in the
       * folder "ApplicationData/ElleLix/ActiveFactory/EventImages"
       * And these images are used as look and feel of the tooltips
       * which are rendered in the Historian area of the chart.
       */
      string[] resourcesFiles = {"Alarm.Acknowledged.png", 
                                 "Application.Write.png", 
                                 "GreyCircle.png", 
                                 "User.Write.png",
                                 "User.Write.Secured.png",
                                 "User.Write.Verified.png"
                                };

      string path = Environment.GetFolderPath(
                    Environment.SpecialFolder.CommonApplicationData) +
                    @"\ElleLix\ActiveFactory\EventImages";

      string pngDestFilepath = string.Empty;
      
      // Event images are cached on disk under one subfolder per pen colour.
      if (!Directory.Exists(path))
        {Directory.CreateDirectory(path);}

      try
      {
        for (int i = 0; i < resourcesFiles.Count(); i++)
        {
          string pngFolderPath = BrandHelper.Instance.BrandFolderPath;            
          // Plain concatenation, so BrandFolderPath must already end with a path separator. Source
          // images that are missing are skipped.
          pngFolderPath += resourcesFiles[i];
          if (File.Exists(pngFolderPath))
          {
            // Color.Name is the known colour name, or the ARGB hex string for other colours, so
            // each distinct colour gets its own folder.
            string pngPath = path + @"\" + penColor.Name;

            if (!Directory.Exists(pngPath))
            {
              Directory.CreateDirectory(pngPath);
              pngDestFilepath = pngPath + @"\" + resourcesFiles[i];
              ApplyColorOnEventImages(pngFolderPath, penColor, pngDestFilepath);
            }
            else
            {
              pngDestFilepath = pngPath + @"\" + resourcesFiles[i];
              // Existing images are never regenerated. A change to the source image only shows up
              // after the cached file is removed.
              if (!File.Exists(pngDestFilepath))
              {
                ApplyColorOnEventImages(pngFolderPath, penColor, pngDestFilepath);
              }
            }
          }
        }
      }
      catch (Exception exp)
      {
        // Failures are logged and not rethrown, so only part of the image set may exist for a
        // colour.
        Logger.LogTrace(String.Format("{0}{1}", exp.StackTrace, exp.Message));
      }
    }

    /// <summary>
    /// Draws the data on a trend item and updates the associated chart series.
    /// Be sure the live-mode time offset has been properly set on the trend item
    /// before calling this method.
    /// </summary>
    /// <param name="trendItem"></param>
    /// <param name="requestServerTime">Represents the current time for the given server.</param>
    /// <param name="requestEndTime">Represents the date and time from which to start the draw.</param>
    /// <param name="requestLastRetrievalMode">Represents the last retrieval mode used to draw the item.</param>
    /// <param name="requestLastCycleCount">Represents the last cycle count used to draw the item.</param>
    /// <param name="requestLastResolution">Represents the last resolution used to draw the item.</param>
    /// <returns>An array of integers containing indices into the trend item's data point array.
    /// Each index points to the source of a problem while trying to draw the trend item.</returns>
    public int[] DrawTrendData(
                  aaTrendItem trendItem,
                  DateTime requestServerTime,
                  DateTime requestEndTime,
                  aaRetrievalMode requestLastRetrievalMode,
                  int requestLastCycleCount,
                  int requestLastResolution)
    {
      if (trendItem == null)
      {
        throw new ArgumentNullException("trendItem");
      }

      bool forceAutoAxisRescale = false;

      // Each cached value is compared before it is overwritten. Any difference forces an axis
      // title update below.
      if (trendItem.LastRetrievalMode != requestLastRetrievalMode)
      {
        // These two items are compared for recalculation of axes so wait until after compared.
        forceAutoAxisRescale = true;
        trendItem.LastRetrievalMode = requestLastRetrievalMode;
      }
      if (trendItem.LastCycleCount != requestLastCycleCount)
      {
        // These two items are compared for recalculation of axes so wait until after compared.
        forceAutoAxisRescale = true;
        trendItem.LastCycleCount = requestLastCycleCount;
      }
      if (trendItem.LastResolution != requestLastResolution)
      {
        // These two items are compared for recalculation of axes so wait until after compared.
        forceAutoAxisRescale = true;
        trendItem.LastResolution = requestLastResolution;
      }

      // Refresh the server times first if the simulation time is selected.
      int[] badIndices;

      if (aaSimulationAccess.IsSimTime)
      {
        // In simulation time the server times are refreshed first, so the rebuild uses the current
        // simulated clock.
        RefreshServerTimes();
        badIndices = trendItem.RebuildPoints(
                                  StartTime.Add(trendItem.TimeOffset),
                                  requestEndTime,
                                  requestServerTime);
      }
      else
      {
        badIndices = trendItem.RebuildPoints(StartTime.Add(trendItem.TimeOffset),
                                  requestEndTime,
                                  requestServerTime);        
      }

      // Only the selected item drives the time axis title.
      if (forceAutoAxisRescale && (SelectedItem == trendItem))
      {
        // Sets the proper axis labels for YT charts.
        SetTimeAxisTitle();
      }

      return badIndices;
    }

    #region Changes for Modes

    /// <summary>
    /// Updates the pen colors for the trend items based on their mode
    /// </summary>
    internal void UpdateTraceColoring()
    {
      foreach (aaTrendItem item in Items)
      {
        item.SetPointColors();
      }
    }

    /// <summary>
    /// Updates the pen colors for the currently selected trend item based on its mode
    /// </summary>
    internal void UpdateTraceColoringForSelectedItem()
    {
      aaTrendItem selectedItem = SelectedItem as aaTrendItem;
      if (selectedItem != null)
      {
        selectedItem.SetPointColors();
      }
    }

    /// <summary>
    /// Updates the pen colors for the previously selected trend item based on its mode
    /// </summary>
    internal void UpdateTraceColoringForPreviousItem()
    {
      aaTrendItem previousItem = PreviousSelectedItem as aaTrendItem;
      if (previousItem != null)
      {
        previousItem.SetPointColors();
      }
    }

    #endregion

    /// <summary>
    /// Returns the chart's time axis.
    /// </summary>
    /// <returns>Returns the chart's time axis.</returns>
    internal Axis GetTimeAxis()
    {
      return GetDefaultChartArea().AxisX;
    }

    /// <summary>
    /// Returns the chart's secondary time axis.
    /// </summary>
    /// <returns>Returns the chart's secondary time axis.</returns>
    internal Axis GetTimeAxis2()
    {
      return GetDefaultChartArea().AxisX2;
    }

    /// <summary>
    /// Returns the chart's value axis.
    /// </summary>
    /// <returns>Returns the chart's value axis.</returns>
    internal Axis GetValueAxis()
    {
      return GetDefaultChartArea().AxisY;
    }

    /// <summary>
    /// Returns the chart's secondary value axis.
    /// </summary>
    /// <returns>Returns the chart's secondary value axis.</returns>
    internal Axis GetValueAxis2()
    {
      return GetDefaultChartArea().AxisY2;
    }

    /// <summary>
    /// Returns true if the mouse is in the plot area of the chart.
    /// </summary>
    /// <returns>Returns true if the mouse is in the plot area of the chart.</returns> 
    internal bool MouseInPlotArea()
    {
      try
      {
        // Convert the mouse position to chart internal values.
        Point pt = this.PointToClient(Control.MousePosition);
        AxisScale timeAxis = this.GetTimeAxis();
        double time = timeAxis.PixelPositionToValue(pt.X);
        AxisScale valueAxis = this.GetValueAxis();
        double value = valueAxis.PixelPositionToValue(pt.Y);

        // A point exactly on an axis bound counts as inside.
        return (time >= timeAxis.Minimum &&
          time <= timeAxis.Maximum &&
          value >= valueAxis.Minimum &&
          value <= valueAxis.Maximum);
      }
      catch (Exception)
      {
        // This can fail at design time.
      }

      return false;
    }

    /// <summary>
    /// Determines if an annotation can be added to the trend at the
    /// current mouse position.
    /// </summary>
    /// <returns><b>true</b> if an annotation can be added.</returns>
    public bool CanAddAnnotation()
    {
      try
      {
        if (RetrieveAnnotations && (ItemsForAnnotation.Length > 0))
        {
          Point pt = PointToClient(Control.MousePosition);
          if (chartImplementation.Bounds.Contains(pt))
          {
            // The position is stored even when false is returned. AddAnnotation uses whatever was
            // stored by the last call here.
            m_contextMenuTime = this.GetTimeAxis().PixelPositionToValue(pt.X);
            m_contextMenuValue = this.GetValueAxis().PixelPositionToValue(pt.Y);

            // Annotations are not offered on 3D charts.
            if (!Enable3D)
            {
              return true;
            }
          }
        }
      }
      catch (Exception)
      {
        // This can fail at design time.
      }

      return false;
    }

    /// <summary>
    /// Adds an annotation at the position of the last spot on the chart
    /// the user right-clicked the mouse.
    /// </summary>
    public void AddAnnotation()
    {
      // Call CanAddAnnotation first so the stored time and value match the right-click position.
      AnnotationsList.AddAnnotation(m_contextMenuTime, m_contextMenuValue);
    }

    /// <summary>
    /// Method to deal with adding tags to the chart.
    /// </summary>
    private void AddTagsFromDataObject(IDataObject dataObject)
    {
      AddTags(GetTagsFromDataObject(dataObject));
    }

    /// <summary>
    /// Method to retrieve the tag list from the <see cref="IDataObject"/>
    /// </summary>
    /// <param name="dataObject">The dataobject.</param>
    /// <returns>Array of <see cref="aaTag"/></returns>
    private aaTag[] GetTagsFromDataObject(IDataObject dataObject)
    {
      string serverName = aaTagPicker.GetServerFromTagList(dataObject);
      string[] tagList = aaTagPicker.GetTagsFromTagList(dataObject);
      // One tag per name in the drag data. All of them are created on the single server named in
      // that data.
      aaTag[] retVal = new aaTag[tagList.Length];
      for (int i = 0; i < tagList.Length; i++)
      {
        retVal[i] = Servers.CreateTag(serverName, tagList[i], false);
      }
      return retVal;
    }

    /// <summary>
    /// Brings up a "Are you sure" kind of dialog and returns true if the user answers yes.
    /// </summary>
    [PermissionSet(SecurityAction.Demand, Name = "Execution")]
    [UIPermission(SecurityAction.Assert, Unrestricted = true)]
    internal bool Confirm(string question)
    {
      // Needs to be asserted because this method can be run from a browser
      return DialogResult.Yes == aaSandBox.MessageBox(
               Parent, question, s_localizer.GetString("aaTrend_ConfirmationWarning"),
               MessageBoxButtons.YesNo, MessageBoxIcon.Question);
    }

    /// <summary>
    /// Determines which image to use for the type of tag that was passed.
    /// </summary>
    /// <param name="tag">The tag object of the tag being drawn.</param>
    /// <returns>The image of the type of tag passed.</returns>
    private Image GetTagTypeImage(aaTag tag)
    {
      return tlImageList.Images[(int)s_TagTypeToImage[tag.TypeAsTagType]];
    }

    internal static void OrderDateTimes(ref DateTime first, ref DateTime second)
    {
      // Equal values are left in place. Afterwards first is never later than second.
      if (second < first)
      {
        DateTime temp = second;
        second = first;
        first = temp;
      }
    }

    /// <summary>
    /// Executes a logon in a different thread so the UI doesn't get blocked.
    /// </summary>
    /// <param name="server"></param>
    /// <param name="bQuick"></param>
    /// <returns>True if the connection succeeded.</returns>
    [PermissionSet(SecurityAction.Demand, Name="Execution")]
    [UIPermission(SecurityAction.Assert, Unrestricted=true)]
    private bool AsyncConnect(IServerInterface server, bool bQuick)
    {
      aaAsyncServerConnect connectObj = null;

      // SetConnecting stays true for the whole wait, including while Application.DoEvents
      // processes other messages. The finally block always clears it.
      SetConnecting = true;
      connectObj = new aaAsyncServerConnect();
      try
      {
        connectObj.Server = server;
        Thread thread = null;
        
        // We run the code in a separate thread so
        // the UI doesn't get blocked.
        if (!bQuick)
        {
          thread = new Thread(connectObj.Logon);
        }
        else
        {
          thread = new Thread(connectObj.QuickLogon);
        }

        thread.Start();
        bool completed = false;
        bool bThreadDestroyed = false;
        
        // Pumps messages so the UI stays responsive while the logon thread runs. Each pass waits
        // up to 30 ms on Join and then sleeps 30 ms more if the thread is still alive.
        while (!completed)
        {
          Application.DoEvents();

          // Abort is requested at most once. The loop then keeps waiting until the thread actually
          // ends.
          if (MustKill && (thread.IsAlive) && (!bThreadDestroyed) )
          {
            thread.Abort();
            bThreadDestroyed = true;
          }
         
          completed = thread.Join(30);

          if (!completed)
          {
            Thread.Sleep(30);
          }
        }
      }
      catch (Exception ex)
      {
        Logger.LogError(ex.ToString());
        throw ex;
      }
      finally
      {
        // Dereference reentrancy flag

        // Ensure the mouse is back to normal.
        SetConnecting = false;
        SetMouseCursorBackToNormal();

        // In kill mode the owning MDI frame is closed, even after a successful connection. This
        // assumes Parent is a Form that has an MDI parent.
        if ( MustKill )
        {
           //if we are in the abort mode we  want to exit the app asap!
          ((Form)Parent).MdiParent.Close();
        }
      }

      // Announce connection change without going through 
      // expensive trend logic for finding changed servers.
      if (connectObj.Connected)
      {
        // Only a successful logon announces the state change. A failed one returns false silently.
        server.TriggerStateNotification();
      }
      return connectObj.Connected;
    }

    /// <summary>
    /// Creates an alarm tooltip.
    /// </summary>
    /// <param name="alarm">The alarm with which to populate the tooltip.</param>
    /// <returns>The tooltip string.</returns>
    private string CreateToolTipForAlarm(Alarm alarm)
    {
      string type = string.Empty;

      type = alarm.Alarm_Condition.Replace('.', ' ');

      TimeSpan timeSpan = alarm.endTime.ToLocalTime() - alarm.startTime.ToLocalTime();

      string toolTip = "Type: " + type + "\r\n" +
        "Limit: " + alarm.Limit_String + "\r\n" +
        "Alarm time: " + alarm.startTime.ToLocalTime().ToString() + "\r\n" +
        "Clear time : " + alarm.endTime.ToLocalTime().ToString() + "\r\n" + 
        "In alarm: " + GetHumanizedTimeDuration(timeSpan.TotalMilliseconds) + " \r\n" +
        "Severity: " + alarm.serverity.ToString();

      return toolTip;
    }

    /// <summary>
    /// Attempts a server connection.  If unsuccessful, gives the user the chance to
    /// fix the connection settings and try again.
    /// </summary>
    private void AttemptServerConnection(ref IServerInterface server, ref bool bChanged)
    {
      // A quick logon is tried first. The dialog loop is entered only if that fails. A null server
      // is left untouched.
      if ((null != server) &&
        !AsyncConnect(server, true))
      {
        aaSplashScreen.CloseForm();
        string serverName = server.Name;
        string oldServerName = serverName;
        // Don't mark the UI as being dirty when there is
        // just a server name change.
        bChanged = false;
        bool done = false;
        // Repeats until a connection succeeds, the user cancels, or kill mode is set. Each round
        // asks again and reopens the connection dialog.
        while (!done && !MustKill)
        {
          string message = s_localizer.GetString("aaTrend_UnableToConnectToo") + " " +
            oldServerName;
          string captionMessage = s_localizer.GetString("aaTrend_ChangeServerName");
          bool bConfigure = DialogResult.Yes == MessageBox.Show(
                      captionMessage,
                      message, MessageBoxButtons.YesNo);
          aaServerConnectionForm serverConnection = new aaServerConnectionForm(bConfigure);
          serverConnection.Server = server;
          serverConnection.ServerConnectionControl.ServerName = oldServerName;
          using (serverConnection)
          {
            if (DialogResult.OK == serverConnection.ShowDialog(this))
            {
              // Refresh the server string because it may have been changed in
              // the dialog.
              string newServerName = serverConnection.ServerConnectionControl.ServerName;
              // The user may have simply fixed the username and password for
              // an existing server.  If they kept the same name, update the current
              // server and retry the connection with it.
              if (newServerName.ToLower().CompareTo(serverName.ToLower()) == 0)
              {
                serverConnection.ServerConnectionControl.CopyTo(server);
                server.Update();
                done = (AsyncConnect(server, false));
              }
              else
              {
                IServerInterface newServerObject = aaServerFactory.Create(
                                                      newServerName,
                                                      serverConnection.ServerConnectionControl.UseHTTP)
                                                      as IServerInterface;

                // The user has assigned a new name.  Establish a connection to
                // the new server and leave the current server intact.
                serverConnection.ServerConnectionControl.CopyTo(newServerObject);
                // A new name gets a new server object with a quick logon. The caller's server
                // reference and bChanged are replaced only if that connection succeeds, so a
                // failed attempt leaves the original server intact.
                done = AsyncConnect(newServerObject, true);
                if (done)
                {
                  server = newServerObject;
                  bChanged = true;
                }
              }

              // The next prompt reports the name the user last tried, not the original one.
              oldServerName = newServerName;
            }
            else
            {
              // Cancel ends the loop and leaves server and bChanged unchanged.
              done = true;
            }
          }
        }
      }
    }


    /// <summary>
    /// Moves a trend item to the top of its plot order.
    /// </summary>
    private void PlotTrendItemOnTop(ITrendItemImpl item)
    {
      aaTrendItem trendItem = item as aaTrendItem;
      if ( trendItem != null)
      {
        // Removing and re-adding moves the series to the end of the collection, so it is drawn
        // last and appears on top.
        chartImplementation.Series.Remove(trendItem.Series);
        chartImplementation.Series.Add(trendItem.Series);
      }
    }
    private static aaRetrievalMode GetRetrievalModeInUserQuery(string userQuery)
    {
      string[] retrievalModes = Enum.GetNames(typeof(aaRetrievalMode));

      foreach (string mode in retrievalModes)
      {
        // The mode name must appear in single quotes, ignoring case. The first match in enum
        // declaration order wins, and None is returned when no quoted mode name is found.
        if (userQuery.IndexOf("'" + mode + "'", StringComparison.OrdinalIgnoreCase) != -1)
        {
          return (aaRetrievalMode)Enum.Parse(typeof(aaRetrievalMode), mode, true);
        }
      }

      return aaRetrievalMode.None;
    }

    internal void SelectedItemChanged()
    {
      // After the selection, the mediator needs to take care of several other aspects of the chart.
      SetTrendItemHighlights();
      ShowHideTrendItems();

      // Both the new and the previous selection are recoloured, so the highlight moves off the old
      // item.
      UpdateTraceColoringForSelectedItem();
      UpdateTraceColoringForPreviousItem();
      SetValueAxisGridAndLabels();
      SetTimeAxisLabels();
      AnnotationsList.Rescale();

      // Notify any addtional listeners
      if (OnTrendItemSelected != null)
      {
        OnTrendItemSelected(this, SelectedItem);
      }
    }

    private void m_liveModeTimer_Tick(object sender, EventArgs e)
    {
      // Skip this tick while a previous update is still running, so updates never overlap.
      if (InUpdateCycle)
      {
        return;
      }

           
      if (IsSimulationTime)
      {        
        long lResetFlag = aaSimulationAccess.GetSimResetFlag;
        // A changed simulation reset flag means the simulation clock was reset, so all plotted
        // data is stale and the whole chart is refetched.
        if (lResetFlag != m_lastReset)
        {
          m_lastReset = lResetFlag;
          // Call a full refresh.
          m_liveModeIntervalCount = LiveModeRefreshEntireChartIntervalCount;
          RefreshData();
          return;
        }
      }
     

      // Taken once per tick so that the replay and live branches use the same "now".
      DateTime localClockNow = LatestUTCNow();

      bool trendModeChanged = false;

      // If we are replaying...
      if (m_offsetFromNowMS != 0.0)
      {
        // The offset is negative while replaying, so the view sits behind now. Each tick adds
        // interval * (speed - 1). Example: a 1000 ms interval at speed 2.0 adds 1000 ms per tick,
        // so the view advances 2000 ms for every 1000 ms of clock time. Speed 1.0 leaves the
        // offset unchanged, and speeds below 1.0 make it more negative.
        m_offsetFromNowMS += LiveModeIntervalMS * (OptionsInternal.PlaybackSpeed.Speed - 1.0);

        // If offset has reached current time, switch to live mode.
        if (m_offsetFromNowMS >= 0)
        {
          // Clamp so the view never runs ahead of now, and drop back to normal speed for live
          // mode.
          m_offsetFromNowMS = 0;
          OptionsInternal.PlaybackSpeed.Speed = 1.0;
          AnnunciateReplayMode();
          // Be sure to only change modes once.
          if (m_TrendMode == aaTrendModeEnumeration.Replay)
          {
            trendModeChanged = true;
            m_TrendMode = aaTrendModeEnumeration.Live;
            TimeRangePicker.TrendMode = (int)aaTrendModeEnumeration.Live;
            UpdateToCurrentTimeButtonState = (int)aaTrendModeEnumeration.Live;
            FireTrendModeChanged(m_TrendMode);

          }
        }

        // Set the endtime of the time range picker and let it fire its
        // events to denote the time range has changed.  This ends up calling
        // OnDateRangeChanged and the trend units are recalculated.  This guarantees
        // that the plot area will move the same MS as the timer interval every 
        // chart redraw cycle.
        EndTime = localClockNow.AddMilliseconds(m_offsetFromNowMS);
        // If We are drag scrolling the chart, we're in replay mode.
        if ((m_TrendMode == aaTrendModeEnumeration.Live) && !trendModeChanged)
        {
          m_TrendMode = aaTrendModeEnumeration.Replay;
          TimeRangePicker.TrendMode = (int)aaTrendModeEnumeration.Replay;
        }
        m_TrendMode = aaTrendModeEnumeration.Replay;
        TimeRangePicker.TrendMode = (int)aaTrendModeEnumeration.Replay;
      }
      // If we are in live mode, maintain the chart view at the current time.
      else
      {
        // Keep the current time in scope.
        if (EndTime < localClockNow)
        {
          EndTime = localClockNow;
          m_TrendMode = aaTrendModeEnumeration.Live;
          TimeRangePicker.TrendMode = (int)aaTrendModeEnumeration.Live;
        }

        if (m_TrendMode == aaTrendModeEnumeration.Replay)
        {
          m_TrendMode = aaTrendModeEnumeration.Live;
          TimeRangePicker.TrendMode = (int)aaTrendModeEnumeration.Live;
        }

      }
           
      // Redraw after every LiveModeRefreshEntireChartIntervalCount cycles, or
      // just draw the newest data to conserve processing time.
      if (++m_liveModeIntervalCount > LiveModeRefreshEntireChartIntervalCount
        && LiveModeRefreshEntireChartIntervalCount > 0)
      {
        if (!m_RTTrendControlMode)
        {
          m_liveModeIntervalCount = 0;
          RefreshData(true, false, false);
        }
        else
        {
          RefreshData(false, false, false);
          m_liveModeIntervalCount = 0;
        }
      }
      else
      {
        UpdateTrend(true);
      }

      // Keep the start time updated for the OnTimer event.  If we do not offset
      // far enough back in time, some data will not appear because of the server
      // clock being different from the client clock.
      double pollWindowOffset = aaTrendDataRequest.s_PollWindowOffsetMS + SQLCLOCKRESOLUTION;
      // Example: with a 2000 ms poll offset and a 10 ms clock resolution, the next live request
      // starts 2010 ms before EndTime. The overlap picks up rows the server stamped slightly
      // behind the client's view of now.
      m_nextStartTimeForLiveMode = EndTime.AddMilliseconds(-pollWindowOffset);

      // Update the time range picker with the proper time so the displayed
      // range will be updated.  This only really affects the second time thru
      // this function on but covers the user's change and then canceling the change.
      if (!m_bFocusInTimeRangePicker)
      {
        DateTime endDate = EndTime;
        DateTime startDate = endDate.Subtract(TimeSpan);
        // The non-firing variant only updates the picker display. It does not cause another
        // OnDateRangeChanged and refresh on every tick. While the user is editing the picker, it
        // is left alone.
        TimeRangePicker.SetStartAndEndTimesUTCWithoutFiringEvents(startDate,
          endDate, aaTimeRangeEnumeration.Unknown);
      }
    }

    private void m_FreezeModeTimer_Tick(object sender, EventArgs e)
    {
      if (FreezeDuration > 0)
      {
        // Example: FreezeDuration 10000 and TOGGLE_CHART_TYPE_MS 500 give a threshold of 20 - 3 =
        // 17, so the freeze ends on the 18th tick.
        if (++m_FreezeIntervalCount > FreezeDuration / TOGGLE_CHART_TYPE_MS - 3)
        {
          if (m_bDateTimeChanged)
          {
            if (InReplayMode)
            {
              // Jump back to a window ending at the latest server or simulation time before
              // resuming.
              DateTime localClockNow = LatestUTCNow();
              DateTime endDate = localClockNow;
              DateTime startDate = endDate.Subtract(TimeSpan);
              TimeRangePicker.SetStartAndEndTimesUTC(startDate,
                endDate, aaTimeRangeEnumeration.Unknown);

              UpdateTrendTime();
              m_IsfreezeModeOn = false;
              RefreshDataForRTT();
              m_bDateTimeChanged = false;
            }
          }

          // Live updates resume only after the freeze timer hands over. The two timers are never
          // enabled together from here.
          m_liveModeTimer.Enabled = true;
          m_FreezeModeTimer.Enabled = false;

          // Restore the freeze/run context menu state.
          if (m_RTTrendControlMode && m_allowFreeze)
          {
            cmiFreeze.Enabled = true;
            cmiRun.Enabled = false;
          }
        }
      }
      else if (!FreezeModeOn)
      {
        m_liveModeTimer.Enabled = true;
        m_FreezeModeTimer.Enabled = false;
        // Restore the freeze/run context menu state.
        if (m_RTTrendControlMode && m_allowFreeze)
        {
          cmiFreeze.Enabled = true;
          cmiRun.Enabled = false;
        }
      }
      
    }


    /// <summary>
    /// Monitors mouse clicks on the chart.
    /// </summary>
    /// <param name="sender">The object that sent this event.</param>
    /// <param name="args">The event arguments.</param>
    private void MouseDownEvent(object sender, MouseEventArgs args)
    {

      if (args.Button == MouseButtons.Left)
      {
        if (m_timeAxisCursor1.IsActive)
        {
          m_selectedTrendCursor = m_timeAxisCursor1;

        }
        else if (m_timeAxisCursor2.IsActive)
        {
          m_selectedTrendCursor = m_timeAxisCursor2;

        }
        else if (m_valueAxisCursor1.IsActive)
        {
          m_selectedTrendCursor = m_valueAxisCursor1;

        }
        else if (m_valueAxisCursor2.IsActive)
        {
          m_selectedTrendCursor = m_valueAxisCursor2;

        }
        else
        {
          // Make sure to unselect all other cursors.
          SetMouseCursorBackToNormal();
          m_selectedTrendCursor = null;

          // start RubberBand scaling if enabled
          if (RubberBandScalingActive)
          {
            StartRubberBandScalingDrag(args.X, args.Y);
          }

         
        }
      }
      else if (args.Button == MouseButtons.Right && m_RTTrendControlMode)
      {
       // The context menu is attached on the first right-click in real-time trend mode.
       if ( chartImplementation.ContextMenu == null)
       {
             chartImplementation.ContextMenu = contextMenu;
       }
        if ( EnableContextMenu )
        {
          ClearAndAddRTTContextMenu();
        }
        else
        {
          // With the context menu disabled, the menu stays attached but is emptied, so nothing is
          // shown.
          ContextMenu.MenuItems.Clear();
        }
      }
    }

    /// <summary>
    /// Stops the movement of a given trend cursor when the mouse button is
    /// let go.
    /// </summary>
    /// <param name="sender">The object that sent this event.</param>
    /// <param name="args">The event arguments.</param>
    private void MouseUpEvent(object sender, MouseEventArgs args)
    {
      // Restore the mouse cursor to it's default.
      SetMouseCursorBackToNormal();

      if (m_selectedTrendCursor != null)
      {
        m_selectedTrendCursor.UpdatePosition();

        // Set the text boxes in the time cursors above the chart.
        if (m_selectedTrendCursor.Axis == GetTimeAxis())
        {
          SetTimeAxisLabels();
        }
      }

      m_selectedTrendCursor = null;
      // stop RubberBand scaling drag
      StopRubberBandScalingDrag(args.X, args.Y);
    }

    /// <summary>
    /// Handles showing the tool tips when the mouse is hovered over a trend
    /// item.
    /// Also handles axis cursor dragging.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void MouseMoveEvent(object sender, MouseEventArgs args)
    {
      if (args.Button == MouseButtons.None)  
      {
        // The tooltip is rebuilt only after the pointer has moved since the last popup. Popup
        // records that position.
        if (oldPosition != Cursor.Position)
        {
          m_toolTip.SetToolTip(this.chartImplementation, aaTrendToolTip.GetToolTip(this, args.X, args.Y));
        }

        if (m_timeAxisCursor1.IsActive)
        {
          chartImplementation.Cursor = m_timeAxisCursor1.SelectionCursor;
        }
        else if (m_timeAxisCursor2.IsActive)
        {
          chartImplementation.Cursor = m_timeAxisCursor2.SelectionCursor;
        }
        else if (m_valueAxisCursor1.IsActive)
        {
          chartImplementation.Cursor = m_valueAxisCursor1.SelectionCursor;
        }
        else if (m_valueAxisCursor2.IsActive)
        {
          chartImplementation.Cursor = m_valueAxisCursor2.SelectionCursor;
        }
        else
        {
          SetMouseCursorBackToNormal();
        }
        return;
      }

      if (args.Button == MouseButtons.Left)
      {
        if (m_selectedTrendCursor != null)
        {
          m_selectedTrendCursor.UpdatePosition();

          // Set the text boxes in the time cursors above the chart.
          if (m_selectedTrendCursor.Axis == GetTimeAxis())
          {
            if (IsXYScatterPlotChartType)
            {
              PresentXYCursorLabels();
            }
            else
            {
              PresentTrendCursorLabels();
            }
          }
          else if (m_selectedTrendCursor.Axis == GetValueAxis())
          {
            SetValueAxisGridAndLabels();
          }
        }
        // If not moving a trend cursor, may be rubber band scaling.
        else if (m_bRubberBandScalingInDrag)
        {
          InvalidateDisplay = true;
        }
      }
    }

    private void m_toolTip_Popup(object sender, PopupEventArgs e)
    {
      oldPosition = Cursor.Position;
    }

    private void chartImplementation_DoubleClick(object sender, EventArgs e)
    {
      // Double-click does not toggle the legend in the real-time trend control.
      if (m_RTTrendControlMode)
        return;

      // Needs to be asserted because this method can be run from a browser
      new UIPermission(UIPermissionWindow.AllWindows).Assert();
      try
      {
        // Toggle visibility of the legend.
        ItemsListVisible = !ItemsListVisible;
        this.Focus();
      }
      finally
      {
        // Revert the assert.
        CodeAccessPermission.RevertAssert();
      }
    }

    private void chartImplementation_Click(object sender, EventArgs e)
    {
      // Needs to be asserted because this method can be run from a browser
      new UIPermission(UIPermissionWindow.AllWindows).Assert();
      try
      {
        // Ensure the trend has focus so that mouse wheel + DownArrow or
        // UpArrow works to zoom the time span.  Also ensure the trend
        // has focus so that seeing a ToolTip works (allows hover and scroll).
        this.Focus();
      }
      finally
      {
        // Revert the assert.
        CodeAccessPermission.RevertAssert();
      }
    }

    private void chartImplementation_Resize(object sender, EventArgs e)
    {
      // The plot width is saved only for a real size. A control collapsed below 2 pixels keeps the
      // last saved width.
      if (chartImplementation.Width >= 2 && chartImplementation.Height >= 2)
        SavedPlotAreaWidth = PlotAreaWidth;

      // The chart is never smaller than 1 x 1 pixel.
      chartImplementation.Width = Math.Max(1, chartImplementation.Width);
      chartImplementation.Height = Math.Max(1, chartImplementation.Height);

      // Store dirty flag to reset state to what it already was.
      bool currentlyDirty = Dirty;

      // Layout changes caused by resizing are left out of undo.
      bool priorUndoState = UndoConsolidationStart();
      CalculateChartDrawingArea();
      EnableDisableStackTraces();
      UndoConsolidationEndIgnoreChanges(priorUndoState);
      // Calculate the display area again since the 3D axis is now the correct size
      CalculateChartDrawingArea();

      // Restore the dirty flag.
      Dirty = currentlyDirty;
      DisplayMode = m_DisplayMode;

      // Restart the data collection for filling the chart.
      RefreshData();
    }

    private void aaTrend_SystemColorsChanged(object sender, EventArgs e)
    {
      SetThemeColors();
    }

    private void aaTrend_Load(object sender, EventArgs e)
    {
      // Saves the initial state for undo processing.
      m_lastState = WriteToFile(null);
      m_lastSaved = m_lastState;
      m_allowUndoAdditions = true;
      InUpdateCycle = false;
      // force calculation first time through
      CalculateChartDrawingArea();
      // Cleared last, because the steps above may set Dirty.
      Dirty = false;
    }

    /// <summary>
    /// Calls RefreshData if the event is fired.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="args"></param>
    private void OnDateRangeChanged(object sender, aaDateRangeChangedArgs args)
    {
      FireDatesChangedEvent();
      // Only refresh data when the refresh mode is OnTimeSpanChange or OnBoth.
      if (AutoRefreshMode == aaTrendRefreshMode.OnTimeSpanChange || AutoRefreshMode == aaTrendRefreshMode.OnBoth)
      {
        if (LiveMode)
        {
          // Force all trending items to refresh.
          foreach (aaTrendItem item in ItemsForDataRetrieval)
          {
            // Simple retrieval in the real-time trend control does not need a full
            // live start and cycle refresh for the new time range.
            if (item.ItemRetrievalMode == aaRetrievalMode.Simple && m_RTTrendControlMode)
            {
              // Simple retrieval in the real-time trend control keeps its live start and cycle
              // when the range changes. All other items must refetch them.
              item.ItemMustRefreshLiveStartAndCycle = false;
            }
            else
            {
              item.ItemMustRefreshLiveStartAndCycle = true;
            }
          }
          if (!m_RTTrendControlMode)
          {
            // Force a full chart refresh
            m_liveModeIntervalCount = LiveModeRefreshEntireChartIntervalCount;
          }
        }
        // In the real-time trend control the timer does the refresh instead of this handler.
        if (!m_RTTrendControlMode)
        {
          RefreshData();
        }
        
      }
      // Dirty is only ever set here, never cleared, and only when the picker's times differ from
      // the control's.
      if (!Dirty)
      {
        // See if the start or end time changed
        if (TimeStampChanged())
        {
          Dirty = true;
        }
      }      
    }

    /// <summary>
    /// Used to determine if the timestamp on the time picker has changed
    /// from the start and end times on the control.  This prevents the
    /// control being marked undirty when nothing changed.
    /// </summary>
    private bool TimeStampChanged()
    {
      if ((0 != DateTime.Compare(StartTime, TimeRangePicker.StartDateUTC)) ||
        (0 != DateTime.Compare(EndTime, TimeRangePicker.EndDateUTC)))
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Records that the time range picker has the focus.
    /// </summary>
    private void timeRangePicker_Entered()
    {
      m_bFocusInTimeRangePicker = true;
    }

    /// <summary>
    /// Records that the time range picker has lost the focus.
    /// </summary>
    private void timeRangePicker_Left()
    {
      m_bFocusInTimeRangePicker = false;
    }

    /// <summary>
    /// Resets the Update To Current Time button on the chart legend.
    /// </summary>
    private void ResetUpdateToCurrentTimeButtonState()
    {
      UpdateToCurrentTimeButtonState = 0;
      // Clearing the button means the trend is now treated as replay.
      FireTrendModeChanged(aaTrendModeEnumeration.Replay);
    }

    /// <summary>
    /// Sets the Update To Current Time button on the chart legend.
    /// </summary>
    private void SetUpdateToCurrentTimeButtonState()
    {
      UpdateToCurrentTimeButtonState = (int)aaTrendModeEnumeration.Live;
      if (InReplayMode)
      {
        // Pressing the button from replay switches the trend back to live mode.
        LiveMode = true;
      }
      FireTrendModeChanged(aaTrendModeEnumeration.Live);
    }

    #region All of the drag SP Stuff
    internal void aaTrend_DragEnter(object sender, DragEventArgs e)
    {
      e.Effect = DetermineDropEffects(e);
    }

    internal void aaTrend_DragOver(object sender, DragEventArgs e)
    {
      e.Effect = DetermineDropEffects(e);
    }

    internal void aaTrend_DragDrop(object sender, DragEventArgs e)
    {
      bool priorUndoState = UndoConsolidationStart();
      try
      {
        aaTrendItem retVal;
        aaTrendItem currentItem = SelectedItem as aaTrendItem;
        retVal = AddTrendItems(GetTagsFromDataObject(e.Data));

        // XAssignmentAllowed returns true only when SelectedItem is a non-null aaTrendItem, so
        // currentItem is set here.
        if ((retVal != null)
          && XAssignmentAllowed(e))
        {
          currentItem.XAxisTrendItem = retVal;
          RemoveUnneededData();
          SetValueAxisGridAndLabels();
          UpdateTrend(true);
          TrendItemsList.UpdateItems();
          TrendItemsList.Sort(true);
        }
      }
      catch (Exception ex)
      {
        Logger.LogError(ex.ToString());
      }
      finally
      {
        // Ends the undo consolidation started above even when adding the items fails.
        UndoConsolidationEnd(priorUndoState);
      }
    }

    /// <summary>
    /// Determines the drag drop effects of the data.
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    private DragDropEffects DetermineDropEffects(DragEventArgs e)
    {
      try
      {
        if (e.Data.GetDataPresent(aaTagPicker.TagPickerTagListDragFormat))
        {
          string serverName = aaTagPicker.GetServerFromTagList(e.Data);
          // Servers.Add runs on every drag-enter and drag-over, so the server in the drag data may
          // be registered before anything is dropped.
          IServerInterface serverObject =
            Servers.Add(serverName, false);
          if (serverObject != null)
          {
            // Link is offered only when the drop would also set the X axis item of a scatter plot.
            // Otherwise the tags are just copied.
            return XAssignmentAllowed(e) ? (DragDropEffects.Copy | DragDropEffects.Link) : DragDropEffects.Copy;
          }
        }
      }
      catch (Exception ex)
      {
        Logger.LogError(ex.ToString());
      }

      return DragDropEffects.None;
    }


    /// <summary>
    /// Evaluates the drop position and returns true if things are in order
    /// for setting the x-axis.
    /// </summary>
    /// <param name="e"></param>
    /// <returns></returns>
    private bool XAssignmentAllowed(DragEventArgs e)
    {
      bool retVal = false;

      // Idea of this code is to see if drop is near the time axis.
      if (IsXYScatterPlotChartType)
      {
        if (AllowGridEditing)
        {
          // Chart selected item must exist.
          aaTrendItem selectedItem = SelectedItem as aaTrendItem;
          if (selectedItem != null && selectedItem.CanParticipateInXYScatterPlot)
          {
            Point ptScreen = new Point(e.X, e.Y);
            Point ptClient = chartImplementation.PointToClient(ptScreen);
            if (chartImplementation.ClientRectangle.Contains(ptClient))
            {
              // Find the proper clear separation from the time axis and value axis
              Axis timeAxis = GetTimeAxis();
              double time = timeAxis.PixelPositionToValue(ptClient.X);
              Axis valueAxis = GetValueAxis();
              // The drop counts as "on the time axis" when it is within 4% of the value range
              // above the minimum. Example: for a value axis 0..200, that is below 8.
              double scatterPlotXDistance = (valueAxis.Maximum - valueAxis.Minimum) * 0.04;
              if (Math.Abs(valueAxis.PixelPositionToValue(ptClient.Y) - valueAxis.Minimum) < scatterPlotXDistance &&
                (time >= timeAxis.Minimum && time <= timeAxis.Maximum))
              {
                // Finally, ensure the first dropped tag is an allowable type.
                aaTag[] tagData = GetTagsFromDataObject(e.Data);
                // Only the first dropped tag's type decides. An empty tag list never allows the
                // assignment.
                if (tagData.Length > 0)
                {
                  aaTagType tagType = tagData[0].TypeAsTagType;
                  if ((tagType == aaTagType.Analog) || (tagType == aaTagType.Discrete))
                  {
                    retVal = true;
                  }
                }
              }
            }
          }
        }
      }
      return retVal;
    }
    #endregion
    #region Live Mode Control

    /// <summary>
    /// Gets the latest UTC time for the chart.  In simulation time the simulation
    /// clock is returned; otherwise the latest server time of the trend items is used,
    /// since the client and the server may have clock synchronization issues.
    /// </summary>
    /// <returns></returns>
    private DateTime LatestUTCNow()
    {
      // First, if time mode is SimulationTime; return the simulation time.  No offsets allowed.
      DateTime localClockNow = aaClock.UtcNow;
      // Simulation time is returned as is, with no server offset.
      if (aaSimulationAccess.IsSimTime) // simulation time
      {
        return localClockNow;
      }

      // Nothing to return if there are no trend items
      if (Items.Length == 0)
      {
        // With no items there is no server clock, so the client's UTC clock is used.
        return DateTime.UtcNow;
      }

      // Now look at all the current tag for the most latest time
      DateTime servertime = DateTime.MinValue;
      foreach (aaTrendItem item in Items)
      {
        try
        {
          if (m_RTTrendControlMode)
          {
            servertime = DateUtil.GetUTCCurrentTime();
          }
          else
          {
            // Takes the latest time across all items. A server that is not logged on contributes
            // the client's UTC clock instead. If every item throws, DateTime.MinValue is returned.
            DateTime servertimeFromItem = (item.Tag.Server.LoggedOn) ? item.Tag.Server.ServerTime : DateTime.UtcNow;
            if (servertimeFromItem > servertime)
            {
              servertime = servertimeFromItem;
            }
          }
        }
        catch (Exception e)
        {
          Logger.LogError(e.ToString());
        }
      }

      return servertime;
    }

    /// <summary>
    /// Sets the time offset of the time range picker.  No offset is used in the real-time
    /// trend control or in simulation time; otherwise the offset is the difference between
    /// <see cref="LatestUTCNow"/> and the local clock.
    /// </summary>
    private void SetTimeRangePickerOffset()
    {
      if (m_RTTrendControlMode || aaSimulationAccess.IsSimTime)
      {
        TimeRangePicker.TimeOffset = new TimeSpan(0);
      }
      else
      {
        // Example: if the latest server clock is 5 s ahead of this machine, the offset is +5 s.
        TimeRangePicker.TimeOffset = LatestUTCNow() - DateTime.UtcNow;
      }
    }

    #endregion

    #region NormalizedTime

    /// <summary>
      /// Converts to the local representation of time that the chart uses.
      /// </summary>
      /// <param name="time"></param>
      /// <returns></returns>
    internal double ToNormalizedTime(DateTime time)
    {
        // Maps EndTime to the axis Maximum and EndTime minus TimeSpan to the axis Minimum,
        // linearly. Example: axis 0..100, TimeSpan one hour, time = EndTime - 30 min gives (1 -
        // 0.5) * 100 + 0 = 50. Times after EndTime land above Maximum.
        return (1 + (double)(time.Ticks - EndTime.Ticks) / (double)TimeSpan.Ticks) *
                        (GetTimeAxis().Maximum - GetTimeAxis().Minimum) + GetTimeAxis().Minimum;
    }

    /// <summary>
    /// None of the scope variables should be touched in this function so 
    /// that it can be guaranteed that it won't break when called from a non-UI thread.
    /// </summary>
    /// <param name="time"></param>
    /// <param name="Maximum">Pass in value from TimeAxis.Maximum (not to be confused with time.Maximum)</param>
    /// <param name="Minimum">Pass in value from TimeAxis.Minimum (not to be confused with time.Minimum)</param>
    /// <returns></returns>
    internal double ToNormalizedTimeFast(DateTime time, double Maximum, double Minimum)
    {
        // Same formula as ToNormalizedTime, but the axis bounds are passed in, so the time axis is
        // not looked up on each call. Callers must pass the time axis bounds, not the value axis
        // bounds.
        double normalized = (1 + (double)(time.Ticks - EndTime.Ticks) / (double)TimeSpan.Ticks) *
            (Maximum - Minimum) + Minimum;

        return normalized;
    }

    /// <summary>
    /// Converts from the local representation of time that the chart uses 
    /// to a UTC date.
    /// </summary>
    /// <param name="time">Internal chart time.</param>
    /// <returns></returns>
    internal DateTime FromNormalizedTime(double time)
    {
        // Inverse of ToNormalizedTime. Example: axis 0..100, value 50 gives (0.5 - 1) *
        // TimeSpan.Ticks + EndTime.Ticks, i.e. EndTime minus half the span. Requires Maximum to
        // differ from Minimum.
        return new DateTime((long)(((time - GetTimeAxis().Minimum) /
                        (GetTimeAxis().Maximum - GetTimeAxis().Minimum) - 1) * TimeSpan.Ticks + EndTime.Ticks));
    }

    #endregion

  }
}
