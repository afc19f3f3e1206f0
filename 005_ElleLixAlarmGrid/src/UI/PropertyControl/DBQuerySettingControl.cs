/*
 * Lets a user edit an alarm client's database connection and query time window, then writes the
 * result back. LoadData copies the client's stored settings into the controls and keeps the client
 * in m_control. While the user edits, the change handlers recheck the inputs and push the server
 * name and the REST retrieval flag to that client; the flag changes as the database choice moves
 * to or from the "History Blocks" item. SaveData copies the controls into an AlarmModeEntity.
 * Handlers that dereference m_control need LoadData to have run first, because only LoadData sets
 * it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Activity;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.UI.UnredoEntity;

namespace ElleLix.AlarmGrid.UI.PropertyControl
{
    internal class DBQuerySettingControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Resource key for the "empty field" error; each use passes the localized label of the
        /// field that was left blank.
        /// </summary>
        private const string ERROR_EMPTY_STRING_KEY = "Error_EmptyString";

        /// <summary>
        /// Authentication choice that validation, the connection test and the database listing all
        /// read; SetEnableByAuthentication keeps it in step with the combo-box index, and LoadData
        /// and Clear set it directly.
        /// </summary>
        private SQLServerAuthenticationMode m_authenticationMode;
        /// <summary>
        /// Client being edited, assigned only in LoadData; handlers write CurrentServerName,
        /// RetrieveUsingREST, IsRESTflagChanged and AlarmQuery into it.
        /// </summary>
        private Grid.AlarmClient m_control;
        /// <summary>
        /// Filled as an out argument by the SQL connection test; its enum name picks the localized
        /// mode text in the success message.
        /// </summary>
        private SQLMode m_sqlMode = SQLMode.Detailed;
        /// <summary>
        /// Also filled by the SQL connection test; false selects the "database does not exist"
        /// message.
        /// </summary>
        private bool m_isDbExist = true;
        private bool m_isViewCreateSuccess = true;

        private System.Windows.Forms.Panel historicalpanel;
        private System.Windows.Forms.Label lblAuthenticationMode;
        private System.Windows.Forms.CheckBox chkUpdatToCurrentTime;
        private System.Windows.Forms.ComboBox cmbAuthenticationMode;
        private System.Windows.Forms.Label lblServerName;
        private System.Windows.Forms.Label lblTimeRangePicker;
        private ElleLix.HistClient.UI.aaTimeRangePicker ctlTimeRangePicker;
        private System.Windows.Forms.Label lblDatabaseName;
        private System.Windows.Forms.Label label16;
        private CommonControl.TextBoxControl txtMaxRecords;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.Label lblMaxRecords;
        private System.Windows.Forms.TextBox txtDomain;
        private System.Windows.Forms.Button btnTestConnection;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.ComboBox cmbServerName;
        private System.Windows.Forms.Label lblTestConnectionTip;
        private System.Windows.Forms.ComboBox cmbTableName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.ComponentModel.IContainer components = null;
        
        public DBQuerySettingControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Copies the trimmed field texts into the entity and maps the authentication mode back to
        /// the text that LoadData understands. The duration is stored both as its enum value and in
        /// milliseconds.
        /// </summary>
        public void SaveData(Grid.AlarmClient control, ref AlarmModeEntity alarmModeEntity)
        {
            alarmModeEntity.Domain = txtDomain.Text.Trim();
            alarmModeEntity.Database.ServerName = cmbServerName.Text.Trim();
            alarmModeEntity.Database.UserID = txtUserName.Text.Trim();
            alarmModeEntity.Database.Password = txtPassword.Text.Trim();
            alarmModeEntity.Database.Name = cmbTableName.Text.Trim();
            // A blank box saves 0; otherwise the text is parsed, and leading or trailing spaces
            // are accepted, so " 50 " saves 50. ValidateData rejects a blank box, so the 0 case is
            // reached only when SaveData runs without that check.
            if (txtMaxRecords.Text.Trim() == "")
                alarmModeEntity.MaxDatabaseRecords = 0;
            else
                alarmModeEntity.MaxDatabaseRecords = int.Parse(txtMaxRecords.Text);
            alarmModeEntity.UpdateToCurrentTime = chkUpdatToCurrentTime.Checked;
            // Dates are stored as text from DateTime.ToString, which follows the current culture;
            // LoadData reads them back through Util.GetCultureDate.
            alarmModeEntity.TimeRangePicker.SetStartTime(ctlTimeRangePicker.StartDate.ToString());
            alarmModeEntity.TimeRangePicker.SetEndTime(ctlTimeRangePicker.EndDate.ToString());

            // Casts the duration enum to int, formats it with "d" and parses it back, so the
            // entity gets the plain number: an enum value of 5 becomes "5" and then 5.
            alarmModeEntity.TimeRangePicker.SetDuration(System.Int32.Parse(((int)ctlTimeRangePicker.TimeDuration).ToString("d")));
            alarmModeEntity.TimeRangePicker.m_DurationMS = ctlTimeRangePicker.DurationMS;

            // Any mode other than the two Windows modes is saved as "SQL Server", matching
            // LoadData's fallback for unknown text.
            if (m_authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
            {
                alarmModeEntity.Database.Authentication = "Windows Integrated";
            }
            else if (m_authenticationMode == SQLServerAuthenticationMode.WindowsAccountMode)
            {
                alarmModeEntity.Database.Authentication = "Windows Account";
            }
            else
            {
                alarmModeEntity.Database.Authentication = "SQL Server";
            }
        }

        private void UpdateCloumnDetails(Grid.AlarmClient control)
        {
            control.UpdateColumnList();
        }

        /// <summary>
        /// Checks the required connection fields for the current m_authenticationMode, in a fixed
        /// order, and stops at the first empty one. It highlights that control through
        /// UIUtil.SetControlColor and throws InputException, so it returns true or throws and never
        /// returns false. The domain is never required.
        /// </summary>
        private bool ValidateConnectionData()
        {   
            // The text is trimmed only for the checks below; the controls keep the text as typed,
            // so no TextChanged is raised here.
            string serverName = cmbServerName.Text.Trim();
            string userName = txtUserName.Text.Trim();
            string password = txtPassword.Text.Trim();
            string tableName = cmbTableName.Text.Trim();
            
            // Integrated mode needs only a database and a server; the other modes also need a user
            // name.
            if (m_authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
            {                
                if (string.IsNullOrEmpty(tableName))
                {
                    UIUtil.SetControlColor(cmbTableName, true);
                    throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, StringUtil.GetLocalizationString("DBSetting_DBName")));
                }
                if (string.IsNullOrEmpty(serverName))
                {
                    UIUtil.SetControlColor(cmbServerName, true);
                    throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, StringUtil.GetLocalizationString("DBSetting_ServerName")));
                }
            }
            else
            {                
                if (string.IsNullOrEmpty(tableName))
                {
                    UIUtil.SetControlColor(cmbTableName, true);
                    throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, StringUtil.GetLocalizationString("DBSetting_DBName")));
                }
                if (string.IsNullOrEmpty(serverName))
                {
                    UIUtil.SetControlColor(cmbServerName, true);
                    throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, StringUtil.GetLocalizationString("DBSetting_ServerName")));
                }
                if (string.IsNullOrEmpty(userName))
                {
                    UIUtil.SetControlColor(txtUserName, true);
                    throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, StringUtil.GetLocalizationString("DBSetting_UserName")));
                }
                // A password is required only in Windows Account mode, so SQL Server mode passes
                // with an empty password.
                if (m_authenticationMode == SQLServerAuthenticationMode.WindowsAccountMode &&
                    string.IsNullOrEmpty(password))
                {
                    UIUtil.SetControlColor(txtPassword, true);
                    throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, StringUtil.GetLocalizationString("DBSetting_Password")));
                }
            }
            return true;
        }
        
        /// <summary>
        /// Checks only the max-records box and is used before the database list is fetched. The
        /// strict comparison with short.MaxValue (32767) allows 0 through 32766: "32766" passes,
        /// while "32767" and "-1" throw InputException.
        /// </summary>
        public bool ValidateDataForSelDB()
        {            
            // The length test short-circuits, so empty text never reaches int.Parse.
            if (txtMaxRecords.Text.Length == 0 || int.Parse(txtMaxRecords.Text) < 0)
            {
                UIUtil.SetControlColor(txtMaxRecords, true);
                throw new InputException(StringUtil.GetErrorMessage("Error_PositiveInteger", StringUtil.GetLocalizationString("DBSetting_MaxRecords")));
            }
            if (!(int.Parse(txtMaxRecords.Text) < short.MaxValue))
            {
                UIUtil.SetControlColor(txtMaxRecords, true);
                throw new InputException(StringUtil.GetErrorMessage("Error_Less",
                    StringUtil.GetLocalizationString("DBSetting_MaxRecords"), short.MaxValue.ToString()));
            }
            return true;
        }
        
        /// <summary>
        /// Full check of the form. It clears earlier highlights and resyncs the authentication
        /// state, then checks max records and the connection fields, throwing InputException at the
        /// first failure.
        /// </summary>
        public bool ValidateData()
        {             
            UIUtil.SetControlColor(txtMaxRecords, false);
            UIUtil.SetControlColor(cmbTableName, false);
            UIUtil.SetControlColor(cmbServerName, false);
            UIUtil.SetControlColor(txtDomain, false);
            UIUtil.SetControlColor(txtUserName, false);
            // ValidateConnectionData branches on m_authenticationMode, so this syncs it from the
            // combo box before the connection checks run.
            SetEnableByAuthentication();

            if (txtMaxRecords.Text.Length == 0 || int.Parse(txtMaxRecords.Text) < 0)
            {
                UIUtil.SetControlColor(txtMaxRecords, true);
                throw new InputException(StringUtil.GetErrorMessage("Error_PositiveInteger", StringUtil.GetLocalizationString("DBSetting_MaxRecords")));
            }
            if (!(int.Parse(txtMaxRecords.Text) < short.MaxValue))
            {
                UIUtil.SetControlColor(txtMaxRecords, true);
                throw new InputException(StringUtil.GetErrorMessage("Error_Less",
                    StringUtil.GetLocalizationString("DBSetting_MaxRecords"), short.MaxValue.ToString()));
            }

            // Reached only when max records is in range; the result is true or an InputException.
            return ValidateConnectionData();
           
            
        }

        /// <summary>
        /// Tests the entered connection with a wait cursor; each exit path restores the saved
        /// cursor. An input error is shown and ends the handler before any network call is made.
        /// </summary>
        private void btnTestConnection_Click(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor tempCousor = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

            UIUtil.SetControlColor(cmbTableName, false);
            UIUtil.SetControlColor(cmbServerName, false);
            UIUtil.SetControlColor(txtDomain, false);
            UIUtil.SetControlColor(txtUserName, false);
            SetEnableByAuthentication();
            
            try
            {
                ValidateConnectionData();
            }
            catch (InputException ex)
            {
                this.Cursor = tempCousor;
                MessageUtil.DisplayErrorMessage(ex.Message);
                return;
            }
            // Index 0 is the "History Blocks" entry that cmbTableName_DropDown always adds first;
            // that entry, or a client already set to REST, is tested through the REST client
            // instead of SQL.
            if (cmbTableName.SelectedIndex == 0 || m_control.RetrieveUsingREST)
            {
                try
                {
                    // Any exception from building the client or checking the status is shown as a
                    // message and ends the handler.
                    Logic.RestAccessManager.RestClient client = new Logic.RestAccessManager.RestClient(cmbServerName.Text);
                    if (client.GetConnectionStatus(m_authenticationMode,txtUserName.Text, txtPassword.Text, txtDomain.Text))
                    {
                        string success = string.Format(EAC.Success_HistoryBlocks, cmbServerName.Text);
                        MessageUtil.DisplayInfoMessage(success);
                    }
                    else
                    {
                        string error = string.Format(EAC_Error.Error_HistoryBlocksConnection, cmbServerName.Text);
                        MessageUtil.DisplayErrorMessage(error);
                    }
                }
                catch (System.Exception execptionCaught)
                {
                    this.Cursor = tempCousor;
                    MessageUtil.DisplayErrorMessage(execptionCaught.Message);
                    return;
                }
            }
            else
            {
                string errorString = string.Empty;
                string viewDescription = string.Empty;
                // On return, the out arguments hold the detected SQL mode, whether the database
                // exists, the view result, an error string and a view description. On success the
                // message includes the mode text, looked up under "SQLMode_" plus the enum name,
                // for example "SQLMode_Detailed".
                if (m_control.CheckSQLConnectionAndView(txtDomain.Text, cmbServerName.Text,
                        cmbTableName.Text, txtUserName.Text, txtPassword.Text, m_authenticationMode,
                        out m_sqlMode, out m_isDbExist, out m_isViewCreateSuccess, out errorString, out viewDescription))
                {
                    MessageUtil.DisplayInfoMessage(StringUtil.GetErrorMessage("OK_SqlConnection", cmbServerName.Text, StringUtil.GetLocalizationString("SQLMode_" + m_sqlMode.ToString())));
                }
                else
                {
                    // The failure message is chosen in this order: the integrated-mode message
                    // whatever the other flags say, then a missing database, then SQLMode.Error,
                    // then a generic message naming the user.
                    if (m_authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
                    {
                        MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnectionWindowsIntergation"));
                    }
                    else if (!m_isDbExist)
                    {
                        MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_DBNotExist", cmbTableName.Text));
                    }
                    else if (m_sqlMode == SQLMode.Error)
                    {
                        MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_DBFormat"));
                    }
                    else
                    {
                        MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnection", txtUserName.Text));
                    }
                }
            }
            this.Cursor = tempCousor;
        }

        /// <summary>
        /// Static pass-through to NetworkUtil's server discovery; cmbServerName_DropDown calls it.
        /// </summary>
        private static List<string> GetAvailableSqlServerNameList()
        {
            return NetworkUtil.GetSQLServerList();
        }

        /// <summary>
        /// Static pass-through to NetworkUtil; cmbTableName_DropDown passes the server name with
        /// its port already appended.
        /// </summary>
        private static List<string> GetAvailableDBNameList(string domainName, string serverName, string userName, string password, SQLServerAuthenticationMode authenticationMode)
        {
            return NetworkUtil.GetDBNameList(domainName, serverName, userName, password, authenticationMode);
        }

        /// <summary>
        /// Rechecks the inputs without showing errors, then applies the field enabling for the
        /// newly selected mode.
        /// </summary>
        private void cmbAuthenticationMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {           
            ValidateForKeyPress();
            SetEnableByAuthentication();
        }

        /// <summary>
        /// Maps the combo-box index to the mode and enables the credential fields that mode uses.
        /// Index 0 is integrated mode with user, password and domain disabled. Index 1 is Windows
        /// account mode with all three enabled. Index 2 is SQL Server mode with the domain
        /// disabled.
        /// </summary>
        private void SetEnableByAuthentication()
        {            
            switch (cmbAuthenticationMode.SelectedIndex)
            {
                case 0:
                    m_authenticationMode = SQLServerAuthenticationMode.WindowsIntegratedMode;
                    SetControlBackColor(txtUserName, false);
                    SetControlBackColor(txtPassword, false);
                    SetControlBackColor(txtDomain, false);
                    break;
                case 1:
                    m_authenticationMode = SQLServerAuthenticationMode.WindowsAccountMode;
                    SetControlBackColor(txtUserName, true);
                    SetControlBackColor(txtPassword, true);
                    SetControlBackColor(txtDomain, true);
                    break;
                case 2:
                    m_authenticationMode = SQLServerAuthenticationMode.SqlServerMode;
                    SetControlBackColor(txtUserName, true);
                    SetControlBackColor(txtPassword, true);
                    SetControlBackColor(txtDomain, false);
                    break;
                // Any other index, including -1 when nothing is selected, is treated like SQL
                // Server mode.
                default:
                    m_authenticationMode = SQLServerAuthenticationMode.SqlServerMode;
                    SetControlBackColor(txtUserName, true);
                    SetControlBackColor(txtPassword, true);
                    SetControlBackColor(txtDomain, false);
                    break;
            }            
        }
        
        /// <summary>
        /// Enabled controls get a white background and disabled ones a gray of 192,192,192.
        /// </summary>
        private void SetControlBackColor(System.Windows.Forms.Control control, bool enabled)
        {
            control.Enabled = enabled;
            if (enabled)
                control.BackColor = System.Drawing.Color.White;
            else
                control.BackColor = System.Drawing.Color.FromArgb(192, 192, 192);
        }       

        /// <summary>
        /// The server list is fetched only while the combo box is empty, so only the first
        /// drop-down does the network lookup and later ones reuse the items. A null list or null
        /// names are skipped.
        /// </summary>
        private void cmbServerName_DropDown(object sender, System.EventArgs e)
        {
            System.Windows.Forms.Cursor tempCousor = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            if (cmbServerName.Items.Count == 0)
            {
                List<string> serverNameList = GetAvailableSqlServerNameList();
                if (serverNameList != null)
                {
                    foreach (string serverName in serverNameList)
                    {
                        if (serverName != null)
                            cmbServerName.Items.Add(serverName.ToString());
                    }
                }
            }
            this.Cursor = tempCousor;
        }

        /// <summary>
        /// Fills the controls from the client's stored settings. Setting SelectedIndex and Text
        /// here raises the combo and text handlers, which revalidate and update the client.
        /// </summary>
        public void LoadData(Grid.AlarmClient control)
        {
            // Assigned first because the Text assignments below raise TextChanged handlers that
            // dereference m_control.
            m_control = control;

            // Matching ignores case, and unknown or empty text falls back to SQL Server at index
            // 2.
            if (string.Compare(control.Database.Authentication, "Windows Integrated", true) == 0)
            {
                m_authenticationMode = SQLServerAuthenticationMode.WindowsIntegratedMode;
                cmbAuthenticationMode.SelectedIndex = 0;
            }
            else if (string.Compare(control.Database.Authentication, "Windows Account", true) == 0)
            {
                m_authenticationMode = SQLServerAuthenticationMode.WindowsAccountMode;
                cmbAuthenticationMode.SelectedIndex = 1;
            }
            else
            {
                m_authenticationMode = SQLServerAuthenticationMode.SqlServerMode;
                cmbAuthenticationMode.SelectedIndex = 2;
            }
            txtDomain.Text = control.Domain;
            cmbServerName.Text = control.Database.ServerName;
            txtUserName.Text = control.Database.UserID;
            txtPassword.Text = control.Database.Password;
            cmbTableName.Text = control.Database.Name;
            if (cmbTableName.Text.Equals("History Blocks", StringComparison.CurrentCultureIgnoreCase) &&
                control.ClientMode >= ElleLix.HistClient.UI.ClientModeEnum.HistoryConfiguration)
            {
                control.RetrieveUsingREST = true;
            }
            else
            {
                control.RetrieveUsingREST = false;
            }
            txtMaxRecords.Text = control.MaxDatabaseRecords.ToString();
            ctlTimeRangePicker.SetAbsoluteDateMode();
            DateTime startdate, enddate;            

            // Start and end come from the strings that SaveData wrote with DateTime.ToString.
            Common.Util.Util.GetCultureDate(control.TimeSelector.StartDate, out startdate);
            Common.Util.Util.GetCultureDate(control.TimeSelector.EndDate, out enddate);            

            ctlTimeRangePicker.SetStartAndEndTimes(startdate, enddate, 0);
            // A stored duration of 0 means a custom length, which is restored from DurationMS; any
            // other value is cast back to the picker's enum.
            if (control.TimeSelector.TimeDuration == 0)
            {
                 ctlTimeRangePicker.DurationMS = control.TimeSelector.DurationMS;
            }
            else
            {
                ctlTimeRangePicker.TimeDuration = (ElleLix.HistClient.UI.aaTimeRangeEnumeration)control.TimeSelector.TimeDuration;
            }
            chkUpdatToCurrentTime.Checked = control.UpdateToCurrentTime;
            // Called directly because CheckedChanged fires only when the value actually changes,
            // so an unchanged box would otherwise leave the picker state as it was.
            SetEditControlState();
            // This only enables the button; cmbServerName_TextChanged handles disabling it.
            if (!string.IsNullOrEmpty(cmbServerName.Text.Trim()))
            {
                btnTestConnection.Enabled = true;
            }
        }
       
        /// <summary>
        /// Rechecks the inputs, gives the client the trimmed server name and enables the test
        /// button only when that name is not blank.
        /// </summary>
        private void cmbServerName_TextChanged(object sender, System.EventArgs e)
        {
            ValidateForKeyPress();
            
            m_control.CurrentServerName = cmbServerName.Text.Trim();
            if (!string.IsNullOrEmpty(cmbServerName.Text.Trim()))
            {
                btnTestConnection.Enabled = true;
            }
            else
                btnTestConnection.Enabled = false;
        }

        private void chkUpdatToCurrentTime_CheckedChanged(object sender, System.EventArgs e)
        {
            SetEditControlState();
        }
        
        /// <summary>
        /// While the auto-update box is checked, disables the children at positions 0 and 2 inside
        /// the picker's first child control, and re-enables them when it is cleared. This depends
        /// on the picker's internal child order; an index that does not exist throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private void SetEditControlState()
        {
            if (chkUpdatToCurrentTime.Checked)
            {
                ((System.Windows.Forms.Control)ctlTimeRangePicker).Controls[0].Controls[0].Enabled = false;
                ((System.Windows.Forms.Control)ctlTimeRangePicker).Controls[0].Controls[2].Enabled = false;
            }
            else
            {
                ((System.Windows.Forms.Control)ctlTimeRangePicker).Controls[0].Controls[0].Enabled = true;
                ((System.Windows.Forms.Control)ctlTimeRangePicker).Controls[0].Controls[2].Enabled = true;
            }
        }
        
        /// <summary>
        /// Resets to the defaults: integrated authentication, empty server and credentials,
        /// "WWAlmDb" as the database text, 100 records, an absolute range covering the last hour,
        /// and auto-update off.
        /// </summary>
        public void Clear()
        {            
            m_authenticationMode = SQLServerAuthenticationMode.WindowsIntegratedMode;
            cmbAuthenticationMode.SelectedIndex = 0;
            txtDomain.Text = "";
            cmbServerName.Text = "";
            txtUserName.Text = "";
            txtPassword.Text = "";
            cmbTableName.Text = "WWAlmDb";
            txtMaxRecords.Text = "100"; 
            ctlTimeRangePicker.SetAbsoluteDateMode();            
            ctlTimeRangePicker.SetStartAndEndTimes(DateUtil.GetLocalCurrentTime().AddHours(-1), DateUtil.GetLocalCurrentTime(), HistClient.UI.aaTimeRangeEnumeration.DurationLastHour);            
            chkUpdatToCurrentTime.Checked = false;
            SetEditControlState();
            if (!string.IsNullOrEmpty(cmbServerName.Text.Trim()))
            {
                btnTestConnection.Enabled = true;
            }
        }

        /// <summary>
        /// Table name seen before the latest drop-down or accepted selection;
        /// cmbTableName_SelectedIndexChanged restores it when the user declines a switch.
        /// </summary>
        string previousTableName = string.Empty;
        
        /// <summary>
        /// Rebuilds the database list each time it opens, with "History Blocks" first and then the
        /// server's databases. If max records is out of range, an error is shown and the list stays
        /// empty.
        /// </summary>
        private void cmbTableName_DropDown(object sender, System.EventArgs e)
        {
            previousTableName = cmbTableName.Text;
            // Cleared before validation, so a failed check leaves no stale entries.
            cmbTableName.Items.Clear();
            try
            {
                ValidateDataForSelDB();
            }
            catch (System.Exception execptionCatch)
            {
                MessageUtil.DisplayErrorMessage(execptionCatch.Message);
                return;
            }
            System.Windows.Forms.Cursor tempCousor = this.Cursor;
            this.Cursor = System.Windows.Forms.Cursors.WaitCursor;
            
            // Writing the trimmed text back raises each field's TextChanged when the text differs,
            // so the form is revalidated and the client's server name is refreshed.
            this.txtDomain.Text = this.txtDomain.Text.Trim();
            this.cmbServerName.Text = this.cmbServerName.Text.Trim();
            this.txtUserName.Text = this.txtUserName.Text.Trim();
            this.txtPassword.Text = this.txtPassword.Text.Trim();
            // Must remain item 0, because the test button and cmbTableName_TextChanged treat index
            // 0 as the REST data source.
            this.cmbTableName.Items.Add("History Blocks");

            string serverName = this.cmbServerName.Text;
            ElleLix.Visualization.SQLPORT.IGetSQLPort sqlPort = new ElleLix.Visualization.SQLPORT.SQLPortBridge();
            // The port is read per server name and combined with the name through
            // AppendPortToServer before the databases are listed.
            int port = sqlPort.ReadPortFromINI(this.cmbServerName.Text);
            serverName = Grid.AlarmClient.AppendPortToServer(this.cmbServerName.Text, port);
            List<string> dbNameList = GetAvailableDBNameList(this.txtDomain.Text, serverName, this.txtUserName.Text, this.txtPassword.Text, this.m_authenticationMode);
            if (dbNameList != null)
            {
                foreach (string dbName in dbNameList)
                {
                    if (dbName != null)
                        cmbTableName.Items.Add(dbName.ToString());
                }
            }
            this.Cursor = tempCousor;
        }
        
        /// <summary>
        /// Keeps both border panels one pixel wider than the control, for example 401 for a width
        /// of 400.
        /// </summary>
        private void DBQuerySettingControl_Resize(object sender, System.EventArgs e)
        {   
            panel2.Width = this.Width + 1;
            panel3.Width = this.Width + 1;
        }
        
        /// <summary>
        /// Each key press in the domain, user, password or max-records box reruns the silent
        /// validation.
        /// </summary>
        private void txtDomain_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            this.ValidateForKeyPress();
        }

        private void txtUserName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            this.ValidateForKeyPress();
        }

        private void txtPassword_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            this.ValidateForKeyPress();
        }

        private void txtMaxRecords_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            this.ValidateForKeyPress();
        }

        /// <summary>
        /// Runs ValidateData only for its side effects, which are the highlights and the mode-based
        /// enabling. Every exception is discarded, including a parse failure, so typing never opens
        /// a message box.
        /// </summary>
        private void ValidateForKeyPress()
        {
            try { this.ValidateData(); }
            catch { }
        }

        /// <summary>
        /// Keeps the client's data source and grid schema in line with the database choice. Index 0
        /// switches to REST, rebuilding the columns only when REST was off. Any other index while
        /// REST is on rebuilds the columns when the stored database is not "History Blocks", or
        /// when a real database (index &gt; 0) was picked. Typed text, which has index -1, leaves
        /// RetrieveUsingREST unchanged.
        /// </summary>
        private void cmbTableName_TextChanged(object sender, System.EventArgs e)
        {

            this.ValidateForKeyPress();
            if (cmbTableName.SelectedIndex == 0)
            {
                if (!m_control.RetrieveUsingREST)
                {
                    m_control.RetrieveUsingREST = true;
                    m_control.IsRESTflagChanged = true;
                    m_control.BuildDefaultColumnList();
                }
                else
                {
                    m_control.IsRESTflagChanged = false;
                }
                // Choosing "History Blocks" always clears the stored alarm query.
                m_control.AlarmModeEntity.AlarmQuery = string.Empty;
            }
            else
            {
                if (m_control.RetrieveUsingREST)
                {
                    // If text has been changed form Historian block table only then schema of grid should be changed.
                    if(!m_control.Database.Name.Equals("History Blocks",StringComparison.CurrentCultureIgnoreCase))
                    {
                        m_control.IsRESTflagChanged = true;
                        m_control.BuildDefaultColumnList();
                    }
                    else
                    {
                        if (cmbTableName.SelectedIndex > 0)
                        {
                            m_control.IsRESTflagChanged = true;
                            m_control.BuildDefaultColumnList();
                        }
                        else
                        {
                            m_control.IsRESTflagChanged = false;
                        }
                    }
                }
                else
                {
                    m_control.IsRESTflagChanged = false;
                }
                // Only an actual list selection turns REST off; free typing keeps the current
                // source.
                if(cmbTableName.SelectedIndex > 0)
                {
                    m_control.RetrieveUsingREST = false;
                }
            }
            
            // Runs on every branch, so the client always holds the current trimmed server name.
            m_control.CurrentServerName = cmbServerName.Text.Trim();
        }

        /// <summary>
        /// Text changes in the domain, user, password and max-records boxes also trigger the silent
        /// validation, which covers pasted text.
        /// </summary>
        private void txtDomain_TextChanged(object sender, System.EventArgs e)
        {
            this.ValidateForKeyPress();
        }

        private void txtUserName_TextChanged(object sender, System.EventArgs e)
        {
            this.ValidateForKeyPress();
        }

        private void txtPassword_TextChanged(object sender, System.EventArgs e)
        {
            this.ValidateForKeyPress();
        }

        private void txtMaxRecords_TextChanged(object sender, System.EventArgs e)
        {
            this.ValidateForKeyPress();
        }

        /// <summary>
        /// Leaving the server box always rebuilds the client's default column list.
        /// </summary>
        private void cmbServerName_Leave(object sender, System.EventArgs e)
        {
            m_control.BuildDefaultColumnList();
        }

        /// <summary>
        /// Returns true only when the user confirms a switch to or from "History Blocks", compared
        /// ordinally and ignoring case. A switch from "A" to "B" between other names records "B"
        /// and returns false. A switch from "WWAlmDb" to "History Blocks" asks the user: Yes
        /// returns true, and No returns false with the previous name kept.
        /// </summary>
        private bool HistoryBlocksChangedWarning(string tableName)
        {            
            if (this.previousTableName != tableName)
            {
                if (string.Compare(this.previousTableName,"History Blocks",StringComparison.OrdinalIgnoreCase) == 0 ||
                    string.Compare(tableName,"History Blocks",StringComparison.OrdinalIgnoreCase)==0)
                {
                    string message = string.Format("Changing the configuration from {0} to {1}, will loose the configuration. Do you want to continue?", this.previousTableName, tableName);
                    DialogResult dialogResult = Shared.Util.MessageUtil.DisplayYesNoMessage(message, "Configuration Warning");
                    if (dialogResult == DialogResult.Yes)
                    {
                        return true;
                    }
                }
                else
                {
                    this.previousTableName = tableName;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Skips the check while no previous name has been recorded. Otherwise a false result
        /// writes previousTableName back into the text: for an unrelated switch that is the new
        /// name, set by HistoryBlocksChangedWarning, and for a declined switch it is the old name,
        /// which undoes the selection.
        /// </summary>
        private void cmbTableName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string selectedTableName = ((ComboBox)sender).SelectedItem.ToString();

            if (!string.IsNullOrEmpty(previousTableName) && !HistoryBlocksChangedWarning(selectedTableName))
            {
                ((ComboBox)sender).Text = previousTableName;
            }
            else
                this.previousTableName = selectedTableName;
        }

        /// <summary>
        /// Disposes the designer component container only on an explicit dispose, then lets the
        /// base class release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree and wires every event handler. Texts, sizes and positions come
        /// from the resource file through ApplyResources. The authentication combo gets its three
        /// items from resources, in the index order that SetEnableByAuthentication maps.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DBQuerySettingControl));
            this.historicalpanel = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.chkUpdatToCurrentTime = new System.Windows.Forms.CheckBox();
            this.lblTimeRangePicker = new System.Windows.Forms.Label();
            this.ctlTimeRangePicker = new ElleLix.HistClient.UI.aaTimeRangePicker();
            this.label16 = new System.Windows.Forms.Label();
            this.txtMaxRecords = new CommonControl.TextBoxControl();
            this.lblMaxRecords = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblDomain = new System.Windows.Forms.Label();
            this.lblTestConnectionTip = new System.Windows.Forms.Label();
            this.btnTestConnection = new System.Windows.Forms.Button();
            this.cmbTableName = new System.Windows.Forms.ComboBox();
            this.lblDatabaseName = new System.Windows.Forms.Label();
            this.cmbServerName = new System.Windows.Forms.ComboBox();
            this.lblServerName = new System.Windows.Forms.Label();
            this.cmbAuthenticationMode = new System.Windows.Forms.ComboBox();
            this.lblAuthenticationMode = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtDomain = new System.Windows.Forms.TextBox();
            this.historicalpanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // historicalpanel
            // 
            this.historicalpanel.BackColor = System.Drawing.Color.White;
            this.historicalpanel.Controls.Add(this.panel3);
            this.historicalpanel.Controls.Add(this.panel2);
            this.historicalpanel.Controls.Add(this.label2);
            this.historicalpanel.Controls.Add(this.chkUpdatToCurrentTime);
            this.historicalpanel.Controls.Add(this.lblTimeRangePicker);
            this.historicalpanel.Controls.Add(this.ctlTimeRangePicker);
            this.historicalpanel.Controls.Add(this.label16);
            this.historicalpanel.Controls.Add(this.txtMaxRecords);
            this.historicalpanel.Controls.Add(this.lblMaxRecords);
            this.historicalpanel.Controls.Add(this.panel1);
            resources.ApplyResources(this.historicalpanel, "historicalpanel");
            this.historicalpanel.Name = "historicalpanel";
            // 
            // panel3
            // 
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.ForeColor = System.Drawing.Color.FromArgb(145, 155, 156);
            resources.ApplyResources(this.panel3, "panel3");
            this.panel3.Name = "panel3";
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.ForeColor = System.Drawing.Color.FromArgb(145, 155, 156);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // chkUpdatToCurrentTime
            // 
            resources.ApplyResources(this.chkUpdatToCurrentTime, "chkUpdatToCurrentTime");
            this.chkUpdatToCurrentTime.Checked = true;
            this.chkUpdatToCurrentTime.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUpdatToCurrentTime.Name = "chkUpdatToCurrentTime";
            this.chkUpdatToCurrentTime.TabStop = false;
            this.chkUpdatToCurrentTime.UseVisualStyleBackColor = true;
            this.chkUpdatToCurrentTime.CheckedChanged += new System.EventHandler(this.chkUpdatToCurrentTime_CheckedChanged);
            // 
            // lblTimeRangePicker
            // 
            resources.ApplyResources(this.lblTimeRangePicker, "lblTimeRangePicker");
            this.lblTimeRangePicker.Name = "lblTimeRangePicker";
            // 
            // ctlTimeRangePicker
            // 
            this.ctlTimeRangePicker.BackColor = System.Drawing.Color.Transparent;
            this.ctlTimeRangePicker.DurationMS = 300000L;
            resources.ApplyResources(this.ctlTimeRangePicker, "ctlTimeRangePicker");
            this.ctlTimeRangePicker.Name = "ctlTimeRangePicker";
            this.ctlTimeRangePicker.TimeDuration = (ElleLix.HistClient.UI.aaTimeRangeEnumeration)18;
            this.ctlTimeRangePicker.TrendMode = 0;
            this.ctlTimeRangePicker.UpdateToCurrentTimeState = 0;
            this.ctlTimeRangePicker.WebPanelOrientation = false;
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // txtMaxRecords
            // 
            this.txtMaxRecords.InputType = CommonControl.TextBoxControl.Input_Type.INT;
            resources.ApplyResources(this.txtMaxRecords, "txtMaxRecords");
            this.txtMaxRecords.Name = "txtMaxRecords";
            this.txtMaxRecords.TextChanged += new System.EventHandler(this.txtMaxRecords_TextChanged);
            this.txtMaxRecords.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtMaxRecords_KeyPress);
            // 
            // lblMaxRecords
            // 
            resources.ApplyResources(this.lblMaxRecords, "lblMaxRecords");
            this.lblMaxRecords.Name = "lblMaxRecords";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.lblPassword);
            this.panel1.Controls.Add(this.lblUserName);
            this.panel1.Controls.Add(this.lblDomain);
            this.panel1.Controls.Add(this.lblTestConnectionTip);
            this.panel1.Controls.Add(this.btnTestConnection);
            this.panel1.Controls.Add(this.cmbTableName);
            this.panel1.Controls.Add(this.lblDatabaseName);
            this.panel1.Controls.Add(this.cmbServerName);
            this.panel1.Controls.Add(this.lblServerName);
            this.panel1.Controls.Add(this.cmbAuthenticationMode);
            this.panel1.Controls.Add(this.lblAuthenticationMode);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.txtPassword);
            this.panel1.Controls.Add(this.txtUserName);
            this.panel1.Controls.Add(this.txtDomain);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblUserName
            // 
            resources.ApplyResources(this.lblUserName, "lblUserName");
            this.lblUserName.Name = "lblUserName";
            // 
            // lblDomain
            // 
            resources.ApplyResources(this.lblDomain, "lblDomain");
            this.lblDomain.Name = "lblDomain";
            // 
            // lblTestConnectionTip
            // 
            resources.ApplyResources(this.lblTestConnectionTip, "lblTestConnectionTip");
            this.lblTestConnectionTip.Name = "lblTestConnectionTip";
            // 
            // btnTestConnection
            // 
            this.btnTestConnection.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnTestConnection, "btnTestConnection");
            this.btnTestConnection.Name = "btnTestConnection";
            this.btnTestConnection.UseVisualStyleBackColor = false;
            this.btnTestConnection.Click += new System.EventHandler(this.btnTestConnection_Click);
            // 
            // cmbTableName
            // 
            this.cmbTableName.FormattingEnabled = true;
            resources.ApplyResources(this.cmbTableName, "cmbTableName");
            this.cmbTableName.Name = "cmbTableName";
            this.cmbTableName.DropDown += new System.EventHandler(this.cmbTableName_DropDown);
            this.cmbTableName.SelectedIndexChanged += new System.EventHandler(this.cmbTableName_SelectedIndexChanged);
            this.cmbTableName.TextChanged += new System.EventHandler(this.cmbTableName_TextChanged);
            // 
            // lblDatabaseName
            // 
            resources.ApplyResources(this.lblDatabaseName, "lblDatabaseName");
            this.lblDatabaseName.Name = "lblDatabaseName";
            // 
            // cmbServerName
            // 
            this.cmbServerName.FormattingEnabled = true;
            resources.ApplyResources(this.cmbServerName, "cmbServerName");
            this.cmbServerName.Name = "cmbServerName";
            this.cmbServerName.DropDown += new System.EventHandler(this.cmbServerName_DropDown);
            this.cmbServerName.TextChanged += new System.EventHandler(this.cmbServerName_TextChanged);
            this.cmbServerName.Leave += new System.EventHandler(this.cmbServerName_Leave);
            // 
            // lblServerName
            // 
            resources.ApplyResources(this.lblServerName, "lblServerName");
            this.lblServerName.Name = "lblServerName";
            // 
            // cmbAuthenticationMode
            // 
            this.cmbAuthenticationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbAuthenticationMode.FormattingEnabled = true;
            this.cmbAuthenticationMode.Items.AddRange(new object[] {
                resources.GetString("cmbAuthenticationMode.Items"),
                resources.GetString("cmbAuthenticationMode.Items1"),
                resources.GetString("cmbAuthenticationMode.Items2")});
            resources.ApplyResources(this.cmbAuthenticationMode, "cmbAuthenticationMode");
            this.cmbAuthenticationMode.Name = "cmbAuthenticationMode";
            this.cmbAuthenticationMode.SelectedIndexChanged += new System.EventHandler(this.cmbAuthenticationMode_SelectedIndexChanged);
            // 
            // lblAuthenticationMode
            // 
            resources.ApplyResources(this.lblAuthenticationMode, "lblAuthenticationMode");
            this.lblAuthenticationMode.Name = "lblAuthenticationMode";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            this.txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPassword_KeyPress);
            // 
            // txtUserName
            // 
            resources.ApplyResources(this.txtUserName, "txtUserName");
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.TextChanged += new System.EventHandler(this.txtUserName_TextChanged);
            this.txtUserName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUserName_KeyPress);
            // 
            // txtDomain
            // 
            resources.ApplyResources(this.txtDomain, "txtDomain");
            this.txtDomain.Name = "txtDomain";
            this.txtDomain.TextChanged += new System.EventHandler(this.txtDomain_TextChanged);
            this.txtDomain.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDomain_KeyPress);
            // 
            // DBQuerySettingControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.historicalpanel);
            this.Name = "DBQuerySettingControl";
            this.Resize += new System.EventHandler(this.DBQuerySettingControl_Resize);
            this.historicalpanel.ResumeLayout(false);
            this.historicalpanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
