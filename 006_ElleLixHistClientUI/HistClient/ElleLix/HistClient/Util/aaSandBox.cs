/*
 * Wraps the font, open-file, save-file, print and message-box dialogs in static methods that
 * return the DialogResult and pass the user's choice back through ref or out parameters. Each
 * dialog is created and disposed within a single call. A caller's ref value changes only when the
 * user answers OK, so a cancelled dialog leaves the font or file name as it was.
 */
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// The common dialogs and message boxes, opened on behalf of a control that may run with
    /// restricted permissions inside its host.
    /// </summary>
    public static class aaSandBox
    {
        public static DialogResult ChooseFont(ref Font font)
        {
            using (FontDialog dialog = new FontDialog())
            {
                // A null font leaves the dialog on its own default font instead of preselecting
                // one.
                if (font != null)
                {
                    dialog.Font = font;
                }
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // The font is replaced only on OK; Cancel returns with the caller's font
                    // untouched.
                    font = dialog.Font;
                }
                return result;
            }
        }

        public static DialogResult ChooseOpenFileName(string filter, int filterIndex, bool multiSelect,
            ref string fileName, out string[] fileNames)
        {
            // Passing null for the initial directory means the full overload never sets
            // InitialDirectory, so the dialog picks its own starting folder.
            return ChooseOpenFileName(filter, filterIndex, multiSelect, null, ref fileName, out fileNames);
        }

        /// <summary>
        /// Shows the open dialog. On OK, fileName is the (first) chosen file and fileNames all of
        /// them; otherwise fileName is kept and fileNames is empty.
        /// </summary>
        public static DialogResult ChooseOpenFileName(string filter, int filterIndex, bool multiSelect,
            string initialDirectory, ref string fileName, out string[] fileNames)
        {
            // Assigned before the dialog opens, so on Cancel the out parameter holds an empty
            // array rather than null.
            fileNames = new string[0];
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = filter;
                dialog.FilterIndex = filterIndex;
                dialog.Multiselect = multiSelect;
                dialog.FileName = fileName;
                if (!string.IsNullOrEmpty(initialDirectory))
                {
                    dialog.InitialDirectory = initialDirectory;
                }
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    fileName = dialog.FileName;
                    // With multiSelect false, FileNames holds just the one chosen file, the same
                    // as FileName.
                    fileNames = dialog.FileNames;
                }
                return result;
            }
        }

        public static DialogResult ChooseSaveFileName(string filter, int filterIndex, string initialDirectory,
            ref string fileName)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = filter;
                dialog.FilterIndex = filterIndex;
                dialog.FileName = fileName;
                if (!string.IsNullOrEmpty(initialDirectory))
                {
                    dialog.InitialDirectory = initialDirectory;
                }
                DialogResult result = dialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Set only on OK; Cancel keeps the name the caller passed in.
                    fileName = dialog.FileName;
                }
                return result;
            }
        }

        public static DialogResult MessageBox(IWin32Window owner, string text, string caption,
            MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // A null owner uses the overload without one, so the box is not tied to any window.
            if (owner == null)
            {
                return System.Windows.Forms.MessageBox.Show(text, caption, buttons, icon);
            }
            return System.Windows.Forms.MessageBox.Show(owner, text, caption, buttons, icon);
        }

        /// <summary>Shows the print dialog for the document; OK means print.</summary>
        public static DialogResult Print(PrintDocument document)
        {
            using (PrintDialog dialog = new PrintDialog())
            {
                dialog.Document = document;
                // Asks for the newer style of print dialog instead of the older one.
                dialog.UseEXDialog = true;
                return dialog.ShowDialog();
            }
        }
    }
}
