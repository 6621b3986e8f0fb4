/*
 * One test starts headless Chromium on a page whose script puts its width, touch support and user
 * agent into its title. It reads the title through the DevTools /json list, then applies the
 * default mobile device with DeviceEmulation and waits for the title to show that device's values.
 * The other test checks OneTickTimer's single tick under restarts, by pumping the WPF dispatcher
 * for set times.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using HTML11.DevTools;
using Newtonsoft.Json.Linq;
using Xunit;

namespace HTML11.Tests
{
    public class PreviewTests
    {
        [Fact]
        public async Task MobileDeviceIsAppliedToThePageOverDevTools()
        {
            string directory = TestData.NewDirectory();
            string page = Path.Combine(directory, "page.html");
            File.WriteAllText(page, "<html><head><meta name=\"viewport\" content=\"width=device-width\"><script>document.title = innerWidth + '|' + ('ontouchstart' in window) + '|' + navigator.userAgent;</script></head><body></body></html>");
            int port = NetworkUtils.GetAvailablePort(49994);
            Process chromium = TestData.Start("chromium", "--headless --log-level=3 --no-sandbox --disable-gpu --disable-quic --no-first-run --disable-background-networking " +
                "--disable-component-update --disable-sync --user-data-dir=" + Path.Combine(directory, "profile") + " --remote-debugging-port=" + port + " " + new Uri(page).AbsoluteUri);
            try
            {
                // The /json list has one entry per target, and the title is taken from the first
                // of type page.
                Func<string> title = () => (string)JArray.Parse(NetworkUtils.DownloadStringAsync("http://localhost:" + port + "/json").Result).First(target => (string)target["type"] == "page")["title"];
                // WaitFor swallows the errors thrown while Chromium is still starting and /json
                // cannot be reached.
                Assert.True(TestData.WaitFor(() => title().Contains("|")));
                // Kept so that the device width can be shown to differ from the desktop one.
                string desktopWidth = title().Split('|')[0];

                DeviceDescriptor device = new DeviceDescriptors().GetDescriptor(Options.defaultMobileDeviceName);
                DeviceEmulation emulation = new DeviceEmulation(port, page, device);
                Assert.True(await emulation.ApplyAsync());

                // Width, touch (every device has it) and user agent: each comes from its own command
                Assert.True(TestData.WaitFor(() => title() == device.viewport.width + "|true|" + device.userAgent), title());
                // Without this the title check could pass with no emulation at all, if the device
                // width were the desktop one.
                Assert.NotEqual(desktopWidth, device.viewport.width.ToString());
            }
            finally
            {
                chromium.Kill();
            }
        }

        [Fact]
        public void OneTickTimerTicksOnceAfterABurstOfRestartsAndNotAfterStop()
        {
            // Five restarts 40 ms apart make a 200 ms burst, but each comes before the 100 ms
            // interval runs out, so no tick falls inside it; the 300 ms after it gives exactly
            // one.
            OneTickTimer timer = new OneTickTimer(100);
            int ticks = 0;
            timer.Tick += () => ticks++;

            // Each restart comes before the tick is due, and the burst lasts longer than the interval
            for (int i = 0; i < 5; i++)
            {
                timer.Restart();
                Pump(40);
            }
            Assert.Equal(0, ticks);
            Pump(300);
            Assert.Equal(1, ticks);

            // A start stopped straight away must give no tick, so the count stays at 1.
            timer.Start();
            timer.Stop();
            Pump(300);
            Assert.Equal(1, ticks);
        }

        /// <summary>
        /// Runs the current thread's dispatcher for the given time, in a nested frame that a
        /// one-shot DispatcherTimer ends; dispatcher timers fire only while their dispatcher is
        /// pumped.
        /// </summary>
        static void Pump(int milliseconds)
        {
            DispatcherFrame frame = new DispatcherFrame();
            DispatcherTimer end = new DispatcherTimer(TimeSpan.FromMilliseconds(milliseconds), DispatcherPriority.Normal,
                (sender, e) => frame.Continue = false, Dispatcher.CurrentDispatcher);
            end.Start();
            Dispatcher.PushFrame(frame);
            end.Stop();
        }
    }
}
