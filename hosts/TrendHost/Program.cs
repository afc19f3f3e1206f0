using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace TrendHost
{
    /// <summary>
    /// TrendHost [--rt] [--hours N] [--data FILE] [TAG ...]: the trend chart over the last N hours
    /// (default 24) of the samples file (default samples.csv beside the program) for the tags
    /// given (default all); --rt starts the chart in real-time mode.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            bool realTime = false;
            double hours = 24;
            string dataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples.csv");
            List<string> tags = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--rt")
                {
                    realTime = true;
                }
                else if (args[i] == "--hours" && i + 1 < args.Length)
                {
                    hours = double.Parse(args[++i], CultureInfo.InvariantCulture);
                }
                else if (args[i] == "--data" && i + 1 < args.Length)
                {
                    dataFile = args[++i];
                }
                else
                {
                    tags.Add(args[i]);
                }
            }
            Application.EnableVisualStyles();
            using (TrendHostForm form = new TrendHostForm(dataFile, tags.ToArray(), TimeSpan.FromHours(hours), realTime))
            {
                form.FormClosing += delegate { form.Chart.AppIsQuitting = true; };
                form.Menu = TrendHostMenu.Create(form.Chart);
                Application.Run(form);
            }
        }
    }
}
