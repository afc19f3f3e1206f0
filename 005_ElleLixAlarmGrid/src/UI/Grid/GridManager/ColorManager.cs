#region Using

using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Entity.Alarm;
using ElleLix.AlarmGrid.UI.Grid.Properties;
using ElleLix.AlarmGrid.UI.Shared.Util;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Data;
using System.Drawing;

using AlarmClass = ElleLix.AlarmGrid.Common.Constants.AlarmClass;
using AlarmState = ElleLix.AlarmGrid.Common.Constants.AlarmState;
using ColorProperties = ElleLix.AlarmGrid.Common.Constants.ColorProperties;
using GroupByRow = Infragistics.Win.UltraWinGrid.UltraGridGroupByRow;
using GridRow = Infragistics.Win.UltraWinGrid.UltraGridRow;

#endregion

namespace ElleLix.AlarmGrid.UI.Grid.GridManager
{
	/// <summary>
	/// Class definition for the color management
	/// </summary>
	public class ColorManager : BaseManager
	{
		#region Private Member Attributes

		/// <summary>
		/// Refer to the UltraGrid instance in AlarmClient
		/// </summary>
		private UltraGrid m_GridEAC;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the ColorManager class.
		/// </summary>
		private ColorManager()
		{
		}

		/// <summary>
		/// Initializes a new instance of the ColorManager class.
		/// </summary>
		/// <param name="controlGrid">AlarmClient instance</param>
		public ColorManager(AlarmClient controlGrid)
		{
			GridControl = controlGrid;
			m_GridEAC = controlGrid.GetGridEAC();
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Set color for the grid control.
		/// </summary>
		/// <param name="colorProp">The appearance properties</param>
		public void SetGridControlColor(ColorProperties colorProp)
		{
			try
			{
				#region Set Color For Grid
				if (colorProp == ColorProperties.WindowColor || colorProp == ColorProperties.All)
				{
					m_GridEAC.DisplayLayout.Appearance.BackColor = GridControl.WindowColor;
				}
				if (colorProp == ColorProperties.GridColor || colorProp == ColorProperties.All)
				{
					// Set Grid Cell
					Appearance scAppearance = m_GridEAC.DisplayLayout.Override.CellAppearance as Appearance;
					scAppearance.BorderColor = GridControl.GridColor;

					// Set Grid Row
					Appearance scRowAppearance = m_GridEAC.DisplayLayout.Override.RowAppearance as Appearance;
					scRowAppearance.BorderColor = GridControl.GridColor;
					// Rows also take the window colour as their back colour, but only when the
					// grid colour is set.
					scRowAppearance.BackColor = GridControl.WindowColor;
				}

				// no column in table, need not to set the color
				if (GridControl.GetGridEAC().DisplayLayout == null ||
					GridControl.GetGridEAC().DisplayLayout.Bands == null ||
					GridControl.GetGridEAC().DisplayLayout.Bands.Count <= 0 ||
					GridControl.GetGridEAC().DisplayLayout.Bands[0].Columns == null)
				{
					// Window and grid colours have already been applied. Only header and row
					// colours are skipped when there are no columns.
					return;
				}

				// get the numeber of columns
				int nbOfCol = m_GridEAC.DisplayLayout.Bands[0].Columns.Count;
				if (nbOfCol <= 0)
				{
					return;
				}
				Color headForeColor = GridControl.HeadingColor.ForeGround;
				Color headBackColor = GridControl.HeadingColor.BackGround;
				UltraGridBand band = m_GridEAC.DisplayLayout.Bands[0];
				if (band != null)
				{
					if (colorProp == ColorProperties.HeadingColor || colorProp == ColorProperties.All)
					{
						for (int colIndex = 0; colIndex < nbOfCol; colIndex++)
						{
							(band.Columns[colIndex].Header).Appearance.ForeColor =
                                     headForeColor;
							(band.Columns[colIndex].Header).Appearance.BackColor =
                                     headBackColor;
						}
					}
				}
				// get the numeber of rows
				int numRows = m_GridEAC.Rows.Count;

				//return when the row is empty
				if (numRows <= 0)
				{
					// Headers are coloured even when there are no rows.
					return;
				}
				SetGroupColor(m_GridEAC.Rows, colorProp, numRows);
				#endregion
			}
			catch (Exception ex)
			{			    
				// Errors are logged and not rethrown, so colouring may stop partway through.
				MessageUtil.LogTraceMessage("SetGridControlColor error, the reason is: " + ex.Message+" Stack Trace: "+ex.StackTrace);
			}
		}

		/// <summary>
		/// This is to set the grid control color when it is in Group mode
		/// </summary>
		/// <param name="gridrowlist">Rows Instance</param>
		/// <param name="colorProp">The appearance properties</param>
		/// <param name="rowCount">Row count</param>
		private void SetGroupColor(RowsCollection gridrowlist, ColorProperties colorProp, int rowCount)
		{
			// Get AlarmColor instance from AlarmClient.
			AlarmClient alarmClient = GridControl;
			AlarmColor alarmColor = alarmClient.AlarmColor;
			EventColor eventColor = alarmClient.EventColor;

			// The control's back colour in ARGB form is passed down, so a row whose target back
			// colour equals it keeps its existing back colour instead.
			int noThemeColor = GridControl.BackColor.ToArgb();
			foreach (GridRow gridrow in gridrowlist)
			{
				// This is an exact type test, so group rows are descended into and then only data
				// rows are coloured.
				if (gridrow.GetType() == typeof(GroupByRow))
				{
					SetGroupColor(((GroupByRow)gridrow).Rows, colorProp, rowCount);
				}
				else
				{
					if (!gridrow.IsDataRow)
					{
						continue;
					}
					SetGroupRowColor(gridrow, colorProp, eventColor, alarmColor, noThemeColor);
				}
			}
			// This also runs at every recursion level, so it fires once per group row as well as
			// once at the top.
			if (alarmClient.AlarmProvider != null)
			{
				alarmClient.NotifyChange(true);
			}
		}

		/// <summary>
		/// Set row color
		/// </summary>
		/// <param name="index">The row index</param>
		/// <param name="colorProp">The appearance properties</param>
		/// <param name="alarm">alarm ref</param>
		public void SetRowColor(int index, ColorProperties colorProp, ref Alarm alarm)
		{
			// invalid row index, so do not need to set color.
			if (index >= m_GridEAC.Rows.Count)
			{
				return;
			}
			// check alarm class
			GridRow row = m_GridEAC.Rows[index];
			AlarmClient alarmClient = GridControl;
			AlarmColor alarmColor = alarmClient.AlarmColor;
			EventColor eventColor = alarmClient.EventColor;
			// Events take the event colours for EventColor or All; alarms go to the branch below.
			if ((colorProp == ColorProperties.EventColor || colorProp == ColorProperties.All)
				&& String.Compare(alarm.Class, AlarmClass.Event.ToString(), true) == 0)
			{
				row.Appearance.BackColor = eventColor.BackGround;
				row.Appearance.ForeColor = eventColor.ForeGround;
			}
			else if (colorProp == ColorProperties.AlarmColor || colorProp == ColorProperties.All)
			{                
				// for alarm, we have to check the state
				string state = alarm.State;
				Color backColor = row.Appearance.BackColor;
				Color foreColor = row.Appearance.ForeColor;

                //convert new long to short string if necessary.
                state = StringUtil.StateMapping[state];

                // States that match no case leave the row's current colours unchanged.
                switch (state)
				{
					case "ACK_RTN":
						{
							backColor = alarmColor.Ack.RTN.BackGround;
							foreColor = alarmColor.Ack.RTN.ForeGround;
							break;
						}
					case "ACK":
					case "ACK_ALM":
						{
							int priority = alarm.Priority;
							// Index 0 is skipped, and the first band whose inclusive range holds
							// the priority wins. If no band matches, the row keeps the colours
							// read above.
							for (int i = 1; i < alarmColor.Ack.FromPri.Length; i++)
							{
								if (priority >= alarmColor.Ack.FromPri[i] &&
									priority <= alarmColor.Ack.ToPri[i])
								{
									backColor = alarmColor.Ack.BackGround[i];
									foreColor = alarmColor.Ack.ForeGround[i];
									break;
								}
							}
							break;
						}
					case "UNACK_RTN":
						{
							backColor = alarmColor.Unack.RTN.BackGround;
							foreColor = alarmColor.Unack.RTN.ForeGround;
							break;
						}
					case "UNACK_ALM":
					case "UNACK":
						{
							int priority = alarm.Priority;
							// Priority bands are looked up in the Ack ranges even for
							// unacknowledged rows, so the Unack colour arrays must be at least as
							// long as Ack.FromPri. Index 0 is never used, and the first band that
							// holds the priority wins.
							for (int i = 1; i < alarmColor.Ack.FromPri.Length; i++)
							{
								if (priority >= alarmColor.Ack.FromPri[i] &&
									priority <= alarmColor.Ack.ToPri[i])
								{
									backColor = alarmColor.Unack.BackGround[i];
									foreColor = alarmColor.Unack.ForeGround[i];
									break;
								}
							}
							break;
						}
					case "SHELVE_ACK":
					case "SHELVE_ACK_RTN":
					case "SHELVE_UNACK":
					case "SHELVE_UNACK_RTN":
						{
							// Color the shelved alarms
							backColor = GridControl.ShelveColor.BackGround;
							foreColor = GridControl.ShelveColor.ForeGround;
							break;
						}
					default:
						{
							
							break;
						}
				}
				// Set the row color (do not check whether backColor is null or not)
				if (row.Appearance.BackColor.ToArgb() != backColor.ToArgb())
				{
					// Colours are compared by ARGB because Color equality also compares names, so
					// a named colour and an ARGB colour with the same value would not match.
					row.Appearance.BackColor = backColor;
				}
				row.Appearance.ForeColor = foreColor;
			}

		}

		/// <summary>
		/// Set GroupRow Color (It is a helper function for SetGroupColor())
		/// </summary>
		/// <param name="gridrow">GridRow Instance</param>
		/// <param name="colorProp">The appearance properties</param>
		/// <param name="eventColor">EventColor Instance</param>
		/// <param name="alarmColor">AlarmColor Instance</param>
		/// <param name="windowColorARGB">WindowColor Instance</param>
		private void SetGroupRowColor(GridRow gridrow, ColorProperties colorProp, EventColor eventColor, AlarmColor alarmColor, int windowColorARGB )
		{
		    // Only rows bound through a DataRowView are coloured. Other list objects, such as
		    // UltraDataRow, are skipped.
		    var rowView = gridrow.ListObject as DataRowView;
            if (rowView == null)
                return;
            
            // A DBNull ClassBak passes the null check and becomes an empty string, so that row
            // falls through to the alarm colouring.
            if ((colorProp == ColorProperties.EventColor || colorProp == ColorProperties.All) &&
                rowView["ClassBak"] != null &&
                String.Compare(rowView["ClassBak"].ToString().Trim(),
					AlarmClass.Event.ToString(), true) == 0)
            {
                gridrow.Appearance.BackColor = eventColor.BackGround;
                gridrow.Appearance.ForeColor = eventColor.ForeGround;
                return;
            }

		    // for alarm, we have to check the state
		    if ((colorProp == ColorProperties.AlarmColor || colorProp == ColorProperties.All) &&
		        rowView["StateBak"] != null)
		    {
		        string state = rowView["StateBak"].ToString().Trim();
		        Color backColor = gridrow.Appearance.BackColor;
		        Color foreColor = gridrow.Appearance.ForeColor;

		        // Unknown states are kept as they are and match no case, so the row keeps its
		        // current colours.
		        if (StringUtil.StateMapping.ContainsKey(state))
		            state = StringUtil.StateMapping[state];

		        switch (state)
		        {
		            case "ACK_RTN":
		            {
		                backColor = alarmColor.Ack.RTN.BackGround;
		                foreColor = alarmColor.Ack.RTN.ForeGround;
		                break;
		            }
		            case "ACK":
		            case "ACK_ALM":
		            {
		                // A DBNull Priority makes Convert.ToInt32 throw, which ends colouring of
		                // all remaining rows in SetGridControlColor's catch.
		                int priority = Convert.ToInt32(rowView["Priority"]);
		                for (int i = 1; i < alarmColor.Ack.FromPri.Length; i++)
		                {
		                    if (priority < alarmColor.Ack.FromPri[i] ||
		                        priority > alarmColor.Ack.ToPri[i]) continue;
		                    
                            // Set the row color
		                    backColor = alarmColor.Ack.BackGround[i];
		                    foreColor = alarmColor.Ack.ForeGround[i];
		                    break;
		                }
		                break;
		            }
		            case "UNACK_RTN":
		            {
		                backColor = alarmColor.Unack.RTN.BackGround;
		                foreColor = alarmColor.Unack.RTN.ForeGround;
		                break;
		            }
		            case "UNACK_ALM":
		            case "UNACK":
		            {
		                int priority = Convert.ToInt32(rowView["Priority"]);
		                // A DBNull Priority makes Convert.ToInt32 throw, which ends colouring of
		                // all remaining rows in SetGridControlColor's catch.
		                for (int i = 1; i < alarmColor.Ack.FromPri.Length; i++)
		                {
		                    if (priority < alarmColor.Ack.FromPri[i] ||
		                        priority > alarmColor.Ack.ToPri[i]) continue;
		                        
                            // Set the row color
		                    backColor = alarmColor.Unack.BackGround[i];
		                    foreColor = alarmColor.Unack.ForeGround[i];
		                    break;
		                }
		                break;
		            }
                        case "SHELVE_ACK":
                    case "SHELVE_ACK_RTN":
                    case "SHELVE_UNACK":
                    case "SHELVE_UNACK_RTN":
                        {
                            // Color the shelved alarms
                            backColor = GridControl.ShelveColor.BackGround;
                            foreColor = GridControl.ShelveColor.ForeGround;
                            break;
                        }
                }
		        // Set the row color (do not check whether backColor is null or not)
		        if (windowColorARGB != backColor.ToArgb())
		            gridrow.Appearance.BackColor = backColor;

		        // The back colour is compared with the control's colour, not the row's, so only
		        // the fore colour always changes here.
		        gridrow.Appearance.ForeColor = foreColor;
		    }
		}
		
		/// <summary>
		/// Set the back color of unack alarms to normal color when 
		/// it no longer flash
		/// </summary>
		public void SetNormalColor4Unack()
		{
			try
			{
				// If no column key equals "state" ignoring case, column 0 is read as the state. If
				// several match, the last one wins.
				int stateColIndex = 0;
				if (m_GridEAC.DisplayLayout == null ||
					m_GridEAC.DisplayLayout.Bands == null ||
					m_GridEAC.DisplayLayout.Bands.Count <= 0 ||
					m_GridEAC.DisplayLayout.Bands[0].Columns == null)
				{
					return;
				}
				int numRows = m_GridEAC.Rows.Count;
				int noOfCol = m_GridEAC.DisplayLayout.Bands[0].Columns.Count;
				String strState = "State".ToLower();
				String strPriority = "Priority".ToLower();
				for (int i = 0; i < noOfCol; i++)
				{
					String strKey = m_GridEAC.DisplayLayout.Bands[0].Columns[i].Key.ToLower();
					if (strKey.Equals(strState))
					{
						stateColIndex = i;
					}
				}

				try
				{
					String strStateUnack_Alm = AlarmState.UNACK_ALM.ToString();
					String strStateUnack = AlarmState.UNACK.ToString();
					Acknowledge ColorAck = GridControl.AlarmColor.Ack;
					Unacknowledge ColorUnack = GridControl.AlarmColor.Unack;

					// find the row index of begin and end
					AlarmStatusBar statusBar = GridControl.GetStatusBar();
					int beginIndex = 0;
					int endIndex = 50;
					if (statusBar != null)
					{
						if (statusBar.DisplayItemFrom != statusBar.DisplayItemTo)
						{
							// The visible span is widened by its own length on both sides. For
							// example, From 100 and To 130 gives range 30, which covers rows 70 to
							// 160. Without a status bar, or when From equals To, rows 0 to 50 are
							// used.
							int range = statusBar.DisplayItemTo - statusBar.DisplayItemFrom;
							beginIndex = statusBar.DisplayItemFrom - range;
							endIndex = statusBar.DisplayItemTo + range;
						}
					}

					// start batch update
					m_GridEAC.BeginUpdate();

					for (int i = 0; i < numRows; i++)
					{
						if (i < beginIndex || i > endIndex)
						{
							continue;
						}
						UltraGridRow row = m_GridEAC.Rows[i];
						// The displayed cell text is what gets mapped and compared, not the bound
						// value.
						String strRowState = row.Cells[stateColIndex].Text;

                        //convert new long state to short states as needed.
                        if (StringUtil.StateMapping.ContainsKey(strRowState))
                            strRowState = StringUtil.StateMapping[strRowState];

						if (strRowState.Equals(strStateUnack_Alm) || strRowState.Equals(strStateUnack))
						{
							// Priority stays 0 when the row is not an UltraDataRow or its Tag is
							// not an Alarm, so the band that holds 0 decides the colour.
							int alarmPriority = 0;
							UltraDataRow uRow = row.ListObject as Infragistics.Win.UltraWinDataSource.UltraDataRow;
							if (uRow != null)
							{
								Alarm alarm = uRow.Tag as Alarm;
								if (alarm != null)
									alarmPriority = alarm.Priority;
							}
							for (int j = 1; j < ColorAck.FromPri.Length; j++)
							{
								if (alarmPriority < ColorAck.FromPri[j] ||
									alarmPriority > ColorAck.ToPri[j])
								{
									continue;
								}
								else
								{
									// set row color					
									row.Appearance.BackColor = ColorUnack.BackGround[j];
									row.Appearance.ForeColor = ColorUnack.ForeGround[j];
									break;
								}
							}
						}
					}
				}
				finally
				{
					// This runs even if the loop throws, so the grid's painting is not left
					// suspended.
					m_GridEAC.EndUpdate();
				}
			}
			catch (Exception ex)
			{
				MessageUtil.LogTraceMessage("Set SetNormalColor4Unack error, the reason is: " + ex.Message);
			}
		}

		/// <summary>
		/// Set Flash Color for unack alarms
		/// </summary>
		public void SetFlash4Unack()
		{
			try
			{
				// check Flash Switch firt
				if (!GridControl.FlashUnAckAlarms)
				{
					return;
				}
				// If no column key equals "state" ignoring case, column 0 is read as the state.
				int stateColIndex = 0;
				if (m_GridEAC.DisplayLayout == null ||
					m_GridEAC.DisplayLayout.Bands == null ||
					m_GridEAC.DisplayLayout.Bands.Count <= 0 ||
					m_GridEAC.DisplayLayout.Bands[0].Columns == null)
				{
					return;
				}

				// get the most count = statcount of AlarmStatusBar * 2
				int noOfCol = m_GridEAC.DisplayLayout.Bands[0].Columns.Count;
				int numRows = m_GridEAC.Rows.Count;

				String strState = "State".ToLower();
				String strPriority = "Priority".ToLower();
				for (int i = 0; i < noOfCol; i++)
				{
					String strKey = m_GridEAC.DisplayLayout.Bands[0].Columns[i].Key.ToLower();
					if (strKey.Equals(strState))
					{
						stateColIndex = i;
					}
				}

				try
				{
					String strStateUnack_Alm = AlarmState.UNACK_ALM.ToString();
					String strStateUnack = AlarmState.UNACK.ToString();
					Acknowledge ColorAck = GridControl.AlarmColor.Ack;
					Flash Flash = GridControl.AlarmColor.Flash;

					// find the row index of begin and end
					AlarmStatusBar statusBar = GridControl.GetStatusBar();
					int beginIndex = 0;
					int endIndex = 50;
					if (statusBar != null)
					{
						if (statusBar.DisplayItemFrom != statusBar.DisplayItemTo)
						{
							// The visible span is widened by its own length on both sides. For
							// example, From 100 and To 130 gives rows 70 to 160. The result must
							// match SetNormalColor4Unack so that flashed rows are restored.
							int range = statusBar.DisplayItemTo - statusBar.DisplayItemFrom;
							beginIndex = statusBar.DisplayItemFrom - range;
							endIndex = statusBar.DisplayItemTo + range;
						}
					}

					// start the batch update
					m_GridEAC.BeginUpdate();

					for (int i = 0; i < numRows; i++)
					{
						if (i < beginIndex || i > endIndex)
						{
							continue;
						}

						UltraGridRow row = m_GridEAC.Rows[i];
						String strRowState = row.Cells[stateColIndex].Text;

                        //convert new long state to short states as needed.
                        if (StringUtil.StateMapping.ContainsKey(strRowState))
                            strRowState = StringUtil.StateMapping[strRowState];

                        if (strRowState.Equals(strStateUnack_Alm) || strRowState.Equals(strStateUnack))
						{
							int alarmPriority = 0;
                            
							UltraDataRow uRow = row.ListObject as UltraDataRow;
							if (uRow != null)
							{
								Alarm alarm = uRow.Tag as Alarm;
								if (alarm != null)
									alarmPriority = alarm.Priority;
							}
							for (int j = 1; j < ColorAck.FromPri.Length; j++)
							{
								if (alarmPriority < ColorAck.FromPri[j] ||
									alarmPriority > ColorAck.ToPri[j])
								{
									continue;
								}
								else
								{
									// set row color										
									row.Appearance.BackColor = Flash.BackGround[j];
									row.Appearance.ForeColor = Flash.ForeGround[j];
									break;
								}
							}
						}
					}
				}
				finally
				{
					m_GridEAC.EndUpdate();
				}
			}
			catch (Exception ex)
			{
				MessageUtil.LogTraceMessage("Set SetFlash4Unack error, the reason is: " + ex.Message);
			}
		}

		#endregion
	}
}
