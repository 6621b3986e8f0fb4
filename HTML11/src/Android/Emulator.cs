using System;
using System.Windows;

namespace HTML11.Android
{
    //
    // Emulator
    //
    // Abilities relying on the Android Emulator
    //
    internal class Emulator
    {
        //
        // Open the specified page on the emulator
        //
        public void OpenPage(string url)
        {
            // Initialize
            if (adb == null)
            {
                adb = new ADB();
            }

            // Open page
            try
            {
                // currentUrl is set only after a successful launch, so a failed open leaves no
                // page for refresh.
                adb.OpenPageOnEmulator(url);
                currentUrl = url;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Android Emulator", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        //
        // Reload the current page on the emulator
        //
        public void RefreshPage()
        {
            // Check if page needs reload
            if (adb == null || currentUrl == null)
            {
                // Nothing has been opened yet, so there is no page to reload.
                return;
            }

            // Reload page
            try
            {
                adb.ReloadPage();
            }
            catch (Exception) {} // Getting stuck on emulator shutdown. Simply ignore.
        }

        // Locals
        ADB adb;
        /// <summary>
        /// Only checked for null; the reload acts on whatever the emulator shows.
        /// </summary>
        string currentUrl;
    }
}
