using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace HTML11.DevTools
{
    //
    // Parser
    //
    // Collection of static parsing functions
    //
    internal class Parser
    {
        //
        // Find the websocket URL (ws) of the DevTools
        //
        public static string FindWSUrl(string allPages, string browserUrl)
        {
            // Locate the url and ws
            foreach (JObject j in JArray.Parse(allPages).Children<JObject>())
            {
                // An entry lacking url or webSocketDebuggerUrl keeps an empty string for it.
                string url = "";
                string ws = "";
                foreach (JProperty jp in j.Properties())
                {
                    if (jp.Name == "url")
                    {
                        url = (string)jp.Value;
                    }
                    if (jp.Name == "webSocketDebuggerUrl")
                    {
                        ws = (string)jp.Value;
                    }
                }

                // Normal match
                if (url == browserUrl)
                {
                    // The first exactly matching page wins; later duplicates are ignored.
                    return ws;
                }

                // Special match for file URLs
                if (Core.RequestUtils.IsFile(url) && Core.RequestUtils.IsSameFile(url, browserUrl))
                {
                    return ws;
                }
            }

            // We failed to locate a match
            return null;
        }

        //
        // Parse device descriptors from device descriptor json data
        //
        public static List<DeviceDescriptor> ParseDeviceDescriptors(string json)
        {
            return JsonConvert.DeserializeObject<List<DeviceDescriptor>>(json);
        }
    }
}
