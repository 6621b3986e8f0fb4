/*
 * Each class builds one DevTools protocol command, which NetworkUtils.SendAsync serializes with
 * JsonConvert into a JSON object with method, params and id keys. Each subclass sets method and
 * parameters in its constructor. Public field names become the JSON keys, so renaming a field
 * changes the message sent.
 */
using Newtonsoft.Json;
using System.Threading;

namespace HTML11.DevTools
{
    //
    // ProtocolCommand
    //
    // Base command for all protocol commands that can be sent to the DevTools over a websocket
    //
    internal class ProtocolCommand
    {
        public string method;
        /// <summary>
        /// C# reserves params as a keyword, so this attribute maps the field to the protocol's
        /// params key.
        /// </summary>
        [JsonProperty(PropertyName = "params")]
        public object parameters;  // Different types as defined by the protocol
        /// <summary>
        /// Each command has an id of its own: Chromium refuses a command whose id is still in flight.
        /// </summary>
        public int id = Interlocked.Increment(ref lastId);
        /// <summary>
        /// Shared by every command type. Interlocked.Increment keeps ids distinct even when
        /// commands are built on different threads, and the first command gets 1. After
        /// int.MaxValue the counter wraps to int.MinValue.
        /// </summary>
        static int lastId;
    }

    //
    // EmulationSetDeviceMetricsOverrideCommand
    //
    // "Emulation.setDeviceMetricsOverride" command
    //
    internal class EmulationSetDeviceMetricsOverrideCommand : ProtocolCommand
    {
        /// <summary>
        /// The viewport is dereferenced right away, so it must not be null. Its hasTouch field is
        /// not carried into this command.
        /// </summary>
        public EmulationSetDeviceMetricsOverrideCommand(DeviceDescriptor.Viewport viewport)
        {
            method = "Emulation.setDeviceMetricsOverride";
            parameters = new Params(viewport);
        }

        // Params
        public class Params
        {
            /// <summary>
            /// The fields are copied at construction, so later changes to the viewport do not
            /// affect this command. The isMobile value lands in a field named mobile because that
            /// field name becomes the JSON key.
            /// </summary>
            public Params(DeviceDescriptor.Viewport viewport)
            {
                width = viewport.width;
                height = viewport.height;
                deviceScaleFactor = viewport.deviceScaleFactor;
                mobile = viewport.isMobile;
                screenOrientation = new ScreenOrientation(viewport.isLandscape);
            }
            public class ScreenOrientation
            {
                public ScreenOrientation(bool isLandscape)
                {
                    // For example, isLandscape true gives angle 90 with type landscapePrimary, and
                    // false gives angle 0 with type portraitPrimary.
                    if (isLandscape)
                    {
                        angle = 90;
                        type = "landscapePrimary";
                    }
                    else
                    {
                        angle = 0;
                        type = "portraitPrimary";
                    }
                }
                public string type;
                public int angle;
            }
            public int width;
            public int height;
            public double deviceScaleFactor;
            public bool mobile;
            public ScreenOrientation screenOrientation;
        }
    }

    //
    // PageReloadCommand
    //
    // Page.reload command
    //
    internal class PageReloadCommand : ProtocolCommand
    {
        public PageReloadCommand()
        {
            // Sets no parameters, so the params field stays null.
            method = "Page.reload";
        }
    }

    //
    // PageNavigateCommand
    //
    // Page.navigate command
    //
    internal class PageNavigateCommand : ProtocolCommand
    {
        public PageNavigateCommand(string url)
        {
            method = "Page.navigate";
            // The url is stored unchanged, with no validation or escaping.
            parameters = new Params(url);
        }

        // Params
        public class Params
        {
            public Params(string url)
            {
                this.url = url;
            }
            public string url;
        }
    }

    //
    // EmulationSetTouchEmulationEnabledCommand
    //
    // Emulation.setTouchEmulationEnabled command
    //
    internal class EmulationSetTouchEmulationEnabledCommand : ProtocolCommand
    {
        public EmulationSetTouchEmulationEnabledCommand()
        {
            method = "Emulation.setTouchEmulationEnabled";
            parameters = new Params();
        }

        // Params
        public class Params
        {
            /// <summary>
            /// Always true, so this command can only turn touch emulation on.
            /// </summary>
            public bool enabled = true;
        }
    }

    //
    // EmulationSetScrollbarsHiddenCommand
    //
    // Emulation.setScrollbarsHidden command
    //
    internal class EmulationSetScrollbarsHiddenCommand : ProtocolCommand
    {
        public EmulationSetScrollbarsHiddenCommand()
        {
            method = "Emulation.setScrollbarsHidden";
            parameters = new Params();
        }

        // Params
        public class Params
        {
            /// <summary>
            /// Always true, so this command can only hide scrollbars.
            /// </summary>
            public bool hidden = true;
        }
    }

    //
    // NetworkSetUserAgentOverrideCommand
    //
    // Network.setUserAgentOverride
    //
    internal class NetworkSetUserAgentOverrideCommand : ProtocolCommand
    {
        public NetworkSetUserAgentOverrideCommand(string userAgent)
        {
            method = "Network.setUserAgentOverride";
            // The user agent string is copied as given, and null is not rejected.
            parameters = new Params(userAgent);
        }

        // Params
        public class Params
        {
            public Params(string userAgent)
            {
                this.userAgent = userAgent;
            }
            public string userAgent;
        }
    }
}
