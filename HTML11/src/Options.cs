namespace HTML11
{
    //
    // Options
    //
    // Global options, saved for every solution (see Storage)
    //
    public class Options
    {
        public delegate void EventHandler();

        // Raised when the mobile device changes
        public event EventHandler MobileSettingsChanged;

        //
        // Notify that the mobile settings changed
        //
        public void NotifyMobileSettingsChanged()
        {
            MobileSettingsChanged?.Invoke();
        }

        // A name in DevTools\DeviceDescriptors.json
        public const string defaultMobileDeviceName = "iPhone 12 Pro";

        // Locals
        public string mobileDeviceName = defaultMobileDeviceName;
        public bool enableLivePreviewForStaticPages = true;
    }
}
