using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.Logic.AlarmManager;
using ElleLix.AlarmGrid.Properties;
using ElleLix.AlarmGrid.UI.Action;
using ElleLix.AlarmGrid.UI.CommonControl;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Shared.Util;
using ArchestrA.Security;

namespace ElleLix.AlarmGrid.UI.PopupWindow
{
    /// <summary>
    /// Implements the text entry form for ACK and Shelving commands
    /// </summary>
    public class ShelveCommentForm : Form
    {
        /// <summary>
        /// Message to initialize Smart Card for Registering
        /// </summary>
        private const int m_RegisterWindow = 1;

        /// <summary>
        /// Message to initialize Smart Card for Unregistering
        /// </summary>
        private const int m_ReleaseWindow = 0;

        /// <summary>
        /// Shelve Duration can not be Greater than 12
        /// </summary>
        private const string MAX_SHELVE_DURATION = "12";

        /// <summary>
        /// Shelve Duration can not be less than 1
        /// </summary>
        private const string MIN_SHELVE_DURATION = "1";

        #region Private Members

        /// <summary>
        /// Shelve reason
        /// </summary>
        private string m_Reason;

        /// <summary>
        /// Shelve duration in hours
        /// </summary>
        private double m_Duration;

        /// <summary>
        /// Shelve duration as string
        /// </summary>
        private string m_DurationString;

        /// <summary>
        /// Is Smartcard enabled 
        /// </summary>
        private bool m_bIsSmartCard = false;

        /// <summary>
        /// m_strUserName
        /// </summary>
        private string m_strUserName = string.Empty;

        /// <summary>
        /// m_strDomainName
        /// </summary>
        private string m_strDomainName = string.Empty;

        /// <summary>
        /// User Certificate array of Smartcard based on number of Certificates in Certificate Verifification Reader
        /// </summary>
        private object[] m_CertificateArray = null;

        /// <summary>
        /// Credential array of Smartcard
        /// </summary>
        private object[] m_CredentialsArray = null;

        /// <summary>
        /// m_comboIndex Variable to track user selected Combo Index
        /// </summary>
        private ushort m_comboIndex = 0;

        /// <summary>
        /// m_bDialogOpen Variable to track Error Dialogs are Open
        /// </summary>
        private bool m_bDialogOpen = false;

        /// <summary>
        /// m_nReadersCount Variable to track number of  ReadersCount which are plugged.
        /// </summary>
        private int m_nReadersCount = 0;

        /// <summary>
        /// m_SmartCardWrapper Variable Smart card Wrapper is to detect the Smart Card is Plugged or not
        /// </summary>
        private SmartCardWrapper m_SmartCardWrapper = null;

        /// <summary>
        /// m_LoggedUserName Variable to track current Logged User from OS
        /// </summary>
        private string m_LoggedUserName = string.Empty;

        /// <summary>
        /// m_IsUserLoggedIn Variable to track Windows OS User is Logged in or not
        /// </summary>
        private bool m_IsUserLoggedIn = false;

        /// <summary>
        /// m_userAuthClass Variable
        /// </summary>
        private UserAuthenticatorClass m_userAuthClass = null;

        /// <summary>
        /// m_eACKAuthenticateMode Authentication Mode on which we need to perform action 
        /// </summary>
        private EAUTHMODE m_eACKAuthenticateMode = EAUTHMODE.WINDOWSNTAUTH;

        /// <summary>
        /// m_SmartCardRegMessageId Windows ID for Registering the Window Message Smartcard is Plugged or UnPlugged
        /// </summary>
        private uint m_SmartCardRegMessageId = 0;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtReason;
        private System.Windows.Forms.Label lblReason;
        private System.Windows.Forms.ComboBox cbDuration;
        private System.Windows.Forms.Label lblDuration;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnUseSmartCard;
        private System.Windows.Forms.Button btnUsePassword;
        private System.Windows.Forms.ComboBox combUserList;
        private System.Windows.Forms.TextBox txtbPassword;
        private System.Windows.Forms.TextBox txtbDomain;
        private System.Windows.Forms.TextBox txtbUser;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblDomain;
        private System.Windows.Forms.Label lblUser;
        private System.Windows.Forms.Label lblHours;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the ShelveCommentForm class with default duration of 1hr.
        /// </summary>
        public ShelveCommentForm()
        {
            // By default this is an unsecured shelve dialog for 1 hour. Callers set ShelveMode to
            // false before showing it for unshelve, because Shown and the text handlers read that
            // flag.
            InitializeComponent();

            // set the drop down items
            this.cbDuration.MaxDropDownItems = 5;
            // The list offers common values; any other whole hour from 1 to 12 can be typed and is
            // kept by cbDuration_TextChanged.
            this.cbDuration.Items.AddRange(new object[] { "1", "2", "4", "8", MAX_SHELVE_DURATION });

            // store current text
            this.m_Reason = string.Empty;
            // This matches the "1" set in the combo box below; Duration keeps it until OK reads
            // the box.
            this.m_Duration = 1;

            // set default text and duration
            this.cbDuration.Text = "1";

            // set shelve mode
            this.ShelveMode = true;

            // enable unsecured mode
            this.SecuredMode = false;
        }

