// Start of 001: does the object editor's part for aaComboTextBox and no more.
// Usage: ComboTextBoxHost.exe [data file]   (default: editor.txt beside the program)
using System;
using System.IO;
using System.Windows.Forms;

namespace ComboTextBoxHost
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string dataFile = args.Length > 0 ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "editor.txt");
            Application.EnableVisualStyles();
            Application.Run(new EditorHostForm(dataFile));
        }
    }
}
