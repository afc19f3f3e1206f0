// Stand-in for the graphic runtime's SQL port library (ElleLix.Visualization.SQLPORT.SQLPortBridge). GetSQLPort asks
// the server's SQL Server Browser (UDP 1434) for the TCP port of the instance ("server\instance", else the default
// instance); 0 when it doesn't answer within a second. The remembered ports live in the INI file named by the
// environment variable SQLPORT_INI, section [SQLPORT], one "server=port" line per server (names without case).
// WritePortToINI takes "server,port"; a server without a port forgets its port. 0 means no port known.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace ElleLix.Visualization.SQLPORT
{
    public class SQLPortBridge : IGetSQLPort
    {
        private const string Section = "[SQLPORT]";

        public int GetSQLPort(string server)
        {
            string host = Name(server);
            int slash = host.IndexOf('\\');
            string instance = slash < 0 ? "MSSQLSERVER" : host.Substring(slash + 1);
            if (slash >= 0)
                host = host.Substring(0, slash);
            try
            {
                using (UdpClient udp = new UdpClient())
                {
                    udp.Client.ReceiveTimeout = 1000;
                    byte[] request = new[] { (byte)4 }.Concat(Encoding.ASCII.GetBytes(instance)).ToArray();
                    udp.Send(request, request.Length, host == "." || host.Length == 0 ? "localhost" : host, 1434);
                    IPEndPoint from = null;
                    byte[] answer = udp.Receive(ref from);
                    string[] fields = Encoding.ASCII.GetString(answer, 3, answer.Length - 3).Split(';');
                    int tcp = Array.FindIndex(fields, f => f.Equals("tcp", StringComparison.OrdinalIgnoreCase));
                    int port;
                    return tcp >= 0 && tcp + 1 < fields.Length && int.TryParse(fields[tcp + 1], out port) ? port : 0;
                }
            }
            catch (SocketException)
            {
                return 0;
            }
        }

        public int ReadPortFromINI(string server)
        {
            string key = Name(server);
            int port;
            string line = Lines().FirstOrDefault(l => Key(l).Equals(key, StringComparison.OrdinalIgnoreCase));
            return line != null && int.TryParse(line.Substring(line.IndexOf('=') + 1).Trim(), out port) ? port : 0;
        }

        public void WritePortToINI(string server)
        {
            string path = Environment.GetEnvironmentVariable("SQLPORT_INI");
            if (string.IsNullOrEmpty(path) || server == null)
                return;
            string key = Name(server);
            int comma = server.IndexOf(',');
            List<string> lines = Lines().Where(l => !Key(l).Equals(key, StringComparison.OrdinalIgnoreCase)).ToList();
            if (comma >= 0)
                lines.Add(key + "=" + server.Substring(comma + 1).Trim());
            File.WriteAllLines(path, new[] { Section }.Concat(lines));
        }

        // The server name without its ",port".
        private static string Name(string server)
        {
            string name = server ?? "";
            int comma = name.IndexOf(',');
            return (comma < 0 ? name : name.Substring(0, comma)).Trim();
        }

        private static string Key(string line)
        {
            int equals = line.IndexOf('=');
            return equals < 0 ? "" : line.Substring(0, equals).Trim();
        }

        // The "server=port" lines of the port file's section.
        private static IEnumerable<string> Lines()
        {
            string path = Environment.GetEnvironmentVariable("SQLPORT_INI");
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
                return Enumerable.Empty<string>();
            return File.ReadAllLines(path).SkipWhile(l => !l.Trim().Equals(Section, StringComparison.OrdinalIgnoreCase)).Skip(1)
                .TakeWhile(l => !l.TrimStart().StartsWith("[")).Where(l => Key(l).Length > 0).ToList();
        }
    }
}
