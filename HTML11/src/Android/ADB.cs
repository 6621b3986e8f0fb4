using Microsoft.VisualStudio.Shell;
using System;
using System.Diagnostics;
using System.IO;
using Task = System.Threading.Tasks.Task;

namespace HTML11.Android
{
    //
    // ADB
    //
    // Abilities relying on Android Debug Bridge (adb)
    //
    internal class ADB
    {
        //
        // Open the specified page on the emulator
        //
        public void OpenPageOnEmulator(string url)
        {
            url = Core.RequestUtils.ReplaceHost(url, "10.0.2.2"); // https://developer.android.com/studio/run/emulator-networking#accessingserver

            // Keep quotes out of the url so it stays a single quoted argument on the device shell
            url = url?.Replace("'", "%27").Replace("\"", "%22");
            // Double quotes survive the host command line, and the single quotes keep the URL one
            // argument for the device shell.
            Execute("shell am start -a android.intent.action.VIEW -d \"'" + url + "'\"");
        }

        //
        // Reload the current page on the emulator
        //
        public void ReloadPage()
        {
            // "Refresh" button is at 4 to the left of "Back" which is at 1 to the left of Next
            // Same as key code 82 - MENU followed by left x4, then enter. Left x4 works in portrait too
            Execute("shell \"input keyevent 82 && input keyevent 22 && input keyevent 22 && input keyevent 22 && input keyevent 22 && input keyevent 66\"");
        }

        //
        // Execute the adb tool with the specified arguments
        //
        private void Execute(string arguments)
        {
            ProcessStartInfo processInfo = new ProcessStartInfo()
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                Arguments = arguments,
                FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Android\Sdk\platform-tools\adb.exe"),
            };
            // The process is not awaited, so adb failures after launch go unreported.
            // Disposing releases the handle only; adb runs on.
            Process.Start(processInfo)?.Dispose();
        }
    }
}
