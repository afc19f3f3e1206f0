/*
 * Collects SQL Server connection details for an alarm history database, tests the connection and,
 * if it works, asks NetworkUtil to create the alarm and event history view. The constructor seeds
 * the form from the grid control's Database settings through SetData. SetData picks the
 * authentication mode and combo index, stores the values and copies them into the text boxes via
 * BindData. On OK, ValidateData re-reads the credentials and throws InputException for the first
 * empty required field. btnOK_Click then checks the connection, turns each failure into an error
 * message, and on success creates the view and records the outcome in IsSuccess before closing.
 */
using System;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Constants;
using ElleLix.AlarmGrid.Common.Exception;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ElleLix.AlarmGrid.UI.Grid;

namespace ElleLix.AlarmGrid.UI.PopupWindow
{
    public partial class CreateAlarmDBViewForm : BaseForm
   {
      /// <summary>
      /// Becomes true only when CreateInitView succeeds in btnOK_Click; it stays false after Cancel
      /// or any failed attempt, so callers can read it once the dialog has closed.
      /// </summary>
      public bool IsSuccess
       {
           get { return m_CreateSuccess; }
           set { m_CreateSuccess = value; }
       }

       #region private field
       /// <summary>
       /// Kept in step with the combo index: 0 is Windows integrated, 1 is Windows account and 2 is
       /// SQL Server authentication.
       /// </summary>
       private SQLServerAuthenticationMode m_authenticationMode;
      /// <summary>
      /// Overwritten by the out parameter of CheckSQLConnection; after a successful check, Detailed
      /// or any other value chooses which view warning text is sent to CreateInitView.
      /// </summary>
      private SQLMode m_sqlMode = SQLMode.Detailed;
      private bool m_CreateSuccess = false;
      
       #endregion

      /// <summary>
      /// Resource key of the empty-field message, formatted with the label of the missing field
      /// such as "User Name".
      /// </summary>
      const string ERROR_EMPTY_STRING_KEY = "Error_EmptyString";

       /// <summary>
       /// ValidateData refreshes domain, user name and password from the text boxes on each OK
       /// click, while server and database name keep the values given to SetData.
       /// </summary>
       private string m_domain;
       private string m_server;
       private string m_dbName;
       private string m_userName;
       private string m_password;

      
       #region constructor

       /// <summary>
       /// alarm grid control
       /// </summary>
       /// <param name="gridcontrol"></param>
      public CreateAlarmDBViewForm(AlarmClient gridcontrol)
      {
          GridControl = gridcontrol;
          // InitializeComponent must run before SetData, because SetData writes to the combo box
          // and text boxes that it creates.
          InitializeComponent();
          SetData(gridcontrol);
      }

       #endregion

        #region private methods
       /// <summary>
       /// Sets the data.
       /// </summary>
       /// <param name="control">The control.</param>
       private void SetData(AlarmClient control)
       {
           // The stored credentials come from the grid control's Database object, and Detailed is
           // always passed as the starting SQL mode.
           SetData(control.Database.Authentication,
                                                    control.Domain,
                                                    control.Database.ServerName, control.Database.Name,
                                                    control.Database.UserID,
                                                    control.Database.Password,
                                                    ElleLix.AlarmGrid.Common.Constants.SQLMode.Detailed);
       }

      /// <summary>
      /// set form data
      /// </summary>
      /// <param name="authentication"></param>
      /// <param name="domain"></param>
      /// <param name="server"></param>
      /// <param name="dbName"></param>
      /// <param name="userName"></param>
      /// <param name="passWord"></param>
      /// <param name="sqlMode"></param>
      public void SetData(string authentication, string domain, string server, string dbName, string userName, string passWord, SQLMode sqlMode)
      {
          // The match ignores case, so "windows integrated" selects index 0; any other text,
          // including an empty string, falls through to SQL Server mode. Setting SelectedIndex
          // raises cmbAuthenticationMode_SelectedIndexChanged when the index changes, which also
          // enables or disables the credential boxes.
          if (string.Compare(authentication, "Windows Integrated", true) == 0)
          {
              m_authenticationMode = SQLServerAuthenticationMode.WindowsIntegratedMode;
              cmbAuthenticationMode.SelectedIndex = 0;
          }
          else if (string.Compare(authentication, "Windows Account", true) == 0)
          {
              m_authenticationMode = SQLServerAuthenticationMode.WindowsAccountMode;
              cmbAuthenticationMode.SelectedIndex = 1;
          }
          else
          {

              m_authenticationMode = SQLServerAuthenticationMode.SqlServerMode;
              cmbAuthenticationMode.SelectedIndex = 2;
          }

          m_domain = domain;
          m_server = server;
          m_dbName = dbName;
          m_userName = userName;
          m_password = passWord;
          m_sqlMode = sqlMode;

          // Runs last, after every field has been assigned, because BindData reads the fields to
          // fill the text boxes.
          BindData();
      }