        /// <summary>
        /// Initializes a new instance of the ShelveCommentForm class with default duration of 1hr.
        /// </summary>
        public ShelveCommentForm(bool bIsSmartCard, bool bMultipleAlarmsSelect, EAUTHMODE securityMode)
            : this()
        {
            // enable secured mode
            this.SecuredMode = true;
            // SecuredMode is already true when RegisterWindowMessage creates the handle, so
            // WndProc treats card messages as secured from the first one.
            this.SuspendLayout();

            // Set Smartcard mode
            m_bIsSmartCard = bIsSmartCard;
            string strErrorMessage = string.Empty;
            // When the caller did not ask for a smart card, neither layout method runs here and
            // the designer layout stays.
            if (this.IsSmartCardConfigured)
            {
                try
                {
                    // create smart card wrapper object
                    m_SmartCardWrapper = new SmartCardWrapper();
                    if (m_SmartCardWrapper != null)
                    {
                        // This runs before the readers are checked, so the form's handle is
                        // registered for card insert and remove messages even if no reader is
                        // found afterwards.
                        RegisterWindowMessage();

                        // Initialise Smart Card Readers
                        if (m_SmartCardWrapper.InitSmartCardReader(out strErrorMessage))
                        {
                            // Check Plugged Readers
                            if (m_SmartCardWrapper.CheckConnectedSmartCardReaders(out m_nReadersCount, out strErrorMessage))
                            {
                                // At Least one Reader is Plugged
                                if (m_nReadersCount > 0)
                                {
                                    LayoutForSmartCardConfigured();
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageUtil.LogErrorMessage("ShelveCommentForm of Shelving Signature Dialog. Error:" + ex.ToString());
                }

                // No Reader is Connnected going with Username /Password login
                if (m_nReadersCount == 0)
                {
                    // Any failure above, including a caught exception, leaves m_nReadersCount at
                    // 0, so the form falls back to username and password.
                    LayoutForUsePasswordConfigured();
                }
            }


            // display custom dialog title
            if (bMultipleAlarmsSelect == true)
            {
                // Shown later overwrites Text with the shelve or unshelve title, so this title
                // only lasts until the form is first shown.
                this.Text = StringUtil.GetErrorMessage("SHELVE_ALARMS");
            }
            else
            {
                this.Text = StringUtil.GetErrorMessage("SHELVE_ALARM");
            }

            // Disable the domain when a non-archestra domain is specified,
            // and the authentication mode is Archestra security mode is default.

            if ((EAUTHMODE.SECURITYGALAXYAUTH == securityMode) || (AlarmClient.m_eIntouchSecMode == INTOUCHSECMODE.eInTouch))
            {
                // This is only the starting state: the DomainName setter and txtbUser_TextChanged
                // can enable the box again later.
                this.txtbDomain.Enabled = false;
            }

            this.m_eACKAuthenticateMode = securityMode;
            this.ResumeLayout(false);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the shelve reason
        /// </summary>
        public string Reason
        {
            get { return m_Reason; }
            // Setting Reason also fills the text box. That raises txtReason_TextChanged, which
            // enables OK in shelve mode when the text is not blank.
            set { m_Reason = value; txtReason.Text = m_Reason; }
        }

        /// <summary>
        /// Gets the shelve duration
        /// </summary>
        public double Duration
        {
            get { return m_Duration; }
        }

        /// <summary>
        /// Gets the shelve duration in string in fixed-point format
        /// </summary>
        public string DurationString
        {
            get
            {
                // "F" uses the current culture with two decimals, so 4 hours gives "4.00", or
                // "4,00" where the comma is the decimal separator.
                m_DurationString = this.Duration.ToString("F");
                return m_DurationString;
            }
        }

        /// <summary>
        /// Gets the shelve command string
        /// </summary>
        public string ShelveCommandString
        {
            get
            {
                // For example, 8 hours and reason "pump maintenance" give Duration=8.00;
                // Reason="pump maintenance"; and the decimal separator follows the same culture
                // rule.
                return string.Format("Duration={0}; Reason=\"{1}\";", this.Duration.ToString("F"), this.Reason);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the dialog is in shelve mode. If in
        /// unshelve mode some of the entries from dialog are not required for later
        /// operations
        /// </summary>
        public bool ShelveMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the form is launched as a secured form.
        /// A secured form will display user login controls.
        /// </summary>
        public bool SecuredMode { get; set; }

        /// <summary>
        /// Gets or sets IsUserLogged Value
        /// </summary>
        public bool IsUserLogged
        {
            get
            {
                return this.m_IsUserLoggedIn;
            }

            set
            {
                this.m_IsUserLoggedIn = value;
            }
        }
        /// <summary>
        /// Gets UserAuthenticator 
        /// </summary>
        private UserAuthenticatorClass UserAuthenticator
        {
            get
            {
                if (m_userAuthClass == null)
                {
                    // The authenticator is created on first use and reused, so repeated login
                    // attempts share one instance.
                    m_userAuthClass = new UserAuthenticatorClass();
                }

                return m_userAuthClass;
            }
        }

        /// <summary>
        /// Gets GalaxyAuthenticationMode 
        /// </summary>
        private EAUTHMODE GalaxySecurityAuthenticateMode
        {
            get
            {
                return m_eACKAuthenticateMode;
            }
        }

        /// <summary>
        /// Gets or sets UserName 
        /// </summary>
        public string UserName
        {
            get
            {
                return m_strUserName;
            }
            set
            {
                m_strUserName = value;
                // Setting UserName also fills the username box. That runs txtbUser_TextChanged,
                // which may lock or reopen the domain box.
                txtbUser.Text = m_strUserName;
            }
        }
        /// <summary>
        /// Gets or sets LoggedUserName 
        /// </summary>
        public string LoggedUserName
        {
            get
            {
                return m_LoggedUserName;
            }
            set
            {
                m_LoggedUserName = value;
            }
        }
        /// <summary>
        /// Gets or sets DomainName 
        /// </summary>
        public string DomainName
        {
            get
            {
                return m_strDomainName;
            }
            set
            {
                m_strDomainName = value;

                // For archestra domain, the value entered by the user should be ignored
                // and must be enforced to be "ArchestrA".

                // When there is smart card configured then always path
                // When not smart card configured and authentication mode is not default archestra authentication , then always path
                // For other cases domain name should be editable.    
                StringComparer stringCompare = StringComparer.OrdinalIgnoreCase;
                // Any casing of "archestra" is normalized to "ArchestrA"; other domains are
                // upper-cased, so "plant" becomes "PLANT". A null value throws at ToUpper, so
                // callers must pass a string.
                if (stringCompare.Compare(m_strDomainName, "archestra") == 0)
                {
                    m_strDomainName = "ArchestrA";
                }
                else
                {
                    m_strDomainName = m_strDomainName.ToUpper();
                }
                txtbDomain.Text = m_strDomainName;
                // The domain box is locked for a smart card login with a reader and under Galaxy
                // authentication; otherwise it is editable.
                if (IsSmartCardConfigured && (m_nReadersCount > 0))
                {
                    txtbDomain.Enabled = false;
                }
                else
                {
                    if (EAUTHMODE.SECURITYGALAXYAUTH == GalaxySecurityAuthenticateMode)
                    {
                        txtbDomain.Enabled = false;
                    }
                    else
                    {
                        txtbDomain.Enabled = true;
                    }
                }
            }
        }
        /// <summary>
        /// Gets IsSmartCardConfigured 
        /// </summary>
        public bool IsSmartCardConfigured
        {
            get
            {
                return m_bIsSmartCard;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Handles KeyDown event for reason text box
        /// </summary>
        /// <param name="sender">Source for the event</param>
        /// <param name="e">Event parameters</param>
        private void txtReason_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Handles KeyPress event for reason text box
        /// </summary>
        /// <param name="sender">Source for the event</param>
        /// <param name="e">Event parameters</param>
        private void txtReason_KeyPress(object sender, KeyPressEventArgs e)
        {
            // check for backspace
            if (e.KeyChar == 8)
            {
                // Backspace is always let through, so the text can be shortened even at the limit.
                e.Handled = false;
                return;
            }

            // check for char length 
            if (StringUtil.GetDoubleByteLength(txtReason.Text) >= 131)
            {
                // Every other key is blocked once the reason reaches 131 by
                // StringUtil.GetDoubleByteLength. Pasted text does not raise KeyPress, so
                // txtReason_TextChanged trims whatever gets past here.
                e.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Handles text change event for reason text box
        /// </summary>
        /// <param name="sender">Source for the event</param>
        /// <param name="e">Event parameters</param>
        private void txtReason_TextChanged(object sender, EventArgs e)
        {
            // store the reason, but first make sure it is not longer
            // that the allowable length.
            if (StringUtil.GetDoubleByteLength(txtReason.Text) > 131)
            {
                // Trimming sets Text, which raises TextChanged again. The trimmed value is at most
                // 131, so the second pass leaves it alone.
                txtReason.Text = StringUtil.GetDoubleByteStringLeft(txtReason.Text, 131);
            }

            // if this is only to shelve the alarms check to see if reason is 
            // empty and disable login if needed
            if (this.ShelveMode == true)
            {
                if (string.IsNullOrWhiteSpace(txtReason.Text))
                {
                    // Shelving needs a reason, so OK stays disabled while the text is empty or
                    // whitespace. Unshelve mode never disables it here.
                    btnOK.Enabled = false;
                }
                else
                {
                    btnOK.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Handles text change event for duration text box
        /// </summary>
        /// <param name="sender">Source for the event</param>
        /// <param name="e">Event parameters</param>
        private void cbDuration_TextChanged(object sender, EventArgs e)
        {
            // shelf duration is not enabled in unshelve mode
            if (this.ShelveMode != true)
            {
                // In unshelve mode the box is hidden and Shown writes "0" into it. Returning here
                // keeps that "0" from being raised to 1, so OK reads a duration of 0.
                return;
            }

            // duration can be between 1 to 12
            int nHours;

            // get current hours and see if the selected values are allowable
            if (int.TryParse(cbDuration.Text, NumberStyles.None, null, out nHours) != true)
            {
                // NumberStyles.None allows digits only. "-3", " 2", "1.5" and an empty box all
                // fail to parse and reset to "1".
                cbDuration.Text = MIN_SHELVE_DURATION;
            }
            else
            {
                // Values are clamped, not rejected: "15" becomes "12" and "0" becomes "1". Writing
                // Text raises TextChanged again, but the new value is in range, so the second pass
                // changes nothing. Typed values between list entries, such as "3", are kept.
                if (nHours > 12)
                {
                    cbDuration.Text = MAX_SHELVE_DURATION;
                }
                else if (nHours < 1)
                {
                    cbDuration.Text = MIN_SHELVE_DURATION;
                }
            }
        }
        /// <summary>
        /// LayoutForSmartCardConfigured
        /// </summary>
        private void LayoutForSmartCardConfigured()
        {
            // User Name should be hidden/disabled/cleared
            this.txtbUser.Enabled = false;
            this.txtbUser.Visible = false;

            // Domain Details should be hidden/disabled/cleared
            // UserList Box(Combo) should be Display

            this.btnUseSmartCard.Image = Resources.smartcard_disabled;
            // Only one layout button is enabled at a time, so each button switches to the other
            // layout.
            this.btnUseSmartCard.Enabled = false;

            this.lblUser.Text = "Certificate";
            this.lblPassword.Text = "PIN";

            this.combUserList.Visible = true;
            this.combUserList.Enabled = true;

            this.btnUsePassword.Visible = true;
            this.btnUsePassword.Enabled = true;
            this.btnUsePassword.Image = Resources.Generic_Person_Logon;

            // ArchestrA in Always in case of Smart Card
            this.txtbDomain.Text = "ArchestrA";
            // Disabling the domain box is what marks the smart card path: ValidateControlsData,
            // btnOK_Click and Shown all test !txtbDomain.Enabled.
            this.txtbDomain.Enabled = false;
            this.txtbDomain.Visible = false;
            this.lblDomain.Visible = false;

            // Clear Password
            this.txtbPassword.Clear();
        }

        /// <summary>
        /// LayoutForUsePasswordConfigured
        /// </summary>
        private void LayoutForUsePasswordConfigured()
        {
            // UserList Box(Combo) is hidden/disabled/cleared

            this.combUserList.Enabled = false;
            this.combUserList.Visible = false;

            this.btnUsePassword.Image = Resources.Generic_Person_Logon_Disabled;
            this.btnUsePassword.Enabled = false;

            this.lblPassword.Text = "Password";
            this.lblUser.Text = "Username";

            // Domain Details should be Visible
            // UserName should be Visible
            this.txtbUser.Visible = true;

            this.txtbUser.Enabled = true;

            this.btnUseSmartCard.Visible = true;
            this.btnUseSmartCard.Enabled = true;
            this.btnUseSmartCard.Image = Resources.smartcard;

            this.txtbDomain.Visible = true;
            // Re-enabling the domain box takes the form off the smart card path even while
            // IsSmartCardConfigured is true.
            this.txtbDomain.Enabled = true;
            this.lblDomain.Visible = true;

            // Clear Password
            this.txtbPassword.Clear();

            // Prepopulate the user name and domain name with current user credentials.
            if (IsUserLogged == true)
            {
                // With a logged-in user the boxes are prefilled from DomainName and
                // LoggedUserName; otherwise both are cleared.
                this.txtbDomain.Text = DomainName;
                this.txtbUser.Clear();
                this.txtbUser.Text = LoggedUserName;
            }
            else
            {
                this.txtbDomain.Clear();
                this.txtbUser.Clear();
            }
        }
        /// <summary>
        /// Handles the SmartCard button event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnUseSmartCard_Click(object sender, EventArgs e)
        {
            this.SuspendLayout();

            // The smart card login path also requires m_nReadersCount above zero, which only the
            // constructor and GetSmartCardDetails set.
            m_bIsSmartCard = true;

            // Setting SmartCard layout
            LayoutForSmartCardConfigured();

            this.ResumeLayout(false);
            this.Invalidate();
        }

        /// <summary>
        /// Handles the UsePassword button event
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void btnUsePassword_Click(object sender, EventArgs e)
        {
            this.SuspendLayout();
            m_bIsSmartCard = false;

            // Setting Password layout
            LayoutForUsePasswordConfigured();
            this.ResumeLayout(false);
            this.Invalidate();
        }

        /// <summary>
        /// Validating the data before Form close
        /// </summary>
        /// <returns>Return validation of the controls</returns>
        private bool ValidateControlsData()
        {
            bool isValidDataPassed = true;

            // On the smart card path a certificate is needed, so an empty certificate list fails
            // validation; the username box is not checked.
            if (IsSmartCardConfigured && !txtbDomain.Enabled && (m_nReadersCount > 0))
            {
                if (combUserList.Items.Count == 0)
                {
                    isValidDataPassed = false;
                    // Show Username/password is Blank
                    MessageUtil.DisplayErrorDialog
                        (StringUtil.GetErrorMessage("ACK_User_Empty"));

                    MessageUtil.LogWarningMessage
                        (StringUtil.GetErrorMessage("ACK_No_Smart_Card"));
                    combUserList.Focus();
                }
            }
            else
            {
                // Username should not be empty
                if (txtbUser.Enabled && (txtbUser.Text == string.Empty))
                {
                    // Only the empty string is rejected here; a username of whitespace passes
                    // validation.
                    isValidDataPassed = false;

                    // Show Username/password is Blank
                    MessageUtil.DisplayErrorDialog
                        (StringUtil.GetErrorMessage("ACK_User_Empty"));

                    MessageUtil.LogWarningMessage
                        (StringUtil.GetErrorMessage("ACK_User_Empty"));
                    txtbUser.Focus();
                }
            }
            return isValidDataPassed;
        }

        /// <summary>
        /// Handles OK button press event
        /// </summary>
        /// <param name="sender">Source for the event</param>
        /// <param name="e">Event parameters</param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The reason is checked before any login, so no credentials are sent while the shelve
            // request is still incomplete. In unshelve mode an empty reason is accepted.
            try
            {
                // Validate if reason is specified. The reason should be specified
                // before a shelve operation can go through.

                if (this.ShelveMode && string.IsNullOrWhiteSpace(txtReason.Text))
                {
                    // Show reason is Blank
                    MessageUtil.DisplayErrorDialog
                        (StringUtil.GetErrorMessage("SHELVE_REASON_EMPTY"));

                    MessageUtil.LogWarningMessage
                        (StringUtil.GetErrorMessage("SHELVE_REASON_EMPTY"));
                    txtReason.Focus();
                    // This keeps the form open, since btnOK's own DialogResult would otherwise
                    // close it after this handler returns.
                    m_bDialogOpen = true;
                    return;
                }

                if (SecuredMode == false)
                {
                    // perform the shelving operation
                    m_Reason = txtReason.Text;
                    // In shelve mode the text is a whole number from 1 to 12 after
                    // cbDuration_TextChanged, and in unshelve mode it is "0", so the conversion
                    // only sees plain digits.
                    m_Duration = Convert.ToDouble(cbDuration.Text);
                    m_bDialogOpen = false;
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // Performing Validation of the Data before Login(Validating with Security API)
                    if (ValidateControlsData())
                    {
                        // Performing Login
                        ELOGIN errorCode = ELOGIN.UNKNOWN;
                        string importantDetailsErrors = null;
                        string nonImportantDetailsErrors = string.Empty;
                        ISecurityToken securityToken = null;
                        string strUser = string.Empty;
                        bool bIsRetVal = false;
                        string strCredential = string.Empty;
                        string strInfo = string.Empty;
                        // -1 means no EAC check was made. Only a zero from
                        // CanPerformAckOrShelveOperationFromEAC is read as permission.
                        int canAcknowledge = -1;

                        if (this.IsSmartCardConfigured && !txtbDomain.Enabled && (m_nReadersCount > 0))
                        {
                            // Perform Login
                            if (m_SmartCardWrapper != null)
                            {
                                try
                                {
                                    // Get Credentials of selected user - i.e. User Certificate
                                    bIsRetVal = m_SmartCardWrapper.GetCredentialOfUserCertificate(m_strUserName, out strCredential, out strInfo);
                                    // If no credential is read for the selected certificate, no
                                    // login runs, and the failure test below sees a null token and
                                    // -1.
                                    if (bIsRetVal == true)
                                    {
                                        // Perform the login with Security API
                                        if ((INTOUCHSECMODE.eOS == AlarmClient.m_eIntouchSecMode) && (AlarmClient.GetViewerHandle() != IntPtr.Zero))
                                        {
                                            // For a smart card, the certificate name is passed as
                                            // the user, the PIN takes the password slot, and the
                                            // credential read from the card is the extra value.
                                            canAcknowledge = AlarmClient.CanPerformAckOrShelveOperationFromEAC
                                                (m_strUserName, /* strUser = domainname\username */
                                                "", /* strDomain = "" */
                                                txtbPassword.Text.ToString(), /* strPassword = pinnumber */
                                                true,/* isSmartCard = true */
                                                strCredential); /* strOLEValue = uniqueid */
                                        }
                                        else
                                        {
                                            securityToken = UserAuthenticator.SmartCardLogIn
                                                                ("", /* EnterpriseName = "" */
                                                                "", /* DomainName = "" */
                                                                m_strUserName, /* strUser = domainname\username */
                                                                strCredential, /* strOLEValue = uniqueid */
                                                                txtbPassword.Text, /* pinnumber */
                                                                out errorCode,
                                                                out importantDetailsErrors,
                                                                out nonImportantDetailsErrors);
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    MessageUtil.LogWarningMessage("Get Credential Of UserCertificate Error:" + ex.ToString());
                                    bIsRetVal = false;
                                }
                            }
                        }
                        else
                        {
                            // Use Password to Perform Login
                            strUser = txtbUser.Text;

                            // In case New Authentication mode, check whether there is any domain name
                            // if Domain textbox is Empty then login with the user name needs to be performed
                            // else Login with user name and domain name
                            if ((((EAUTHMODE.NEWSECNTAUTH == this.GalaxySecurityAuthenticateMode) ||
                                (EAUTHMODE.NEWSECLOCALAUTH == this.GalaxySecurityAuthenticateMode)) ||
                                (INTOUCHSECMODE.eOS == AlarmClient.m_eIntouchSecMode)))
                            {
                                // When the User Name has no \ (back slash), prefix the Domain
                                if ((txtbUser.Text.Contains(@"\") == false) && (txtbDomain.Text != string.Empty))
                                {
                                    // For example, user "op1" with domain "PLANT" is sent as
                                    // "PLANT\op1". A user text that already holds a backslash, or
                                    // an empty domain box, is sent unchanged.
                                    strUser = txtbDomain.Text + @"\" + txtbUser.Text;
                                }
                            }

                            // With a viewer handle and InTouch or OS security, the check goes
                            // through the EAC and only canAcknowledge is set. Otherwise the
                            // Security API returns the token.
                            if ((AlarmClient.GetViewerHandle() != IntPtr.Zero) && ((INTOUCHSECMODE.eInTouch == AlarmClient.m_eIntouchSecMode)
                                    || (INTOUCHSECMODE.eOS == AlarmClient.m_eIntouchSecMode)))
                            {
                                canAcknowledge = AlarmClient.CanPerformAckOrShelveOperationFromEAC
                                    (strUser, /* strUser = domainname\username */
                                    "", /* strDomain = "" */
                                    txtbPassword.Text.ToString(), /* strPassword  = passwwod */
                                    false, /* isSmartCard = false*/
                                    "");/* strOLEValue = unused*/
                            }
                            else
                            {
                                // Perform the login with Security API
                                securityToken = UserAuthenticator.ChangeLogin
                                                    ("", /* EnterpriseName = "" */
                                                    "", /* DomainName = "" */
                                                    strUser, /* strUser */
                                                    txtbPassword.Text, /* strPassword */
                                                    null,
                                                    null,
                                                    out errorCode,
                                                    out importantDetailsErrors);
                            }
                        }
                        // Login counts as successful when either path reports it: a non-null token
                        // from the Security API, or a zero from the EAC check. canAcknowledge
                        // starts at -1 and securityToken at null. A branch that never ran a login
                        // therefore ends in the failure message, whether there was no credential
                        // for the certificate, no wrapper, or a caught exception.
                        if (securityToken == null && canAcknowledge != 0 )
                        {
                            // Show Login Failed
                            MessageUtil.DisplayErrorDialog
                                (StringUtil.GetErrorMessage("ACK_Login_Fail"));

                            MessageUtil.LogWarningMessage
                                (StringUtil.GetErrorMessage("ACK_Login_Fail"));

                            // Setting Password Text values to empty
                            txtbPassword.Text = string.Empty;

                            // Setting Focus to Password text Focus
                            txtbPassword.Focus();
                            // As for a blank reason, the form stays open for another try, with the
                            // password box cleared.
                            m_bDialogOpen = true;
                        }
                        else
                        {
                            // At this point all validation is done, perform the shelving operation
                            m_Reason = txtReason.Text;
                            // Reason and duration are stored only after a successful login; on
                            // failure the previous values stay.
                            m_Duration = Convert.ToDouble(cbDuration.Text);

                            // Assigning Username And Domain values for Further Process
                            if (IsSmartCardConfigured == true)
                            {
                                // Getting UserName wheen User supplied
                                if (txtbDomain.Enabled == true || m_nReadersCount == 0)
                                {
                                    // On the smart card path (a reader found, the domain box
                                    // disabled) m_strUserName keeps the certificate picked in the list.
                                    m_strUserName = txtbUser.Text;
                                }

                                // Domain Name always assigned
                                m_strDomainName = txtbDomain.Text;
                                bIsRetVal = false;
                                if (m_SmartCardWrapper != null)
                                {
                                    // This releases the registration made in
                                    // RegisterWindowMessage. A failure is only logged and does not
                                    // stop the OK.
                                    bIsRetVal = m_SmartCardWrapper.ChangeSmartCardEventHandelState
                                    (this.Handle, m_ReleaseWindow);

                                    if (bIsRetVal == false)
                                    {
                                        MessageUtil.LogWarningMessage
                                        ("Change Smart Card Event Handle for Unregistering Error");
                                    }
                                }
                            }
                            else
                            {
                                // Splitting User Name and Domain if Currently Security is used
                                if ((strUser != string.Empty) && strUser.Contains(@"\"))
                                {
                                    // For example, "PLANT\op1" sets domain "PLANT" and user "op1".
                                    // A name with more than one backslash splits into more than
                                    // two parts, and both fields then keep their previous values.
                                    string[] userPart = strUser.Split(new char[] { '\\' });
                                    if (userPart.Length == 2)
                                    {
                                        // Assigning Domain name - After split
                                        m_strDomainName = userPart[0];

                                        // Assigning username - After split
                                        m_strUserName = userPart[1];
                                    }
                                }
                                else
                                {
                                    // Domain Name always assigned
                                    m_strDomainName = txtbDomain.Text;
                                    // When no domain was prefixed, the text boxes are stored as
                                    // typed.
                                    m_strUserName = txtbUser.Text;
                                }
                            }

                            m_bDialogOpen = false;

                            // Login Success
                            this.DialogResult = DialogResult.OK;
                        }
                    }
                    else
                    {
                        // ValidateControlsData has already shown its message. Focus moves to the
                        // password box and the form stays open.
                        txtbPassword.Focus();
                        m_bDialogOpen = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception during validation or login is reported to the caller as Cancel.
                MessageUtil.LogErrorMessage("btnOK_Click of Shelving Signature Dialog. Error: " + ex.ToString());
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Handles Cancel button press event
        /// </summary>
        /// <param name="sender">Source for the event</param>
        /// <param name="e">Event parameters</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (SecuredMode == false)
            {
                // Unsecured cancel clears the reason and duration, so a caller reading them after
                // Cancel gets an empty reason and 0. Secured cancel leaves them unchanged.
                m_Reason = string.Empty;
                m_Duration = 0;
                this.DialogResult = DialogResult.Cancel;
            }
            else
            {
                // Unregistering 
                if (IsSmartCardConfigured == true)
                {
                    try
                    {
                        bool bIsRetVal = false;
                        if (m_SmartCardWrapper != null)
                        {
                            bIsRetVal = m_SmartCardWrapper.ChangeSmartCardEventHandelState(this.Handle, m_ReleaseWindow);
                            if (bIsRetVal == false)
                            {
                                MessageUtil.LogWarningMessage("Change Smart Card Event Handle for Unregistering Error");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageUtil.LogErrorMessage("btnCancel_Click of ACK Signature Dialog. Error:" + ex.ToString());
                        // The return skips the explicit Cancel, but btnCancel's own DialogResult
                        // still closes the form as Cancel.
                        return;
                    }
                }
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// GetSmartCardDetails
        /// </summary>
        private void GetSmartCardDetails()
        {
            try
            {
                // Setting Error Message
                string strErrorMessage = string.Empty;

                // Number of Smart Card Readers
                int nnumberOfReaders = 0;

                // Clearing Certificate elements 
                // Bind Only the Values which are Valid - i.e. User Certificates
                if (m_CertificateArray != null)
                {
                    m_CertificateArray = null;
                }

                // Loading List of 
                if (m_SmartCardWrapper != null)
                {
                    // Get Readers Count
                    if (m_SmartCardWrapper.CheckConnectedSmartCardReaders(out nnumberOfReaders, out strErrorMessage) == true)
                    {
                        // The refreshed count also decides the smart card tests in
                        // ValidateControlsData and btnOK_Click.
                        m_nReadersCount = nnumberOfReaders;

                        if (nnumberOfReaders > 0)
                        {
                            // Get the All Certificates which are enrolled - only for User - i.e.which Certificlae has "Authentication"
                            if (m_SmartCardWrapper.GetAllCertificates(out m_CertificateArray, out strErrorMessage))
                            {
                                // Adding the Certificates to User Name list
                                if (m_CertificateArray != null)
                                {
                                    // Each entry is cast to string. A non-string entry throws, the
                                    // catch below logs it, and the list is left partly filled.
                                    foreach (string certificate in m_CertificateArray)
                                    {
                                        combUserList.Items.Add(certificate);
                                    }

                                    // Goes To Top Value
                                    if (combUserList.Items.Count > 1)
                                    {
                                        // ArrayList.Adapter wraps the combo's item collection
                                        // without copying it, so Sort orders the combo items in
                                        // place.
                                        ArrayList valueSortedList = ArrayList.Adapter(combUserList.Items);
                                        valueSortedList.Sort();
                                    }

                                    if (combUserList.Items.Count > 0)
                                    {
                                        // Selecting the first sorted entry raises
                                        // SelectedIndexChanged, which sets m_strUserName to that
                                        // certificate.
                                        combUserList.SelectedIndex = 0;
                                        m_comboIndex = 0;
                                    }
                                }
                                else
                                {
                                    // Show Message and Logging Message
                                    MessageUtil.LogWarningMessage
                                        (strErrorMessage);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Show Message and Logging Message
                        MessageUtil.DisplayErrorDialog
                            (StringUtil.GetErrorMessage("ACK_No_Smart_Card_Readers"));

                        MessageUtil.LogWarningMessage
                            (StringUtil.GetErrorMessage("ACK_No_Smart_Card_Readers"));
                    }
                }
            }
            catch (Exception ex)
            {
                MessageUtil.LogErrorMessage("GetSmartCardDetails error: " + ex.ToString());
            }
        }
        /// <summary>
        /// combUserList_SelectedIndexChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void combUserList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combUserList.Items.Count > 0)
            {
                // The chosen certificate text becomes the user passed to the smart card login.
                m_strUserName = combUserList.SelectedItem.ToString();
                m_comboIndex = (ushort)combUserList.SelectedIndex;
            }
        }

        /// <summary>
        /// ShelveCommentForm_FormClosing
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ShelveCommentForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // btnOK's DialogResult is OK and btnCancel's is Cancel, so either click closes the
            // form once its handler returns. A true m_bDialogOpen cancels that close, so the
            // operator can correct the input after a validation or login failure.
            e.Cancel = m_bDialogOpen;
            // This is cleared on every close attempt, so a block applies to one attempt only. The
            // next close by Cancel, Escape or the caption button goes through.
            m_bDialogOpen = false;
        }

        /// <summary>
        /// ShelveCommentForm_Shown
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void ShelveCommentForm_Shown(object sender, EventArgs e)
        {
            int nYPos = 0;
            if (this.ShelveMode == false)
            {
                // The duration row is hidden in unshelve mode, so everything below it moves up 40
                // pixels and the form shrinks by the same amount.
                nYPos = -40;
                m_Duration = 0;
                // This relies on cbDuration_TextChanged returning early outside shelve mode;
                // otherwise the "0" would be raised to "1".
                cbDuration.Text = "0";

                cbDuration.Visible = false;
                lblHours.Visible = false;
                lblDuration.Visible = false;

                this.Text = EAC.ShelveCommentForm_UnShelveTitle;
            }
            else
            {
                cbDuration.Visible = true;
                lblHours.Visible = true;
                lblDuration.Visible = true;

                // OK starts disabled in shelve mode and txtReason_TextChanged enables it once the
                // reason has non-whitespace text. In unshelve mode OK stays enabled, because that
                // handler only toggles it in shelve mode.
                btnOK.Enabled = false;
                // This title replaces the one set in the secured constructor, since Shown runs
                // after construction.
                this.Text = EAC.ShelveCommentForm_ShelveTitle;
            }

            if (SecuredMode == false)
            {
                // Unsecured mode uses fixed metrics instead of the designer's because the login
                // area below is hidden. The height is 151 with buttons at y 92, or 111 and 52 when
                // unshelving.
                this.Height = 151 + nYPos;

                btnOK.Location = new System.Drawing.Point(btnOK.Location.X, 92 + nYPos);
                btnCancel.Location = new System.Drawing.Point(btnCancel.Location.X, 92 + nYPos);

                txtReason.Location = new System.Drawing.Point(txtReason.Location.X, txtReason.Location.Y + nYPos);
                lblReason.Location = new System.Drawing.Point(lblReason.Location.X, lblReason.Location.Y + nYPos);

                // Visibility FALSE
                btnUsePassword.Visible = false;
                btnUseSmartCard.Visible = false;
                txtbDomain.Visible = false;
                txtbPassword.Visible = false;
                txtbUser.Visible = false;
                groupBox1.Visible = false;
                lblDomain.Visible = false;
                lblPassword.Visible = false;
                lblUser.Visible = false;
            }
            else
            {
                // Adjusting the size of the window
                this.Height = (this.Height) + nYPos;

                // Relocating OK Button and Cancel Button
                btnOK.Location = new System.Drawing.Point(btnOK.Location.X, btnOK.Location.Y + nYPos);
                // Secured mode keeps the designer layout, and every control below the duration row
                // moves by the same nYPos.
                btnCancel.Location = new System.Drawing.Point(btnCancel.Location.X, btnCancel.Location.Y + nYPos);

                // Relocating All 
                txtReason.Location = new System.Drawing.Point(txtReason.Location.X, txtReason.Location.Y + nYPos);
                lblReason.Location = new System.Drawing.Point(lblReason.Location.X, lblReason.Location.Y + nYPos);

                // Relocating Security Controls
                // Setting Domain,username,password values
                txtbDomain.Location = new System.Drawing.Point(txtbDomain.Location.X, txtbDomain.Location.Y + nYPos);
                txtbPassword.Location = new System.Drawing.Point(txtbPassword.Location.X, txtbPassword.Location.Y + nYPos);
                txtbUser.Location = new System.Drawing.Point(txtbUser.Location.X, txtbUser.Location.Y + nYPos);

                groupBox1.Location = new System.Drawing.Point(groupBox1.Location.X, groupBox1.Location.Y + nYPos);

                lblDomain.Location = new System.Drawing.Point(lblDomain.Location.X, lblDomain.Location.Y + nYPos);
                lblPassword.Location = new System.Drawing.Point(lblPassword.Location.X, lblPassword.Location.Y + nYPos);
                lblUser.Location = new System.Drawing.Point(lblUser.Location.X, lblUser.Location.Y + nYPos);

                // Combo List
                combUserList.Location = new System.Drawing.Point(combUserList.Location.X, combUserList.Location.Y + nYPos);

                // This is the smart card path test also used in ValidateControlsData and
                // btnOK_Click. It requires smart card selected, the domain box disabled by
                // LayoutForSmartCardConfigured, and at least one reader counted.
                if (this.IsSmartCardConfigured && !txtbDomain.Enabled && (m_nReadersCount > 0))
                {
                    // Getting All Smart Card Details
                    this.GetSmartCardDetails();
                    // Setting to Remember Username
                    if ((this.LoggedUserName != string.Empty) && (this.DomainName != string.Empty))
                    {
                        if (combUserList.Items.Count > 0)
                        {
                            StringComparer stringCompare = StringComparer.OrdinalIgnoreCase;
                            int itemIndex = -1;
                            foreach (string userItem in combUserList.Items)
                            {
                                string[] userPart = userItem.Split(new char[] { '\\' });
                                if (userPart.Length == 2)
                                {
                                    if (stringCompare.Compare(this.DomainName, userPart[0]) == 0)
                                    {
                                        if (stringCompare.Compare(this.LoggedUserName, userPart[1]) == 0)
                                        {
                                            ++itemIndex;
                                            break;
                                        }
                                    }
                                }
                                ++itemIndex;
                            }
                            if (-1 != itemIndex)
                            {
                                // Setting Current Selected index for User Name
                                combUserList.SelectedIndex = itemIndex;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// txtbUser_TextChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        private void txtbUser_TextChanged(object sender, EventArgs e)
        {
            // Only the password layout uses this box for login, so changes are ignored while smart
            // card is selected.
            if (this.IsSmartCardConfigured == false)
            {
                // Checking if Character '\' is available
                // When it is Available .. based on authetncitaion mode disable domain.

                string userName = txtbUser.Text;
                // A backslash means the domain is typed into the username. New-security modes
                // accept that form and lock the domain box; other modes show an error on each such
                // change.
                if (userName.Contains(@"\") == true)
                {
                    // Disable the textbox, when authentication mode is New Security Model. 
                    if ((EAUTHMODE.NEWSECLOCALAUTH == this.GalaxySecurityAuthenticateMode) || (EAUTHMODE.NEWSECNTAUTH == this.GalaxySecurityAuthenticateMode))
                    {
                        txtbDomain.Enabled = false;
                    }
                    else
                    {
                        MessageUtil.DisplayErrorDialog("Invalid character in configured authentication mode");
                        txtbUser.Focus();

                    }
                }
                else
                {
                    // When Authentication Mode is Default..Domain is Read only in case default authentication mode.
                    if (EAUTHMODE.SECURITYGALAXYAUTH != this.GalaxySecurityAuthenticateMode)
                    {
                        // Without a backslash the domain box is reopened, except under Galaxy
                        // authentication, where it stays read-only.
                        txtbDomain.Enabled = true;
                    }
                }
            }
        }
        #endregion
        #region SmartCard Magic
        /// <summary>
        /// RegisterWindowMessage for All Change
        /// </summary>
        private void RegisterWindowMessage()
        {
            // Smart Card Error _String
            string strError = string.Empty;
            try
            {
                // Getting Window Message Id for Smart card Change
                m_SmartCardRegMessageId = Win32.RegisterWindowMessage("Smartcard.Insert.Or.Remove");
                // A zero id means registration failed; the smart card event handler is then not
                // registered either.
                if (m_SmartCardRegMessageId == 0)
                {
                    MessageUtil.LogWarningMessage("Unable to Register Smart Card Window Message");
                    return;
                }
                else
                {
                    // Handling Registration 
                    try
                    {
                        IntPtr wmHwnd = System.IntPtr.Zero;
                        // Reading Handle creates the window handle if it does not exist yet, so
                        // this works when called from the constructor before the form is shown.
                        wmHwnd = this.Handle;
                        bool bIsRetVal = false;
                        bIsRetVal = m_SmartCardWrapper.ChangeSmartCardEventHandelState(wmHwnd, m_RegisterWindow);
                        if (bIsRetVal == false)
                        {
                            MessageUtil.LogWarningMessage("Change Smart Card Event Handle State Error");
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageUtil.LogWarningMessage(ex.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                MessageUtil.LogWarningMessage(ex.ToString());
            }
        }

        /// <summary>
        /// WndProc
        /// </summary>
        /// <param name="m">m</param>
        protected override void WndProc(ref Message m)
        {
            // For Registering Window Message of smartcard
            if (SecuredMode == false)
            {
                // Unsecured forms do no smart card handling and pass every message straight
                // through.
                base.WndProc(ref m);
            }
            else
            {
                // Card notifications arrive as the registered message. LParam 0 removes, 1 adds
                // and 2 clears a certificate entry, and WParam points to the certificate name.
                // Every message, handled or not, is still passed to base.WndProc.
                if ((m.Msg == (int)m_SmartCardRegMessageId))
                {
                    // Getting InsertORRemove 
                    switch ((int)m.LParam)
                    {
                        // Remove
                        case 0:
                            StringComparer stringCompare = StringComparer.OrdinalIgnoreCase;
                            string smartuser = System.Runtime.InteropServices.Marshal.PtrToStringAuto(m.WParam);
                            // Remove into Arraylist
                            foreach (string strItem in combUserList.Items)
                            {
                                if (stringCompare.Compare(smartuser, strItem) == 0)
                                {
                                    combUserList.Enabled = false;
                                    combUserList.Items.Remove(strItem);
                                    combUserList.Invalidate();
                                    combUserList.Enabled = true;
                                    // The break is required: removing from Items while the foreach
                                    // enumerates it would make the enumerator throw on the next
                                    // step.
                                    break;
                                }
                            }
                            break;

                        // Insert
                        case 1:
                            string s = System.Runtime.InteropServices.Marshal.PtrToStringAuto(m.WParam);

                            // Add into Arraylist
                            combUserList.Items.Add(s);
                            if (combUserList.Items.Count > 0)
                            {
                                // After an insert the first entry is selected, which need not be
                                // the card just added.
                                combUserList.SelectedIndex = 0;
                                m_comboIndex = 0;
                            }
                            break;

                        // Reset
                        case 2:

                            // Clear ArrayList
                            combUserList.Items.Clear();
                            break;
                        // no default
                    }
                }
                // Getting IntPtr value of Smart Card and Marshal And retreiving.
                base.WndProc(ref m);
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Update the initial comment message.
        /// </summary>
        /// <param name="comment">comment to use as default</param>
        internal void UpdateComment(string comment)
        {
            txtReason.Text = comment;
            txtReason.Enabled = true;
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ShelveCommentForm));
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtReason = new System.Windows.Forms.TextBox();
            this.lblReason = new System.Windows.Forms.Label();
            this.cbDuration = new System.Windows.Forms.ComboBox();
            this.lblDuration = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnUseSmartCard = new System.Windows.Forms.Button();
            this.btnUsePassword = new System.Windows.Forms.Button();
            this.combUserList = new System.Windows.Forms.ComboBox();
            this.txtbPassword = new System.Windows.Forms.TextBox();
            this.txtbDomain = new System.Windows.Forms.TextBox();
            this.txtbUser = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblDomain = new System.Windows.Forms.Label();
            this.lblUser = new System.Windows.Forms.Label();
            this.lblHours = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            // Mono raises FormClosing as soon as the button sets the DialogResult, before btnOK_Click can
            // keep the form open after a failed check; there only btnOK_Click closes the form.
            this.btnOK.DialogResult = Type.GetType("Mono.Runtime") == null ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.None;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtReason
            // 
            resources.ApplyResources(this.txtReason, "txtReason");
            this.txtReason.Name = "txtReason";
            this.txtReason.TextChanged += new System.EventHandler(this.txtReason_TextChanged);
            this.txtReason.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtReason_KeyDown);
            this.txtReason.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtReason_KeyPress);
            // 
            // lblReason
            // 
            resources.ApplyResources(this.lblReason, "lblReason");
            this.lblReason.Name = "lblReason";
            // 
            // cbDuration
            // 
            this.cbDuration.FormattingEnabled = true;
            resources.ApplyResources(this.cbDuration, "cbDuration");
            this.cbDuration.Name = "cbDuration";
            this.cbDuration.TextChanged += new System.EventHandler(this.cbDuration_TextChanged);
            // 
            // lblDuration
            // 
            resources.ApplyResources(this.lblDuration, "lblDuration");
            this.lblDuration.Name = "lblDuration";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.btnUseSmartCard);
            this.groupBox1.Controls.Add(this.btnUsePassword);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // btnUseSmartCard
            // 
            resources.ApplyResources(this.btnUseSmartCard, "btnUseSmartCard");
            this.btnUseSmartCard.Image = Resources.smartcard_disabled;
            this.btnUseSmartCard.Name = "btnUseSmartCard";
            this.btnUseSmartCard.UseVisualStyleBackColor = true;
            this.btnUseSmartCard.Click += new System.EventHandler(this.btnUseSmartCard_Click);
            // 
            // btnUsePassword
            // 
            this.btnUsePassword.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnUsePassword, "btnUsePassword");
            this.btnUsePassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.btnUsePassword.Image = Resources.Generic_Person_Logon_Disabled;
            this.btnUsePassword.Name = "btnUsePassword";
            this.btnUsePassword.UseVisualStyleBackColor = false;
            this.btnUsePassword.Click += new System.EventHandler(this.btnUsePassword_Click);
            // 
            // combUserList
            // 
            this.combUserList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.combUserList.FormattingEnabled = true;
            resources.ApplyResources(this.combUserList, "combUserList");
            this.combUserList.Name = "combUserList";
            this.combUserList.SelectedIndexChanged += new System.EventHandler(this.combUserList_SelectedIndexChanged);
            // 
            // txtbPassword
            // 
            resources.ApplyResources(this.txtbPassword, "txtbPassword");
            this.txtbPassword.Name = "txtbPassword";
            // 
            // txtbDomain
            // 
            resources.ApplyResources(this.txtbDomain, "txtbDomain");
            this.txtbDomain.Name = "txtbDomain";
            // 
            // txtbUser
            // 
            resources.ApplyResources(this.txtbUser, "txtbUser");
            this.txtbUser.Name = "txtbUser";
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // lblDomain
            // 
            resources.ApplyResources(this.lblDomain, "lblDomain");
            this.lblDomain.Name = "lblDomain";
            // 
            // lblUser
            // 
            resources.ApplyResources(this.lblUser, "lblUser");
            this.lblUser.Name = "lblUser";
            // 
            // lblHours
            // 
            resources.ApplyResources(this.lblHours, "lblHours");
            this.lblHours.Name = "lblHours";
            // 
            // ShelveCommentForm
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.combUserList);
            this.Controls.Add(this.txtbPassword);
            this.Controls.Add(this.txtbDomain);
            this.Controls.Add(this.txtbUser);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblDomain);
            this.Controls.Add(this.lblUser);
            this.Controls.Add(this.lblDuration);
            this.Controls.Add(this.cbDuration);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtReason);
            this.Controls.Add(this.lblReason);
            this.Controls.Add(this.lblHours);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShelveCommentForm";
            this.ShowIcon = false;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ShelveCommentForm_FormClosing);
            this.Shown += new System.EventHandler(this.ShelveCommentForm_Shown);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
