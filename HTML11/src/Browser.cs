using HTML11.DevTools;

namespace HTML11 {
    /// <summary>
    /// The browser of a preview pane. Given a device, it takes the device's viewport size, so that
    /// the page is laid out at that size; the desktop browser passes none and fills its pane.
    /// </summary>
    class Browser : BaseBrowser {
        public Browser(MemoryPage page, DeviceDescriptor device) : base(page) {
            this.device = device;
            if (device != null) {
                browser.Width = device.viewport.width;
                browser.Height = device.viewport.height;
            }
            Load(page);
        }

        protected DeviceDescriptor device;
    }
}
