using System;
using HTML11.DevTools;

namespace HTML11 {
    /// <summary>
    /// The browser of the mobile pane: once its page has loaded, it applies the device selected in
    /// Options over the DevTools protocol.
    /// </summary>
    class MobileBrowser : Browser {
        public MobileBrowser(MemoryPage page) : base(page, VSPackage.GetController().GetSelectedMobileDevice()) {
        }

        /// <summary>
        /// The device's overrides last while the DevTools connection stays open, so they are applied
        /// once; the reload they end with loads the page again, under the device's user agent.
        /// </summary>
        protected override async void OnLoadEnd() {
            if (emulation != null) {
                return;
            }
            try {
                emulation = new DeviceEmulation(VSPackage.GetController().GetCefDebuggingPort(), url, device);
                if (!await emulation.ApplyAsync()) {
                    emulation = null;
                }
            }
            catch (Exception e) {
                emulation = null;
                ExceptionHandler.LogUnhandledException(e);
            }
        }

        DeviceEmulation emulation;
    }
}
