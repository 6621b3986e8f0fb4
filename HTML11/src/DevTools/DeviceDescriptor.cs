namespace HTML11.DevTools
{
    //
    // DeviceDescriptor
    //
    // Device descriptor class, to avoid mappings in the code. Simply de-serialize the json file into this class - pure and simple.
    //
    public class DeviceDescriptor
    {
        // Viewport
        public class Viewport
        {
            public int width;
            public int height;
            public double deviceScaleFactor;
            /// <summary>
            /// Fields map one to one onto the JSON keys, so renaming one breaks deserialization.
            /// </summary>
            public bool isMobile;
            /// <summary>
            /// hasTouch is read from JSON but is never sent with the metrics command.
            /// </summary>
            public bool hasTouch;
            public bool isLandscape;
        }

        // Locals
        public string name;
        /// <summary>
        /// Sent as a user-agent override so the server sees the emulated device.
        /// </summary>
        public string userAgent;
        public Viewport viewport;
    }
}
