using System.Net.WebSockets;
using System.Threading.Tasks;

namespace HTML11.DevTools
{
    //
    // DeviceEmulation
    //
    // Applies a device to a browser's page over the DevTools protocol on the remote debugging port.
    // The overrides last while the connection stays open.
    //
    internal class DeviceEmulation
    {
        //
        // Construct
        //
        public DeviceEmulation(int port, string pagePath, DeviceDescriptor device)
        {
            this.port = port;
            this.pagePath = pagePath;
            this.device = device;
        }

        //
        // Apply the device and reload the page under its user agent; false when the page is not listed
        //
        public async Task<bool> ApplyAsync()
        {
            // Find the page's DevTools connection
            string allPages = await NetworkUtils.DownloadStringAsync("http://localhost:" + port + "/json");
            string ws = Parser.FindWSUrl(allPages, pagePath);
            if (ws == null)
            {
                return false;
            }
            webSocket = await NetworkUtils.ConnectAsync(ws);

            // Emulate the device
            await NetworkUtils.SendAsync(webSocket, new EmulationSetDeviceMetricsOverrideCommand(device.viewport));
            if (device.viewport.hasTouch)
            {
                await NetworkUtils.SendAsync(webSocket, new EmulationSetTouchEmulationEnabledCommand());
            }
            await NetworkUtils.SendAsync(webSocket, new EmulationSetScrollbarsHiddenCommand());
            await NetworkUtils.SendAsync(webSocket, new NetworkSetUserAgentOverrideCommand(device.userAgent));

            // Load the page again, so that it sees the device's user agent
            await NetworkUtils.SendAsync(webSocket, new PageReloadCommand());
            return true;
        }

        // Locals
        int port;
        string pagePath;
        DeviceDescriptor device;
        ClientWebSocket webSocket;
    }
}
