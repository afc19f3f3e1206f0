// Stand-in for the historian's REST service: answers the requests RestClient and the alarm grid's data dictionary
// download send. $metadata: a short service document. SystemParameters: the HistorianPartner parameter.
// ProcessValues: SysStatusMode, filtered by $filter. EventProperties: the data file's property list.
// Events?$format=slimevent: the events matching $filter, at most $top of them, in pages of pageSize records from
// the $skiptoken offset on; each page is a gzip-compressed BSON document
// {header: {Count, propertyNames: {lower-case name: index}, skipToken}, propertyValues: [{index: value}]},
// whose skipToken (empty on the last page) is the offset of the next page. IDs go out as 16-byte binaries.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Newtonsoft.Json;
using Newtonsoft.Json.Bson;
using Newtonsoft.Json.Linq;

namespace HistorianRest
{
    public class HistorianService
    {
        /// <summary>
        /// The service document lists its four entity sets with no EntityType attribute and
        /// declares no entity types, while OData v4 CSDL gives each entity set an entity type. A
        /// client that reads types or properties from $metadata finds none in this stub.
        /// </summary>
        private const string Metadata = "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<edmx:Edmx Version=\"4.0\" xmlns:edmx=\"http://docs.oasis-open.org/odata/ns/edmx\"><edmx:DataServices>"
            + "<Schema Namespace=\"Historian\" xmlns=\"http://docs.oasis-open.org/odata/ns/edm\"><EntityContainer Name=\"Historian\">"
            + "<EntitySet Name=\"Events\"/><EntitySet Name=\"EventProperties\"/><EntitySet Name=\"ProcessValues\"/>"
            + "<EntitySet Name=\"SystemParameters\"/></EntityContainer></Schema></edmx:DataServices></edmx:Edmx>";

        private readonly EventStore m_store;
        private readonly int m_pageSize;
        private readonly string m_partner;
        private readonly string m_status;

        public HistorianService(EventStore store, int pageSize, string partner, string status)
        {
            m_store = store;
            m_pageSize = pageSize;
            m_partner = partner;
            m_status = status;
        }

        public void Handle(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            try
            {
                string raw = context.Request.RawUrl;
                int q = raw.IndexOf('?');
                string path = HttpUtility.UrlDecode(q < 0 ? raw : raw.Substring(0, q)).TrimEnd('/');
                NameValueCollection query = HttpUtility.ParseQueryString(q < 0 ? string.Empty : raw.Substring(q));
                string resource = path.Substring(path.LastIndexOf('/') + 1);
                Console.WriteLine("GET " + resource + " " + query["$filter"] + (query["$skiptoken"] == null ? "" : " skiptoken " + query["$skiptoken"]));
                switch (resource)
                {
                    case "$metadata":
                        Send(response, "application/xml", Encoding.UTF8.GetBytes(Metadata));
                        break;
                    case "SystemParameters":
                        SendJson(response, new JArray(new JObject(new JProperty("Name", "HistorianPartner"), new JProperty("Value", m_partner))));
                        break;
                    case "ProcessValues":
                        int number;
                        Dictionary<string, object> status = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                        {
                            { "FQN", "SysStatusMode" },
                            { "Value", int.TryParse(m_status, out number) ? (object)number : null },
                            { "Text", m_status }
                        };
                        Func<IDictionary<string, object>, bool> match = EventFilter.Parse(query["$filter"]);
                        SendJson(response, new JArray(new[] { status }.Where(match).Select(JObject.FromObject)));
                        break;
                    case "EventProperties":
                        SendJson(response, m_store.Properties);
                        break;
                    case "Events":
                        if (query["$format"] != "slimevent")
                            throw new FormatException("Only $format=slimevent is served");
                        SendEvents(response, query);
                        break;
                    default:
                        response.StatusCode = (int)HttpStatusCode.NotFound;
                        response.Close();
                        break;
                }
            }
            catch (Exception ex)
            {
                // A bad query is answered 400, any other failure 500; a client that has gone is let go.
                try
                {
                    response.StatusCode = (int)(ex is FormatException ? HttpStatusCode.BadRequest : HttpStatusCode.InternalServerError);
                    Send(response, "text/plain", Encoding.UTF8.GetBytes(ex.Message));
                }
                catch (Exception)
                {
                    response.Abort();
                }
            }
        }

        private void SendEvents(HttpListenerResponse response, NameValueCollection query)
        {
            Func<IDictionary<string, object>, bool> match = EventFilter.Parse(query["$filter"]);
            int top = query["$top"] == null ? int.MaxValue : int.Parse(query["$top"]);
            int offset = query["$skiptoken"] == null ? 0 : int.Parse(query["$skiptoken"]);
            List<Dictionary<string, object>> matches = m_store.Events.Where(r => match(r)).Take(top).ToList();
            List<Dictionary<string, object>> page = matches.Skip(offset).Take(m_pageSize).ToList();

            Dictionary<string, int> names = new Dictionary<string, int>();
            List<Dictionary<int, object>> values = new List<Dictionary<int, object>>();
            foreach (Dictionary<string, object> record in page)
            {
                Dictionary<int, object> row = new Dictionary<int, object>();
                foreach (KeyValuePair<string, object> property in record)
                {
                    string name = property.Key.ToLowerInvariant();
                    if (!names.ContainsKey(name))
                        names.Add(name, names.Count);
                    object value = property.Value;
                    Guid id;
                    if (name == "id" && value is string && Guid.TryParse((string)value, out id))
                        value = id.ToByteArray();
                    row[names[name]] = value;
                }
                values.Add(row);
            }
            var slimEvent = new
            {
                header = new
                {
                    Count = page.Count,
                    propertyNames = names,
                    skipToken = offset + page.Count < matches.Count ? (offset + page.Count).ToString() : string.Empty
                },
                propertyValues = values
            };

            MemoryStream body = new MemoryStream();
            using (GZipStream zip = new GZipStream(body, CompressionMode.Compress))
            using (BsonWriter writer = new BsonWriter(zip))
            {
                new JsonSerializer().Serialize(writer, slimEvent);
            }
            response.AddHeader("Content-Encoding", "gzip");
            Send(response, "application/bson", body.ToArray());
        }

        private static void SendJson(HttpListenerResponse response, JArray value)
        {
            Send(response, "application/json", Encoding.UTF8.GetBytes(new JObject(new JProperty("value", value)).ToString(Formatting.None)));
        }

        private static void Send(HttpListenerResponse response, string contentType, byte[] body)
        {
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.Close();
        }
    }
}
