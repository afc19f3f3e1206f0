// Stand-in for the historian's REST service (the OData service at http://server:port/Historian/v1/ that the alarm
// grid's RestClient and its data dictionary download call). Serves the events of a data file.
// Arguments: [--host loopback address (127.0.0.1)] [--port N (32569)] [--data FILE (events.json beside the program)]
//            [--page-size N (20)] [--partner URL (none): the HistorianPartner system parameter]
//            [--status TEXT (1): the SysStatusMode text]. Runs until it is ended.
using System;
using System.IO;
using System.Net;

namespace HistorianRest
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 32569, pageSize = 20;
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "events.json");
            string host = "127.0.0.1", partner = string.Empty, status = "1";
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--host": host = args[i + 1]; break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--data": data = args[i + 1]; break;
                    case "--page-size": pageSize = int.Parse(args[i + 1]); break;
                    case "--partner": partner = args[i + 1]; break;
                    case "--status": status = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown argument " + args[i]); return 2;
                }
            }
            HistorianService service = new HistorianService(EventStore.Load(data), pageSize, partner, status);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://{0}:{1}/Historian/v1/", host, port));
            listener.Start();
            Console.WriteLine("HistorianRest listening on http://{0}:{1}/Historian/v1/", host, port);
            while (true)
            {
                service.Handle(listener.GetContext());
            }
        }
    }
}
