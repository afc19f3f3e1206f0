// Stand-in for the historian's REST service: the event store, read from a JSON data file
// {"EventProperties":[{PropertyName, DisplayName, Description, DataType}, ...], "Events":[{property: value, ...}, ...]}.
// ISO times ending in Z are read as UTC times; property names are matched without case.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace HistorianRest
{
    public class EventStore
    {
        public JArray Properties { get; private set; }

        /// <summary>The events in file order.</summary>
        public List<Dictionary<string, object>> Events { get; private set; }

        public static EventStore Load(string path)
        {
            JObject root;
            using (JsonTextReader reader = new JsonTextReader(File.OpenText(path)) { DateTimeZoneHandling = DateTimeZoneHandling.Utc })
            {
                root = JObject.Load(reader);
            }
            return new EventStore
            {
                Properties = (JArray)root["EventProperties"],
                Events = root["Events"].Children<JObject>()
                    .Select(e => e.Properties().ToDictionary(p => p.Name, p => ((JValue)p.Value).Value, StringComparer.OrdinalIgnoreCase))
                    .ToList()
            };
        }
    }
}