      /// <summary>
      /// btn OK on clicked event
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnOK_Click(object sender, EventArgs e)
      {
          //validate data
          try
          {
              // The first empty required field throws; its message is shown and the handler
              // returns before any connection attempt.
              ValidateData();
          }
          catch (InputException ex)
          {
              MessageUtil.DisplayErrorMessage(ex.Message);
              return;
          }

          bool bResult = true;

          string strSql = string.Empty;

          // Returns whether the connection succeeded and writes m_sqlMode and bResult, which the
          // branches below inspect to choose a message.
          bool bSucced = NetworkUtil.CheckSQLConnection(
                                                       m_domain,
                                                       m_server, m_dbName,
                                                       m_userName, m_password,
                                                       m_authenticationMode,
                                                       out m_sqlMode,out bResult, out strSql);

          // The checks run in order: integrated mode always gets its own message, then a false
          // bResult reports a missing database, then SQLMode.Error reports a wrong database
          // format, and any other failure names the user.
          if (!bSucced)
          {
              // sql connection is error

              if (m_authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
              {
                  MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnectionWindowsIntergation"));
              }
              else if (bResult == false)
              {
                  MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_DBNotExist", m_dbName));
              }
              else if (m_sqlMode == SQLMode.Error)
              {
                  MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_DBFormat"));
              }
              else
              {
                  MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("Error_SqlConnection", m_userName));
              }
          }
          else
          {
              // sql connection is successful
              // show warning if create alarm and event history view in database server
              string strViewCreateWarning = "";
              // The warning shown when the view is created depends on the detected mode, and the
              // select-privilege text is appended to either version.
              if (m_sqlMode == SQLMode.Detailed)
              {
                  strViewCreateWarning = StringUtil.GetErrorMessage("SqlNewAlarmEventHistoryDetail");
              }
              else
              {
                  strViewCreateWarning = StringUtil.GetErrorMessage("SqlNewAlarmEventHistoryConsolidate");
              }
              // append select priviledge message
              strViewCreateWarning = strViewCreateWarning + " " + StringUtil.GetErrorMessage("SqlAddPrivilageSelect");

              // On false the privilege error is shown and the dialog stays open, so the user can
              // change the credentials and press OK again.
              if (NetworkUtil.CreateInitView(m_domain, m_server, m_dbName, m_userName, m_password, m_authenticationMode, strViewCreateWarning))
              {
                  // alarm and event history view  is create successful
                  m_CreateSuccess = true;
                  Close();
              }
              else
              {
                  MessageUtil.DisplayErrorMessage(StringUtil.GetErrorMessage("NoAddViewSufficientPriviledge"));
              }

          }
      }

      /// <summary>
      /// btn cancel on clicked event
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void btnCancel_Click(object sender, EventArgs e)
      {
          // Closing here leaves m_CreateSuccess false.
          Close();
      }

      /// <summary>
      /// Binds the data.
      /// </summary>
      private void BindData()
      {
          // set the TEXT for User Name, Password, Domain, ServerName

          txtDomain.Text = m_domain;
          txtUserName.Text = m_userName;
          txtPassword.Text = m_password;
          txtServer.Text = m_server;
          if (!string.IsNullOrEmpty(m_server.Trim()) || string.IsNullOrEmpty(m_dbName.Trim()))
              btnOK.Enabled = true;
      }

      /// <summary>
      /// check data: data by user input.
      /// </summary>
      /// <returns></returns>
      private bool ValidateData()
      {
          // get data from UI

          m_domain = txtDomain.Text.Trim();
          // Both values are trimmed, so leading or trailing spaces typed into the password box are
          // dropped before connecting.
          m_userName = txtUserName.Text.Trim();
          m_password = txtPassword.Text.Trim();

          // Integrated mode needs only the database and server names. The other modes also need a
          // user name, and only Windows account mode needs a domain, so SQL Server mode with an
          // empty domain passes.
          if (m_authenticationMode == SQLServerAuthenticationMode.WindowsIntegratedMode)
          {
             
              if (string.IsNullOrEmpty(m_dbName))
              {
                  throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, "Database Name"));
              }

              if (string.IsNullOrEmpty(m_server))
              {
                  throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, "Server Name"));
              }
          }
          else
          {
              if (string.IsNullOrEmpty(m_dbName))
              {
                  throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, "Database Name"));
              }

              if (string.IsNullOrEmpty(m_server))
              {
                  throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, "Server Name"));
              }

              if (string.IsNullOrEmpty(m_userName))
              {
                  throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, "User Name"));
              }

              if (m_authenticationMode == SQLServerAuthenticationMode.WindowsAccountMode)
              {
                  if (string.IsNullOrEmpty(m_domain))
                  {
                      throw new InputException(StringUtil.GetErrorMessage(ERROR_EMPTY_STRING_KEY, "Domain"));
                  }
              }
          }

          // Never returns false; every failure is reported through InputException, which
          // btnOK_Click catches.
          return true;
      }

       /// <summary>
      /// cmb Authentication changed event
       /// </summary>
       /// <param name="sender"></param>
       /// <param name="e"></param>
      private void cmbAuthenticationMode_SelectedIndexChanged(object sender, EventArgs e)
      {
          // Integrated mode disables all three credential boxes, Windows account mode enables all
          // of them, and SQL Server mode enables user name and password but not domain. Any other
          // index, such as -1, is treated as SQL Server mode.
          switch (cmbAuthenticationMode.SelectedIndex)
          {
              case 0:
                  m_authenticationMode = SQLServerAuthenticationMode.WindowsIntegratedMode;
                  txtUserName.Enabled = false;
                  txtPassword.Enabled = false;
                  txtDomain.Enabled = false;
                  break;

              case 1:
                  m_authenticationMode = SQLServerAuthenticationMode.WindowsAccountMode;
                  txtUserName.Enabled = true;
                  txtPassword.Enabled = true;
                  txtDomain.Enabled = true;
                  break;

              case 2:
                  m_authenticationMode = SQLServerAuthenticationMode.SqlServerMode;
                  txtUserName.Enabled = true;
                  txtPassword.Enabled = true;
                  txtDomain.Enabled = false;
                  break;

              default:
                  m_authenticationMode = SQLServerAuthenticationMode.SqlServerMode;
                  txtUserName.Enabled = true;
                  txtPassword.Enabled = true;
                  txtDomain.Enabled = false;
                  break;
          }
      }

       #endregion
   }
}
