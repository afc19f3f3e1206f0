using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace TrendHost
{
    /// <summary>
    /// TrendHost [--rt] [--hours N] [--data FILE] [--user U --password P] [TAG ...]: the trend chart
    /// over the last N hours (default 24) of the samples file (default samples.csv beside the program)
    /// for the tags given (default all); --rt starts the chart in real-time mode. The server logs on
    /// to the historian's database with the login given, else the one in App.config.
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
            string user = ConfigurationManager.AppSettings["TrendHost.User"];
            string password = ConfigurationManager.AppSettings["TrendHost.Password"];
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
                else if (args[i] == "--user" && i + 1 < args.Length)
                {
                    user = args[++i];
                }
                else if (args[i] == "--password" && i + 1 < args.Length)
                {
                    password = args[++i];
                }
                else
                {
                    tags.Add(args[i]);
                }
            }
            Application.EnableVisualStyles();
            TrendHostForm host;
            try
            {
                host = new TrendHostForm(dataFile, tags.ToArray(), TimeSpan.FromHours(hours), realTime, user, password);
            }
            catch (InvalidOperationException ex)
            {
                // The historian's database is down or refuses the login: no chart without a logged-on server.
                Console.Error.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, "Trend", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.ExitCode = 1;
                return;
            }
            using (TrendHostForm form = host)
            {
                form.FormClosing += delegate { form.Chart.AppIsQuitting = true; };
                form.Menu = TrendHostMenu.Create(form.Chart);
                Application.Run(form);
            }
        }
    }
}
