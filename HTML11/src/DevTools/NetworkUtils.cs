using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace HTML11.DevTools
{
    //
    // NetworkUtils
    //
    // Collection of static network functions
    //
    internal class NetworkUtils
    {
        //
        // Return an available port used for DevTools
        //
        // Available ports are determined by a combination of active TCP connections, TCP listeners, and UDP listeners.
        //
        public static int GetAvailablePort(int startingPort)
        {
            // Get all port usage
            List<int> ports = new List<int>();
            IPGlobalProperties properties = IPGlobalProperties.GetIPGlobalProperties();
            TcpConnectionInformation[] connections = properties.GetActiveTcpConnections();
            // Only ports at or above the start are collected, since lower ones are never
            // candidates.
            ports.AddRange(from n in connections where n.LocalEndPoint.Port >= startingPort select n.LocalEndPoint.Port);
            IPEndPoint[] endPoints = properties.GetActiveTcpListeners();
            ports.AddRange(from n in endPoints where n.Port >= startingPort select n.Port);
            endPoints = properties.GetActiveUdpListeners();
            ports.AddRange(from n in endPoints where n.Port >= startingPort select n.Port);
            ports.Sort();

            // Find first empty port
            for (int i = startingPort; i < IPEndPoint.MaxPort; i++)
            {
                if (!ports.Contains(i))
                {
                    // A port can still be taken between this check and its use.
                    return i;
                }
            }
            return 0;
        }

        //
        // Download string asynchronously
        //
        public static async Task<string> DownloadStringAsync(string url)
        {
            // Allocate a web client
            using (WebClient wc = new WebClient())
            {
                return await wc.DownloadStringTaskAsync(url);
            }
        }

        //
        // Connect websocket asynchronously
        //
        public static async Task<ClientWebSocket> ConnectAsync(string ws)
        {
            // Initialize
            ClientWebSocket result = new ClientWebSocket();
            // Zero turns off client keep-alive pings on the DevTools socket.
            result.Options.KeepAliveInterval = TimeSpan.Zero;

            // Connect, releasing the client when the connection fails
            try
            {
                await result.ConnectAsync(new Uri(ws), CancellationToken.None);
            }
            catch
            {
                result.Dispose();
                throw;
            }
            return result;
        }

        //
        // Asynchronously send a command over the websocket
        //
        public static async Task SendAsync(ClientWebSocket ws, ProtocolCommand command)
        {
            var commandAsJson = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(command));
            await ws.SendAsync(new ArraySegment<byte>(commandAsJson), WebSocketMessageType.Text, true, CancellationToken.None);
        }
    }
}
