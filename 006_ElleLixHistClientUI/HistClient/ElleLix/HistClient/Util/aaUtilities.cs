using System;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace ElleLix.HistClient.Util
{
    /// <summary>
    /// Helpers of the client's forms: images, numeric fields, error messages, data export and the
    /// product's names and folders.
    /// </summary>
    public static class aaUtilities
    {
        private const int SM_TABLETPC = 86;

        [DllImport("user32.dll")]
        private static extern int GetSystemMetrics(int index);

        /// <summary>The text shown for a missing (null) value.</summary>
        public static string NullText
        {
            get { return "NULL"; }
        }

        public static string GetCompanyName()
        {
            return ((AssemblyCompanyAttribute)Attribute.GetCustomAttribute(typeof(aaUtilities).Assembly,
                typeof(AssemblyCompanyAttribute))).Company;
        }

        public static string GetProductName()
        {
            return ((AssemblyProductAttribute)Attribute.GetCustomAttribute(typeof(aaUtilities).Assembly,
                typeof(AssemblyProductAttribute))).Product;
        }

        /// <summary>The folder the product's assemblies are installed in.</summary>
        public static string GetInstallFolder()
        {
            return Path.GetDirectoryName(typeof(aaUtilities).Assembly.Location);
        }

        /// <summary>True on a Tablet PC edition of the system (pen input).</summary>
        public static bool IsTabletPCOS()
        {
            try
            {
                return GetSystemMetrics(SM_TABLETPC) != 0;
            }
            catch (Exception ex)
            {
                // No user32 (not Windows): no tablet.
                ElleLix.Diagnostics.Logger.LogTrace("IsTabletPCOS: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The image strip embedded in a loaded assembly under the first name, or else the second,
        /// cut into square images of the strip's height. Empty when neither is found.
        /// </summary>
        public static ImageList GetImageList(string resourceName, string alternateResourceName)
        {
            ImageList list = new ImageList();
            list.ColorDepth = ColorDepth.Depth32Bit;
            foreach (string name in new[] { resourceName, alternateResourceName })
            {
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    if (assembly.IsDynamic || Array.IndexOf(assembly.GetManifestResourceNames(), name) < 0)
                    {
                        continue;
                    }
                    using (Stream stream = assembly.GetManifestResourceStream(name))
                    {
                        Bitmap strip = new Bitmap(stream);
                        list.ImageSize = new Size(strip.Height, strip.Height);
                        list.Images.AddStrip(strip);
                    }
                    return list;
                }
            }
            ElleLix.Diagnostics.Logger.LogWarning("GetImageList: no resource " + resourceName);
            return list;
        }

        /// <summary>The control drawn into a bitmap of the given size.</summary>
        public static Bitmap GetControlBitmap(Control control, Size size)
        {
            Bitmap bitmap = new Bitmap(size.Width, size.Height);
            if (Type.GetType("Mono.Runtime") == null)
            {
                control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, size));
                return bitmap;
            }
            // Mono's DrawToBitmap paints the control alone, without its child controls: paint the
            // control and each child at its place.
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                PaintWithChildren(control, graphics, Point.Empty);
            }
            return bitmap;
        }

        private static void PaintWithChildren(Control control, Graphics graphics, Point at)
        {
            GraphicsState state = graphics.Save();
            graphics.TranslateTransform(at.X, at.Y);
            graphics.IntersectClip(new Rectangle(Point.Empty, control.Size));
            PaintEventArgs args = new PaintEventArgs(graphics, new Rectangle(Point.Empty, control.Size));
            foreach (string paint in new[] { "OnPaintBackground", "OnPaint" })
            {
                typeof(Control).GetMethod(paint, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { args });
            }
            graphics.Restore(state);
            for (int i = control.Controls.Count - 1; i >= 0; i--)
            {
                Control child = control.Controls[i];
                if (child.Visible)
                {
                    PaintWithChildren(child, graphics, new Point(at.X + child.Left, at.Y + child.Top));
                }
            }
        }

        /// <summary>
        /// Captures the window into a picture and opens it in the system's image editor, where the
        /// user can draw on it.
        /// </summary>
        public static void AnnotateWindow(IntPtr handle)
        {
            Control control = Control.FromHandle(handle);
            if (control == null)
            {
                return;
            }
            string fileName = Path.Combine(Path.GetTempPath(), "Annotation " + DateTime.Now.ToString("yyyyMMdd HHmmss", CultureInfo.InvariantCulture) + ".png");
            using (Bitmap bitmap = GetControlBitmap(control, control.Size))
            {
                bitmap.Save(fileName, ImageFormat.Png);
            }
            try
            {
                Process.Start(new ProcessStartInfo(fileName) { Verb = "edit", UseShellExecute = true });
            }
            catch (Exception ex)
            {
                ShowErrorMessage(control, ex.Message, fileName);
            }
        }

        /// <summary>Stops (false) or resumes (true) redrawing the control while it is filled.</summary>
        public static void EnableRedraw(IntPtr handle, bool enable)
        {
            Control control = Control.FromHandle(handle);
            ListView listView = control as ListView;
            if (listView != null)
            {
                if (enable)
                {
                    listView.EndUpdate();
                }
                else
                {
                    listView.BeginUpdate();
                }
            }
            else if (control != null)
            {
                if (enable)
                {
                    control.ResumeLayout();
                    control.Invalidate(true);
                }
                else
                {
                    control.SuspendLayout();
                }
            }
        }

        /// <summary>
        /// Makes every numeric field below the control select its text on entry and take only
        /// digits, signs and separators.
        /// </summary>
        public static void HookNumericUpDown(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                NumericUpDown numeric = control as NumericUpDown;
                if (numeric != null)
                {
                    numeric.Enter += NumericEnter;
                    numeric.KeyPress += NumericKeyPress;
                }
                HookNumericUpDown(control);
            }
        }

        /// <summary>
        /// Checks the typed text of every numeric field below the control against its limits.
        /// True when one fails: the message is shown and the field gets the focus.
        /// </summary>
        public static bool CheckNumericLimits(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                NumericUpDown numeric = control as NumericUpDown;
                if (numeric != null)
                {
                    decimal value;
                    if (!decimal.TryParse(numeric.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value)
                        || value < numeric.Minimum || value > numeric.Maximum)
                    {
                        ShowErrorMessage(numeric.FindForm(), string.Format(CultureInfo.CurrentCulture,
                            "Enter a number from {0} to {1}.", numeric.Minimum, numeric.Maximum), numeric.Text);
                        numeric.Focus();
                        numeric.Select(0, numeric.Text.Length);
                        return true;
                    }
                }
                else if (CheckNumericLimits(control))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>Shows an error; details (the value or exception at fault), if any, follow the message.</summary>
        public static void ShowErrorMessage(IWin32Window owner, string message, object details)
        {
            string text = details == null ? message : message + Environment.NewLine + Environment.NewLine + details;
            aaSandBox.MessageBox(owner, text, GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static bool ValidateImage(string fileName)
        {
            string fullPath;
            return ValidateImage(fileName, false, out fullPath);
        }

        /// <summary>
        /// Whether the file exists and holds an image; fullPath is its full path (null when it
        /// does not validate). With showErrors a failure is also shown to the user.
        /// </summary>
        public static bool ValidateImage(string fileName, bool showErrors, out string fullPath)
        {
            fullPath = null;
            string error;
            try
            {
                string path = Path.GetFullPath(fileName);
                if (!File.Exists(path))
                {
                    error = "The image file does not exist.";
                }
                else
                {
                    using (Image.FromFile(path))
                    {
                    }
                    fullPath = path;
                    return true;
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
            }
            if (showErrors)
            {
                ShowErrorMessage(null, error, fileName);
            }
            return false;
        }

        /// <summary>An empty box, or one naming a valid image; otherwise the box gets the focus.</summary>
        public static bool ValidateImageFile(TextBox textBox)
        {
            string fileName = textBox.Text.Trim();
            string fullPath;
            if (fileName.Length == 0 || ValidateImage(fileName, true, out fullPath))
            {
                return true;
            }
            textBox.Focus();
            textBox.SelectAll();
            return false;
        }

        /// <summary>Asks for a file name and saves the view there (see the overload).</summary>
        public static bool SaveDataView(DataView view, aaTimeZone timeZone)
        {
            string fileName = "";
            if (aaSandBox.ChooseSaveFileName("CSV (*.csv)|*.csv|Text (*.txt)|*.txt", 1, null, ref fileName) != DialogResult.OK)
            {
                return false;
            }
            return SaveDataView(view, timeZone, fileName);
        }

        /// <summary>
        /// Saves the view as comma separated values (the culture's list separator) with a header
        /// of column captions. UTC times are written in the given zone, missing values as
        /// <see cref="NullText"/>. False, after telling the user, if the file cannot be written.
        /// </summary>
        public static bool SaveDataView(DataView view, aaTimeZone timeZone, string fileName)
        {
            string separator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            try
            {
                using (StreamWriter writer = new StreamWriter(fileName, false, Encoding.UTF8))
                {
                    StringBuilder line = new StringBuilder();
                    foreach (DataColumn column in view.Table.Columns)
                    {
                        AppendValue(line, separator, column.Caption);
                    }
                    writer.WriteLine(line);
                    foreach (DataRowView row in view)
                    {
                        line.Length = 0;
                        foreach (DataColumn column in view.Table.Columns)
                        {
                            object value = row[column.ColumnName];
                            string text = value is DBNull ? NullText
                                : value is DateTime ? aaFormatUtilities.FormatToMillisecondPrecision(timeZone.FromUtc((DateTime)value))
                                : Convert.ToString(value, CultureInfo.CurrentCulture);
                            AppendValue(line, separator, text);
                        }
                        writer.WriteLine(line);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                ElleLix.Diagnostics.Logger.LogError("SaveDataView: " + ex);
                ShowErrorMessage(null, ex.Message, fileName);
                return false;
            }
        }

        private static void AppendValue(StringBuilder line, string separator, string value)
        {
            if (line.Length > 0)
            {
                line.Append(separator);
            }
            line.Append(value.IndexOf(separator, StringComparison.Ordinal) >= 0 || value.IndexOf('"') >= 0
                ? aaCSVParser.WrapInDoubleQuotes(value) : value);
        }

        private static void NumericEnter(object sender, EventArgs e)
        {
            NumericUpDown numeric = (NumericUpDown)sender;
            numeric.Select(0, numeric.Text.Length);
        }

        private static void NumericKeyPress(object sender, KeyPressEventArgs e)
        {
            NumberFormatInfo format = CultureInfo.CurrentCulture.NumberFormat;
            string c = e.KeyChar.ToString();
            e.Handled = !(char.IsDigit(e.KeyChar) || char.IsControl(e.KeyChar) || c == format.NegativeSign
                || c == format.NumberDecimalSeparator || c == format.NumberGroupSeparator);
        }
    }
}
