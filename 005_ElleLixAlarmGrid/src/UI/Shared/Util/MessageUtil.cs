using System.Windows.Forms;
using ElleLix.AlarmGrid.Common.Log;
using ElleLix.AlarmGrid.Common.Util;

namespace ElleLix.AlarmGrid.UI.Shared.Util
{
    /// <summary>
    /// Class defines the message utility
    /// </summary>
    public class MessageUtil
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public MessageUtil()
        {
        }

        /// <summary>
        /// The message is logged before the box is shown, so the entry is written even if the user
        /// leaves the modal box open. Asterisk is the information icon.
        /// </summary>
        public static void DisplayInfoMessage(string message)
        {
            LogInfoMessage(message);
            MessageBox.Show(message, StringUtil.GetLocalizationString("Info"),
                MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        public static void DisplayErrorMessage(string message)
        {
            LogErrorMessage(message);
            MessageBox.Show(message, StringUtil.GetLocalizationString("Error"),
              MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Shows the same box as DisplayErrorMessage but logs nothing.
        /// </summary>
        public static void DisplayErrorDialog(string message)
        {
           
            MessageBox.Show(message, StringUtil.GetLocalizationString("Error"),
              MessageBoxButtons.OK, MessageBoxIcon.Error);

        }

        /// <summary>
        /// Thin static wrappers over ArchestrA.Diagnostics.Logger, passing the message unchanged.
        /// </summary>
        public static void LogWarningMessage(string message)
        {
            ArchestrA.Diagnostics.Logger.LogWarning(message);
        }

        public static void LogErrorMessage(string message)
        {
            ArchestrA.Diagnostics.Logger.LogError(message);
        }

        public static void LogInfoMessage(string message)
        {
            ArchestrA.Diagnostics.Logger.LogInfo(message);

        }

        public static void LogTraceMessage(string message)
        {
            ArchestrA.Diagnostics.Logger.LogTrace(message);
        }
        /// <summary>
        /// The cookie is passed through unchanged to LogCustom.
        /// </summary>
        public static void LogCustom(int cookie, string message)
        {
            ArchestrA.Diagnostics.Logger.LogCustom(cookie, message);
        }
        /// <summary>
        /// This method display warning message for the user. 
        /// This method also logs the warning message into a log file.
        /// </summary>
        /// <param name="message">Warning message</param>
        public static void DisplayWarningMessage(string message)
        {

            // Warnings are logged through Logger.GetLog() rather than
            // ArchestrA.Diagnostics.Logger, which the other Display methods use.
            Logger.GetLog().Warn(message);

            MessageBox.Show(message, StringUtil.GetLocalizationString("Warning"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// This method display warning message for the user. 
        /// This method also logs the warning message into a log file.
        /// </summary>
        /// <param name="owner">Window that owns this message box</param>
        /// <param name="message">Warning message</param>
        public static void DisplayWarningMessage(IWin32Window owner, string message)
        {
            Logger.GetLog().Warn(message);

            // Passing the owner keeps the box in front of that window and tied to it. The overload
            // without an owner does not.
            MessageBox.Show(owner, message, StringUtil.GetLocalizationString("Warning"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// This method display a yes/no question to the user.
        /// </summary>
        /// <param name="message">Message box text</param>
        /// <param name="caption">Message box caption</param>
        /// <returns>DialogResult user's response</returns>
        public static DialogResult DisplayYesNoMessage(string message, string caption)
        {
            // Returns DialogResult.Yes or DialogResult.No. Nothing is logged and the caption is
            // used as given, not localized.
            return MessageBox.Show(message, caption, MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
        }

        /// <summary>
        /// This method display a yes/no question to the user.
        /// </summary>
        /// <param name="owner">Window that owns this message box</param>
        /// <param name="message">Message box text</param>
        /// <param name="caption">Message box caption</param>
        /// <returns>DialogResult user's response</returns>
        public static DialogResult DisplayYesNoMessage(IWin32Window owner,
            string message, string caption)
        {
            return MessageBox.Show(owner, message, caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// This method display a yes/no/cancel question to the user.
        /// </summary>
        /// <param name="message">Message box text</param>
        /// <param name="caption">Message box caption</param>
        /// <returns>DialogResult user's response</returns>
        public static DialogResult DisplayYesNoCancelMessage(string message,
            string caption)
        {
            // Closing the box with the window's close button returns Cancel, the same as pressing
            // Cancel.
            return MessageBox.Show(message, caption, MessageBoxButtons.YesNoCancel,
                MessageBoxIcon.Question);
        }

        /// <summary>
        /// This method display a yes/no/cancel question to the user.
        /// </summary>
        /// <param name="owner">Window that owns this message box</param>
        /// <param name="message">Message box text</param>
        /// <param name="caption">Message box caption</param>
        /// <returns>DialogResult user's response</returns>
        public static DialogResult DisplayYesNoCancelMessage(IWin32Window owner,
            string message, string caption)
        {
            return MessageBox.Show(owner, message, caption,
                MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// This method display a simple message to the user.
        /// </summary>
        /// <param name="message">Message box text</param>
        /// <param name="caption">Message box caption</param>
        /// <returns>DialogResult user's response</returns>
        public static DialogResult DisplaySimpleMessage(string message,
            string caption)
        {
            // Only an OK button is shown, so the result is OK. Nothing is logged.
            return MessageBox.Show(message, caption, MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// This method display a simple message to the user.
        /// </summary>
        /// <param name="owner">Window that owns this message box</param>
        /// <param name="message">Message box text</param>
        /// <param name="caption">Message box caption</param>
        /// <returns>DialogResult user's response</returns>
        public static DialogResult DisplaySimpleMessage(IWin32Window owner,
            string message, string caption)
        {
            return MessageBox.Show(owner, message, caption, MessageBoxButtons.OK,
                MessageBoxIcon.Exclamation);
        }

        /// <summary>
        /// This method display error message for the user. 
        /// </summary>
        /// <param name="message">Error message</param>
        public static void ShowErrorMessage(string message)
        {
            // Behaves the same as DisplayErrorDialog. Neither method logs.
            MessageBox.Show(message, StringUtil.GetLocalizationString("Error"),
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// This method display warning message for the user. 
        /// </summary>
        /// <param name="message">Warning message</param>
        public static void ShowWarningMessage(string message)
        {
            // Unlike DisplayWarningMessage, this shows the warning without logging it.
            MessageBox.Show(message, StringUtil.GetLocalizationString("Warning"),
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
