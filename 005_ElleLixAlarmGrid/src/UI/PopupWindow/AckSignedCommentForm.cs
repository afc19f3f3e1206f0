/*
 * Collects an acknowledgement comment plus a signature, either a user name and password or a
 * smart-card certificate and PIN, and ends with DialogResult.OK only after those credentials pass
 * a check. The constructor picks the layout: with smart cards configured it sets up
 * SmartCardWrapper, registers the window for card insert and remove messages, and shows the
 * certificate layout only when at least one reader is found. UserName, DomainName, LoggedUserName
 * and IsUserLogged feed the layout and Shown logic, so they matter only if set before those run.
 * On Shown the certificate list is loaded and matched to the logged-in user, and WndProc keeps
 * that list current as cards change. OK validates the fields, authenticates through AlarmClient's
 * ack check or the ArchestrA UserAuthenticator, then writes Comment, UserName and DomainName back;
 * m_bDialogOpen and FormClosing together keep the dialog open after a failed attempt.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using ElleLix.AlarmGrid.UI.CommonControl;
using ElleLix.AlarmGrid.Logic.AlarmManager;
using System.Runtime.InteropServices;
using ElleLix.AlarmGrid.UI.Grid;
using ElleLix.AlarmGrid.UI.Action;
using Security = ArchestrA.Security;
using ElleLix.AlarmGrid.Common.Util;
using ElleLix.AlarmGrid.UI.Shared.Util;
namespace ElleLix.AlarmGrid.UI.PopupWindow
{
   /// <summary>
   /// Modal signature dialog. Which input path is active is never stored directly: it is inferred
   /// from IsSmartCardConfigured, whether the domain box is enabled, and the reader count, so any
   /// layout change must keep those three consistent.
   /// </summary>
   public class AckSignedCommentForm : Form
   {
      #region Data members
      private Label lblComment;
      private Label lblUser;
      private Label lblDomain;
      private Label lblPassword;
      private TextBox txtbComment;
      private TextBox txtbUser;
      private TextBox txtbDomain;
      private TextBox txtbPassword;
      private Button btnOK;
      private Button btnCancel;
      private ComboBox combUserList;
      private Button btnUsePassword;
      private Button btnUseSmartCard;
      private GroupBox groupBox1;
      private Label label1;
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Current input mode. The constructor sets it, and the two mode buttons flip it; it backs
      /// IsSmartCardConfigured.
      /// </summary>
      private bool m_bIsSmartCard = false;

      private string m_strComment = string.Empty;
      private string m_strUserName = string.Empty;
      private string m_strDomainName = string.Empty;
      /// <summary>
      /// Certificate strings from the last GetSmartCardDetails call; it is reset to null before
      /// each fetch.
      /// </summary>
      private object[] m_CertificateArray = null;
      private object[] m_CredentialsArray = null;
      private ushort m_comboIndex = ((ushort)0);
      /// <summary>
      /// State values passed to ChangeSmartCardEventHandelState: 1 registers this window for card
      /// events and 0 releases it.
      /// </summary>
      private const int m_RegisterWindow = 1;
      private const int m_ReleaseWindow = 0;
      /// <summary>
      /// One-shot veto for FormClosing. btnOK_Click sets it after a failed or invalid attempt so
      /// the close started by the OK button's DialogResult is cancelled once.
      /// </summary>
      private bool m_bDialogOpen = false;
      /// <summary>
      /// Number of readers found. Zero forces the password layout and the password branch in
      /// validation and login, even when smart cards are configured.
      /// </summary>
      private int m_nReadersCount = 0;
      /// <summary>
      /// Stays null when smart cards are not configured; every use checks for null first.
      /// </summary>
      private SmartCardWrapper m_SmartCardWrapper = null;
      private string m_LoggedUserName = string.Empty;
      private bool m_IsUserLoggedIn = false;
      /// <summary>
      /// Created lazily by UserAuthenticator, and only on the ChangeLogin or SmartCardLogIn paths.
      /// </summary>
      private Security.UserAuthenticatorClass m_userAuthClass = null;
      /// <summary>
      /// Fixed by the overloaded constructor. The parameterless constructor leaves it at
      /// default(EAUTHMODE).
      /// </summary>
      private Security.EAUTHMODE m_eACKAuthenticateMode = default(Security.EAUTHMODE);
      /// <summary>
      /// Id returned by the Win32 RegisterWindowMessage call. WndProc compares incoming messages
      /// against it, and it stays 0 if registration did not happen or failed.
      /// </summary>
      private uint m_SmartCardRegMessageId = 0;
      #endregion

      /// <summary>
      /// Constructor method.
      /// </summary>
      public AckSignedCommentForm()
      {
         // Designer-only setup: no smart-card initialization, m_bIsSmartCard stays false, and the
         // authentication mode stays at its default.
         InitializeComponent();
      }

      /// <summary>
      /// Overloaded Constructor method.
      /// </summary>
      public AckSignedCommentForm(bool bIsSmartCard, bool bMultipleAlarmsSelect, Security.EAUTHMODE securityMode)
      {
         InitializeComponent();
         
         // Layout is suspended so that the smart-card or password layout switch below is applied
         // in one pass.
         this.SuspendLayout();
         m_bIsSmartCard = bIsSmartCard;
         string strErrorMessage = string.Empty;
         // Reader setup runs in this order: wrapper, window registration, reader init, reader
         // count. The count is left at 0 when any step fails or throws.
         if (IsSmartCardConfigured)
         {
            try
            {
               m_SmartCardWrapper = new SmartCardWrapper();
               if (m_SmartCardWrapper != null)
               {
                  // Reads this.Handle, so the window handle is created here, before the form is
                  // shown, which lets card messages arrive early.
                  RegisterWindowMessage();
                  if (m_SmartCardWrapper.InitSmartCardReader(out strErrorMessage))
                  {
                     if (m_SmartCardWrapper.CheckConnectedSmartCardReaders(out m_nReadersCount, out strErrorMessage))
                     {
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
               MessageUtil.LogErrorMessage("AckSignedCommentForm of ACK Signature Dialog. Error:" + ex.ToString());
            }
            // Fallback for a configured but unusable card setup. IsUserLogged is still false at
            // this point, so the user and domain boxes are cleared.
            if (m_nReadersCount == 0)
            {
               LayoutForUsePasswordConfigured();
            }
         }
         // The title key depends only on whether several alarms are being acknowledged.
         if (bMultipleAlarmsSelect)
         {
            this.Text = StringUtil.GetErrorMessage("ACK_ALARMS");
         }
         else
         {
            this.Text = StringUtil.GetErrorMessage("ACK_ALARM");
         }
         // Windows security and InTouch security mode take no separate domain entry, so the box
         // starts disabled. The DomainName setter and txtbUser_TextChanged may change this again
         // later.
         if (securityMode == Security.EAUTHMODE.eWindows || AlarmClient.m_eIntouchSecMode == INTOUCHSECMODE.eInTouch)
         {
            txtbDomain.Enabled = false;
         }
         // Stored last. GalaxySecurityAuthenticateMode reads this value, so code that runs earlier
         // in this constructor sees the default mode.
         m_eACKAuthenticateMode = securityMode;
         this.ResumeLayout(false);

      }
      /// <summary>
      /// IsUserLogged
      /// Determines whether a user is logged in or not
      /// </summary>
      public bool IsUserLogged
      {
         // Read by LayoutForUsePasswordConfigured to decide whether to prefill the logged-in user.
         get { return m_IsUserLoggedIn; }
         set { this.m_IsUserLoggedIn = value; }
      }

      /// <summary>
      /// UserAuthenticator
      /// Gets the UserAuthClass
      /// </summary>
      private Security.UserAuthenticatorClass UserAuthenticator
      {
         get
         {
            // Created on first use and reused for every later login attempt from this dialog.
            if (m_userAuthClass == null)
            {
               m_userAuthClass = new Security.UserAuthenticatorClass();
            }
            return m_userAuthClass;
         }
      }

      /// <summary>
      /// GalaxySecurityAuthenticateMode
      /// Gets the currently used authentication mode
      /// </summary>
      private Security.EAUTHMODE GalaxySecurityAuthenticateMode
      {
         get { return this.m_eACKAuthenticateMode; }
      }
      /// <summary>
      /// Property to get Comment
      /// </summary>
      public string Comment
      {
         get { return m_strComment; }
         set
         {
            // Setting a comment from outside locks the comment box. UpdateComment is the path that
            // unlocks it again.
            m_strComment = value;
            txtbComment.Text = m_strComment;
            txtbComment.Enabled = false;
         }
      }
      /// <summary>
      /// Property to set\Get User name
      /// </summary>
      public string UserName
      {
         get { return m_strUserName; }
         set
         {
            // The same field also holds the selected certificate on the smart-card path, because
            // combUserList_SelectedIndexChanged overwrites it.
            m_strUserName = value;
            txtbUser.Text = m_strUserName;
         }
      }

      /// <summary>
      /// LoggedUserName
      /// Gets and Sets the SignedInUser
      /// </summary>
      public string LoggedUserName
      {
         // Used both to prefill the password layout and, in the Shown handler, to preselect a
         // matching certificate.
         set { this.m_LoggedUserName = value; }
         get { return this.m_LoggedUserName; }
      }

      /// <summary>
      /// Property to set\Get Domain name
      /// </summary>
      public string DomainName
      {
         get { return m_strDomainName; }
         set
         {
            m_strDomainName = value;
            // Ordinal case-insensitive match: "archestra" or "ARCHESTRA" becomes "ArchestrA", and
            // any other value is upper-cased, so "corp" becomes "CORP".
            StringComparer comp = StringComparer.OrdinalIgnoreCase;
            if (0 == comp.Compare(m_strDomainName, "archestra"))
            {
               m_strDomainName = "ArchestrA";
            }
            else
            {
               m_strDomainName = m_strDomainName.ToUpper();
            }
            txtbDomain.Text = m_strDomainName;
            // The enabled state is decided only from the reader count and
            // GalaxySecurityAuthenticateMode. A domain box disabled by the constructor for InTouch
            // mode is therefore enabled again here unless the mode is eWindows.
            if (IsSmartCardConfigured && (m_nReadersCount > 0))
            {
               txtbDomain.Enabled = false;
            }
            else
            {
               if (GalaxySecurityAuthenticateMode == Security.EAUTHMODE.eWindows)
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
      /// Property if Smart Card is configured
      /// </summary>
      public bool IsSmartCardConfigured
      {
         get { return m_bIsSmartCard; }
      }

      /// <summary>
      /// LayoutForSmartCardConfigured
      /// </summary>
      private void LayoutForSmartCardConfigured()
      {
         // Disabling the domain box is what the rest of the form reads as "smart-card path active"
         // (see ValidateControlsData and btnOK_Click). The domain is fixed to "ArchestrA" and
         // hidden.
         txtbUser.Enabled = false;
         txtbUser.Visible = false;
         btnUseSmartCard.Image = Properties.Resources.smartcard_disabled;
         btnUseSmartCard.Enabled = false;
         lblUser.Text = "Certificate";
         lblPassword.Text = "PIN";
         combUserList.Visible = true;
         combUserList.Enabled = true;
         btnUsePassword.Visible = true;
         btnUsePassword.Enabled = true;
         btnUsePassword.Image = Properties.Resources.Generic_Person_Logon;
         txtbDomain.Text = "ArchestrA";
         txtbDomain.Enabled = false;
         txtbDomain.Visible = false;
         lblDomain.Visible = false;
         // The password box is reused for the PIN, so it is cleared whenever the layout changes.
         txtbPassword.Clear();
      }

      /// <summary>
      /// LayoutForUsePasswordConfigured
      /// </summary>
      private void LayoutForUsePasswordConfigured()
      {
         // Mirror of LayoutForSmartCardConfigured: it enables the domain box, which switches
         // validation and login to the password branch.
         combUserList.Enabled = false;
         combUserList.Visible = false;
         btnUsePassword.Image = Properties.Resources.Generic_Person_Logon_Disabled;
         btnUsePassword.Enabled = false;
         lblPassword.Text = "Password";
         lblUser.Text = "Username";
         txtbUser.Visible = true;
         txtbUser.Enabled = true;
         btnUseSmartCard.Visible = true;
         btnUseSmartCard.Enabled = true;
         btnUseSmartCard.Image = Properties.Resources.smartcard;
         txtbDomain.Visible = true;
         txtbDomain.Enabled = true;
         lblDomain.Visible = true;
         txtbPassword.Clear();
         // Prefills from DomainName and LoggedUserName only when a user is logged in; otherwise
         // both boxes start empty.
         if (this.IsUserLogged)
         {
            txtbDomain.Text = DomainName;
            txtbUser.Clear();
            txtbUser.Text = LoggedUserName;
         }
         else
         {
            txtbDomain.Clear();
            txtbUser.Clear();
         }
      }
      /// <summary>
      /// Event handler for User choose use smart card.
      /// </summary>
      private void btnUseSmartCard_Click(object sender, EventArgs e)
      {
         this.SuspendLayout();
         // Only the layout changes here. The certificate list is filled on Shown and by WndProc,
         // and the smart-card branch still needs a reader count above zero.
         m_bIsSmartCard = true;
         LayoutForSmartCardConfigured();
         this.ResumeLayout(false);
         this.Invalidate();
      }
      /// <summary>
      /// Event handler for User choose use password.
      /// </summary>
      private void btnUsePassword_Click(object sender, EventArgs e)
      {
         this.SuspendLayout();
         // Clearing the flag makes txtbUser_TextChanged apply its domain rules again.
         m_bIsSmartCard = false;
         LayoutForUsePasswordConfigured();
         this.ResumeLayout(false);
         this.Invalidate();
      }
      /// <summary>
      /// ValidateControlsData
      /// Validates the data
      /// </summary>      
      /// <returns>result</returns>
      private bool ValidateControlsData()
      {
         bool result = true;
         // Smart-card branch: a certificate must exist in the combo. Password branch: only the
         // user name is required, and only when its box is enabled; an empty password is not
         // rejected here.
         if (IsSmartCardConfigured && !txtbDomain.Enabled && (m_nReadersCount > 0))
         {
            if (combUserList.Items.Count == 0)
            {
               result = false;
               MessageUtil.DisplayErrorDialog(StringUtil.GetErrorMessage("ACK_User_Empty"));
               MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("ACK_No_Smart_Card"));
               combUserList.Focus();
            }
         }
         else
         {
            if (txtbUser.Enabled)
            {
               if (txtbUser.Text == string.Empty)
               {
                  result = false;
                  MessageUtil.DisplayErrorDialog(StringUtil.GetErrorMessage("ACK_User_Empty"));
                  MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("ACK_User_Empty"));
                  txtbUser.Focus();
               }
            }
         }
         return result;
      }
      /// <summary>
      /// Event handler for OK button.
      /// </summary>
      private void btnOK_Click(object sender, EventArgs e)
      {
         try
         {
            // Every failure below sets m_bDialogOpen, so the FormClosing started by the OK
            // button's DialogResult is vetoed and the user can retry.
            if (ValidateControlsData())
            {
               Security.ELOGIN eLoginResult = Security.ELOGIN.eINCORRECTLOGIN;
               string errorMsg = null;
               string additionalMsg = string.Empty;
               Security.ISecurityToken SecurityTokenResult = null;
               string strLoginName = string.Empty;
               bool bGetCredentialsSuccess = false;
               string strUserNameTemp = string.Empty;
               string strCertificateTemp = string.Empty;
               // Starts at -1 so that success requires either a 0 from the AlarmClient check or a
               // non-null token from UserAuthenticator.
               int nAckValidationResult = -1;
               if (IsSmartCardConfigured && !txtbDomain.Enabled && (m_nReadersCount > 0))
               {
                  if (m_SmartCardWrapper != null)
                  {
                     try
                     {
                        // m_strUserName holds the certificate chosen in the combo. The resolved
                        // user name comes back in strUserNameTemp and is passed to both login
                        // calls, with the password box acting as the PIN.
                        bGetCredentialsSuccess = m_SmartCardWrapper.GetCredentialOfUserCertificate(m_strUserName,
                                                                  out strUserNameTemp, out strCertificateTemp);
                        if (bGetCredentialsSuccess)
                        {
                           //If the secure mode is OS and a viewer window is available then we go with OS based validation
                           if (INTOUCHSECMODE.eOS == AlarmClient.m_eIntouchSecMode && AlarmClient.GetViewerHandle() != IntPtr.Zero)
                           {
                              nAckValidationResult = AlarmClient.CanPerformAckOrShelveOperationFromEAC(m_strUserName, "", txtbPassword.Text.ToString(), true, strUserNameTemp);
                           }
                           else
                           {
                              SecurityTokenResult = UserAuthenticator.SmartCardLogIn("", "", m_strUserName, strUserNameTemp,
                                                    txtbPassword.Text, out eLoginResult, out errorMsg, out additionalMsg);
                           }
                        }
                     }
                     catch (System.Exception ex_)
                     {
                        MessageUtil.LogWarningMessage("Get Credential Of UserCertificate Error:" + ex_.ToString());
                        // A failed credential lookup leaves both result variables unset, so the
                        // check below reports a login failure.
                        bGetCredentialsSuccess = false;
                     }
                  }
               }
               else
               {
                  strLoginName = txtbUser.Text;
                  // Group, MX access and OS modes expect a domain-qualified name. For example,
                  // user "operator" with domain "CORP" becomes "CORP\operator". A name that
                  // already contains a backslash, or an empty domain box, is used unchanged.
                  if ((Security.EAUTHMODE.eOSGroup == GalaxySecurityAuthenticateMode) ||
                      (Security.EAUTHMODE.eMXAccess == GalaxySecurityAuthenticateMode) || 
                      (INTOUCHSECMODE.eOS == AlarmClient.m_eIntouchSecMode))
                  {
                     if (!(txtbUser.Text.Contains("\\")) && (txtbDomain.Text != ""))
                     {
                        strLoginName = txtbDomain.Text + "\\" + txtbUser.Text;
                     }
                  }
                  // InTouch and OS security modes validate through AlarmClient and return an int
                  // result. Every other mode asks UserAuthenticator for a security token.
                  if((AlarmClient.m_eIntouchSecMode == INTOUCHSECMODE.eInTouch || AlarmClient.m_eIntouchSecMode == INTOUCHSECMODE.eOS))
                  {
                     nAckValidationResult = AlarmClient.CanPerformAckOrShelveOperationFromEAC(strLoginName, "", txtbPassword.Text.ToString(),false, "");
                  }
                  else
                  {
                     SecurityTokenResult = UserAuthenticator.ChangeLogin("", "", strLoginName, txtbPassword.Text,
                                           null, null, out eLoginResult, out errorMsg);
                  }
               }
               // Success means either a token or a validation result of 0. On failure only the
               // password is cleared, and the user and domain are kept for the retry.
               if (SecurityTokenResult == null && nAckValidationResult != 0)
               {
                  MessageUtil.DisplayErrorDialog(StringUtil.GetErrorMessage("ACK_Login_Fail"));
                  MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("ACK_Login_Fail"));
                  txtbPassword.Text = string.Empty;
                  txtbPassword.Focus();
                  m_bDialogOpen = true;
               }
               else
               {
                  m_strComment = txtbComment.Text;
                  // In smart-card configuration the user name is only taken from the text box when
                  // the password path was used (domain box enabled or no reader found). Otherwise it
                  // keeps the certificate picked in the combo.
                  if (IsSmartCardConfigured)
                  {
                     // The domain is stored even when the box is hidden; in the smart-card layout
                     // it holds "ArchestrA".
                     if (txtbDomain.Enabled || m_nReadersCount == 0)
                     {
                        m_strUserName = txtbUser.Text;
                     }
                     m_strDomainName = txtbDomain.Text;
                     bGetCredentialsSuccess = false;
                     if (m_SmartCardWrapper != null)
                     {
                        // After a successful smart-card or fallback login, the window is released
                        // from card event delivery before the dialog closes.
                        bGetCredentialsSuccess = m_SmartCardWrapper.ChangeSmartCardEventHandelState(this.Handle, m_ReleaseWindow);
                        if (!bGetCredentialsSuccess)
                        {
                           MessageUtil.LogWarningMessage("Change Smart Card Event Handle for Unregistering Error");
                        }
                     }
                  }
                  else
                  {
                     // A qualified name such as "CORP\operator" is split back into domain "CORP"
                     // and user "operator". A name with more than one backslash splits into more
                     // than two parts and leaves both fields as they were.
                     if (strLoginName != string.Empty && strLoginName.Contains("\\"))
                     {
                        string[] strWindowsLogin = strLoginName.Split('\\');
                        if (strWindowsLogin.Length == 2)
                        {
                           this.m_strDomainName = strWindowsLogin[0];
                           this.m_strUserName = strWindowsLogin[1];
                        }
                     }
                     else
                     {
                        m_strDomainName = txtbDomain.Text;
                        m_strUserName = txtbUser.Text;
                     }
                  }
                  // Clears the veto so that the close triggered by DialogResult goes through.
                  m_bDialogOpen = false;
                  DialogResult = DialogResult.OK;
               }
            }
            else
            {
               txtbPassword.Focus();
               m_bDialogOpen = true;
            }
         }
         catch (System.Exception ex_)
         {
            MessageUtil.LogErrorMessage("btnOK_Click of ACK Signature Dialog. Error: " + ex_.ToString());
            // Any unexpected exception ends the dialog as cancelled rather than leaving it open.
            DialogResult = DialogResult.Cancel;
         }
      }      
      /// <summary>
      /// Event handler for Cancel button.
      /// </summary>
      private void btnCancel_Click(object sender, EventArgs e)
      {
         // Releases card event delivery for this window before closing. If the release throws, the
         // method returns without setting DialogResult here, and the button's own designer
         // DialogResult still applies.
         if (IsSmartCardConfigured)
         {
            try
            {
               bool bUnregister = false;
               if (m_SmartCardWrapper != null)
               {
                  bUnregister = m_SmartCardWrapper.ChangeSmartCardEventHandelState(this.Handle, m_ReleaseWindow);
                  if (!bUnregister)
                  {
                     MessageUtil.LogWarningMessage("Change Smart Card Event Handle for Unregistering Error");
                  }
               }
            }
            catch (System.Exception ex_)
            {
               MessageUtil.LogErrorMessage("btnCancel_Click of ACK Signature Dialog. Error:" + ex_.ToString());
               return;
            }
         }
         DialogResult = DialogResult.Cancel;         
      }

      /// <summary>
      /// Gets Smart Card details.
      /// </summary>
      private void GetSmartCardDetails()
      {
         try
         {
            string strErrorDesc = string.Empty;
            int readersCount = 0;
            // Reader check, then certificate fetch. The reader count is refreshed as a side
            // effect, so a later validation sees the current count.
            if (m_CertificateArray != null)
            {
               m_CertificateArray = null;
            }
            if (m_SmartCardWrapper != null)
            {
            if (m_SmartCardWrapper.CheckConnectedSmartCardReaders(out readersCount, out strErrorDesc))
            {
               m_nReadersCount = readersCount;
               if (readersCount > 0)
               {
                  bool bGetCertificatesSuccess = m_SmartCardWrapper.GetAllCertificates(out m_CertificateArray, out strErrorDesc);
                  if (bGetCertificatesSuccess)
                  {
                     if (m_CertificateArray != null)
                     {
                        foreach (string Cert in m_CertificateArray)
                        {
                           combUserList.Items.Add(Cert);
                        }
                        //It is obvious that some readers may have no certificate in it, though there are readers avaialble at system.
                        //So sorting should be applied only on available number of certificates
                        if (combUserList.Items.Count > 1)
                        {
                           // ArrayList.Adapter wraps the combo's item collection, so Sort reorders
                           // the combo items in place without copying them.
                           ArrayList UserList = ArrayList.Adapter(combUserList.Items);
                           UserList.Sort();
                        }

                        if (combUserList.Items.Count > 0)
                        {
                           // Selecting the first item raises SelectedIndexChanged, which copies
                           // that certificate into m_strUserName.
                           combUserList.SelectedIndex = 0;
                           m_comboIndex = 0;
                        }
                     }
                     else
                     {
                        MessageUtil.LogWarningMessage(strErrorDesc);
                     }
                  }
               }
            }
            else //No readers found
            {
               // This branch runs when the reader check itself fails. A successful check that
               // finds zero readers shows no dialog.
               MessageUtil.DisplayErrorDialog(StringUtil.GetErrorMessage("ACK_No_Smart_Card_Readers"));
               MessageUtil.LogWarningMessage(StringUtil.GetErrorMessage("ACK_No_Smart_Card_Readers"));
            }
         }
         }
         catch (System.Exception ex_)
         {
            MessageUtil.LogErrorMessage("GetSmartCardDetails error: " + ex_.ToString());
         }
      }

      /// <summary>
      /// Event handler to handle index changed on combo box.
      /// </summary>
      private void combUserList_SelectedIndexChanged(object sender, EventArgs e)
      {
         if (combUserList.Items.Count > 0)
         {
            // The selected certificate string becomes the user name that btnOK_Click passes to
            // GetCredentialOfUserCertificate.
            m_strUserName = combUserList.SelectedItem.ToString();
            m_comboIndex = (ushort)combUserList.SelectedIndex;
         }
      }

      /// <summary>
      /// Event handler to handle form close event to maintain this in dialog.
      /// </summary>
      private void AckSignedCommentForm_FormClosing(object sender, FormClosingEventArgs e)
      {
         // Cancels this close only when btnOK_Click asked for it, then resets the flag so the next
         // close attempt goes through.
         e.Cancel = m_bDialogOpen;
         m_bDialogOpen = false;
      }

      /// <summary>
      /// Event handler to handle show event of form.
      /// </summary>
      private void AckSignedCommentForm_Shown(object sender, EventArgs e)
      {
         // Certificates are loaded only when the smart-card path is active at the moment the form
         // is first shown.
         if (IsSmartCardConfigured && !txtbDomain.Enabled && (m_nReadersCount > 0))
         {
            GetSmartCardDetails();
            if (this.LoggedUserName != string.Empty && this.DomainName != string.Empty)
            {
               if (combUserList.Items.Count > 0)
               {
                  StringComparer strComp = StringComparer.OrdinalIgnoreCase;
                  int comboItemPosition = -1;
                  bool bMatchFound = false;
                  foreach (string comboUser in combUserList.Items)
                  {
                     string[] userDetails = comboUser.Split('\\');
                     if (userDetails.Length == 2)
                     {
                        if (strComp.Compare(this.DomainName, userDetails[0]) == 0)
                        {
                           if (strComp.Compare(this.LoggedUserName, userDetails[1]) == 0)
                           {
                              comboItemPosition++;
                              bMatchFound = true;
                              break;
                           }
                        }
                     }
                     comboItemPosition++;
                  }
                  if (bMatchFound && comboItemPosition != -1)
                  {
                     combUserList.SelectedIndex = comboItemPosition;
                  }
               }
            }
         }
      }
      /// <summary>
      /// txtbUser_TextChanged
      /// </summary>      
      private void txtbUser_TextChanged(object sender, EventArgs e)
      {
         // Runs on every keystroke, and only in password mode.
         if (!IsSmartCardConfigured)
         {
            string loginName = txtbUser.Text;
            if (loginName.Contains("\\"))
            {
               // A backslash means the domain was typed inline, so the separate domain box is
               // disabled for group and MX access modes. In other modes an error dialog appears on
               // each keystroke until the backslash is removed.
               if ((Security.EAUTHMODE.eOSGroup == GalaxySecurityAuthenticateMode) ||
                   (Security.EAUTHMODE.eMXAccess == GalaxySecurityAuthenticateMode))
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
               // Without a backslash the domain box is re-enabled, except in Windows mode or
               // InTouch security mode where it stays as it is.
               if ((Security.EAUTHMODE.eWindows != GalaxySecurityAuthenticateMode) && AlarmClient.m_eIntouchSecMode != INTOUCHSECMODE.eInTouch)
               {
                  txtbDomain.Enabled = true;
               }
            }
         }
      }

      /// <summary>
      /// Register the window for message handling
      /// </summary>
      private void RegisterWindowMessage()
      {
         string strErrorDesc = string.Empty;
         try
         {
            // A registered message id is system-wide and nonzero on success. Window messages with
            // this id are what WndProc handles as card events.
            m_SmartCardRegMessageId = Win32.RegisterWindowMessage("Smartcard.Insert.Or.Remove");
            if (m_SmartCardRegMessageId == 0)
            {
               MessageUtil.LogWarningMessage("Unable to Register Smart Card Window Message");
            }
            else
            {
               try
               {
                  IntPtr hWnd = IntPtr.Zero;
                  hWnd = this.Handle;
                  bool bDone = false;
                  // Registration uses state 1. btnOK_Click and btnCancel_Click later release it
                  // with state 0.
                  bDone = m_SmartCardWrapper.ChangeSmartCardEventHandelState(hWnd, m_RegisterWindow);
                  if (!bDone)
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
         catch (Exception Ex)
         {
            MessageUtil.LogWarningMessage(Ex.ToString());
         }
      }

      /// <summary>
      /// Overriding default winproc to get our custom window messages from pcsc handler
      /// </summary>
      protected override void WndProc(ref Message m)
      {
         // LParam carries the event kind: 0 removes, 1 adds and 2 clears. For kinds 0 and 1,
         // WParam points to the certificate string.
         if (m.Msg == (int)m_SmartCardRegMessageId)
         {
            int connectionDetails = (int)m.LParam;
            switch (connectionDetails)
            {
               case 0:
                  {
                     StringComparer strComparer = StringComparer.OrdinalIgnoreCase;
                     string userName = Marshal.PtrToStringAuto(m.WParam);
                     // Matching is case-insensitive. The loop breaks right after Remove, so it
                     // never continues enumerating a collection it has just changed.
                     foreach (string User in combUserList.Items)
                     {
                        if (0 == strComparer.Compare(userName,User))
                        {
                           combUserList.Enabled = false;
                           combUserList.Items.Remove(User);
                           combUserList.Invalidate();
                           combUserList.Enabled = true;
                           break;
                        }
                     }
                     break;
                  }
               case 1:
                  {
                     string userName = Marshal.PtrToStringAuto(m.WParam);
                     // A newly added certificate does not keep the current selection, because the
                     // first item is selected again.
                     combUserList.Items.Add(userName);
                     if (combUserList.Items.Count > 0)
                     {
                        combUserList.SelectedIndex = 0;
                        m_comboIndex = 0;
                     }
                     break;
                  }
               case 2:
                  {
                     combUserList.Items.Clear();
                     break;
                  }
            }
         }
         // Every message, including card events, still goes to the base window procedure.
         base.WndProc(ref m);
      }
      /// <summary>
      /// Counterpart of the Comment setter: it replaces the text and leaves the comment box
      /// editable.
      /// </summary>
      internal void UpdateComment(string comment)
      {
         txtbComment.Text = comment;
         txtbComment.Enabled = true;
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // components holds designer-created components. The controls themselves are disposed by
         // base.Dispose through the form's control collection.
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Designer layout: OK and Cancel are the form's Accept and Cancel buttons, the form is a
      /// fixed, top-most dialog, and the Shown, FormClosing, TextChanged, SelectedIndexChanged and
      /// button Click handlers are wired up here.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AckSignedCommentForm));
         this.lblComment = new System.Windows.Forms.Label();
         this.lblUser = new System.Windows.Forms.Label();
         this.lblDomain = new System.Windows.Forms.Label();
         this.lblPassword = new System.Windows.Forms.Label();
         this.txtbComment = new System.Windows.Forms.TextBox();
         this.txtbUser = new System.Windows.Forms.TextBox();
         this.txtbDomain = new System.Windows.Forms.TextBox();
         this.txtbPassword = new System.Windows.Forms.TextBox();
         this.btnOK = new System.Windows.Forms.Button();
         this.btnCancel = new System.Windows.Forms.Button();
         this.combUserList = new System.Windows.Forms.ComboBox();
         this.btnUsePassword = new System.Windows.Forms.Button();
         this.btnUseSmartCard = new System.Windows.Forms.Button();
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.label1 = new System.Windows.Forms.Label();
         this.groupBox1.SuspendLayout();
         this.SuspendLayout();
         // 
         // lblComment
         // 
         resources.ApplyResources(this.lblComment, "lblComment");
         this.lblComment.Name = "lblComment";
         // 
         // lblUser
         // 
         resources.ApplyResources(this.lblUser, "lblUser");
         this.lblUser.Name = "lblUser";
         // 
         // lblDomain
         // 
         resources.ApplyResources(this.lblDomain, "lblDomain");
         this.lblDomain.Name = "lblDomain";
         // 
         // lblPassword
         // 
         resources.ApplyResources(this.lblPassword, "lblPassword");
         this.lblPassword.Name = "lblPassword";
         // 
         // txtbComment
         // 
         resources.ApplyResources(this.txtbComment, "txtbComment");
         this.txtbComment.Name = "txtbComment";
         // 
         // txtbUser
         // 
         resources.ApplyResources(this.txtbUser, "txtbUser");
         this.txtbUser.Name = "txtbUser";
         this.txtbUser.TextChanged += new System.EventHandler(this.txtbUser_TextChanged);
         // 
         // txtbDomain
         // 
         resources.ApplyResources(this.txtbDomain, "txtbDomain");
         this.txtbDomain.Name = "txtbDomain";
         // 
         // txtbPassword
         // 
         resources.ApplyResources(this.txtbPassword, "txtbPassword");
         this.txtbPassword.Name = "txtbPassword";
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
         // btnCancel
         // 
         this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         resources.ApplyResources(this.btnCancel, "btnCancel");
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.UseVisualStyleBackColor = true;
         this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
         // 
         // combUserList
         // 
         this.combUserList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.combUserList.FormattingEnabled = true;
         resources.ApplyResources(this.combUserList, "combUserList");
         this.combUserList.Name = "combUserList";
         this.combUserList.SelectedIndexChanged += new System.EventHandler(this.combUserList_SelectedIndexChanged);
         // 
         // btnUsePassword
         // 
         this.btnUsePassword.BackColor = System.Drawing.SystemColors.Control;
         resources.ApplyResources(this.btnUsePassword, "btnUsePassword");
         this.btnUsePassword.ForeColor = System.Drawing.SystemColors.ControlText;
         this.btnUsePassword.Image = Properties.Resources.Generic_Person_Logon_Disabled;
         this.btnUsePassword.Name = "btnUsePassword";
         this.btnUsePassword.UseVisualStyleBackColor = false;
         this.btnUsePassword.Click += new System.EventHandler(this.btnUsePassword_Click);
         // 
         // btnUseSmartCard
         // 
         resources.ApplyResources(this.btnUseSmartCard, "btnUseSmartCard");
         this.btnUseSmartCard.Image = Properties.Resources.smartcard_disabled;
         this.btnUseSmartCard.Name = "btnUseSmartCard";
         this.btnUseSmartCard.UseVisualStyleBackColor = true;
         this.btnUseSmartCard.Click += new System.EventHandler(this.btnUseSmartCard_Click);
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
         // AckSignedCommentForm
         // 
         this.AcceptButton = this.btnOK;
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.CancelButton = this.btnCancel;
         this.Controls.Add(this.groupBox1);
         this.Controls.Add(this.combUserList);
         this.Controls.Add(this.btnCancel);
         this.Controls.Add(this.btnOK);
         this.Controls.Add(this.txtbPassword);
         this.Controls.Add(this.txtbDomain);
         this.Controls.Add(this.txtbUser);
         this.Controls.Add(this.txtbComment);
         this.Controls.Add(this.lblPassword);
         this.Controls.Add(this.lblDomain);
         this.Controls.Add(this.lblUser);
         this.Controls.Add(this.lblComment);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "AckSignedCommentForm";
         this.ShowIcon = false;
         this.TopMost = true;
         this.Shown += new System.EventHandler(this.AckSignedCommentForm_Shown);
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AckSignedCommentForm_FormClosing);
         this.groupBox1.ResumeLayout(false);
         this.groupBox1.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();
      }
      #endregion
   }
}
