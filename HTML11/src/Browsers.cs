/*
 * Keeps one browser control per page URL inside a grid and tracks which one is shown. LoadAsync
 * looks for a live browser for the page, then reloads or creates one only when the page can be
 * served, and finally shows it or hides everything. Static pages count as servable without asking
 * the server monitor. The browsers list and visibleBrowser are shared state that Clear resets.
 * Before a reload, the snapshot helper is given both the browser about to reload and the browser
 * now on screen.
 */
using System.Threading.Tasks;
using System.Windows.Controls;
using HTML11.WebServer;
using Monitor = HTML11.WebServer.Monitor;

namespace HTML11 {
    class Browsers {
        public Browsers(Image snapshotImage, Grid browsersGrid, bool isMobile) {
            this.browsersGrid = browsersGrid;
            this.isMobile = isMobile;
            browsers = new System.Collections.Generic.List<BrowserControl>();
            browserSnapshot = new BrowserSnapshot(snapshotImage, browsersGrid);
        }

        public async Task LoadAsync(MemoryPage page) {
            // A browser is reused only if its URL equals page.path exactly and its underlying
            // browser is not disposed; otherwise this is null.
            BrowserControl existingBrowser = FindExistingBrowser(page.path);
            bool serverIsRunning = page.IsStatic();
            if (serverIsRunning == false) {
                serverIsRunning = await Monitor.IsServerRunningAsync(page.path);
            }
            // When the page can be served, an existing browser is reloaded only if it is
            // initialized; one still initializing is left alone. A missing browser is created.
            // Either way the browser is marked live.
            if (serverIsRunning) {
                if (existingBrowser != null) {
                    if (existingBrowser.GetBrowser().IsInitialized()) {
                        if (visibleBrowser != null) {
                            // Skipped when nothing is shown yet, since Activate takes the browser
                            // on screen as its second argument.
                            browserSnapshot.Activate(existingBrowser, visibleBrowser);
                        }
                        existingBrowser.GetBrowser().Reload(page);
                    }
                }
                else {
                    existingBrowser = CreateBrowser(page);
                }
                existingBrowser.SetLive(true);
            }
            else if (existingBrowser != null) {
                existingBrowser.SetLive(false);
            }
            // No browser exists for this page when the server is down and none was created
            // earlier; every browser is then hidden, so no other page stays on screen.
            if (existingBrowser != null) {
                MakeVisible(existingBrowser);
            }
            else {
                HideAll();
            }
        }

        public async Task ShowDevToolsAsync(string url) {
            BrowserControl browser = FindExistingBrowser(url);
            // Does nothing when no live browser has this URL or its browser has not finished
            // initializing.
            if (browser != null) {
                if (browser.GetBrowser().IsInitialized()) {
                    await browser.GetBrowser().ShowDevToolsAsync();
                }
            }
        }

        /// <summary>
        /// Removes the controls from the grid and forgets them, so the next LoadAsync for any page
        /// creates a new browser.
        /// </summary>
        public void Clear() {
            browsersGrid.Children.Clear();
            browsers.Clear();
            visibleBrowser = null;
        }

        BrowserControl FindExistingBrowser(string url) {
            foreach (BrowserControl browser in browsers) {
                if (browser.GetBrowser().url == url) {
                    if (browser.GetBrowser().browser.IsDisposed == false) {
                        return browser;
                    }
                }
            }
            return null;
        }

        BrowserControl CreateBrowser(MemoryPage page) {
            // isMobile, fixed at construction, picks the browser kind for every browser this
            // instance creates.
            BrowserControl browser = new BrowserControl(isMobile ? new MobileBrowser(page) : new Browser(page, null));
            browsers.Add(browser);
            browsersGrid.Children.Add(browser.GetControl());
            return browser;
        }

        /// <summary>
        /// Shows the new browser first and then hides the previous one. The hide is skipped when
        /// the same browser is loaded again.
        /// </summary>
        void MakeVisible(BrowserControl newBrowser) {
            newBrowser.GetControl().Visibility = System.Windows.Visibility.Visible;
            if (visibleBrowser != newBrowser && visibleBrowser != null) {
                visibleBrowser.GetControl().Visibility = System.Windows.Visibility.Hidden;
            }
            visibleBrowser = newBrowser;
        }

        void HideAll() {
            if (visibleBrowser != null) {
                visibleBrowser.GetControl().Visibility = System.Windows.Visibility.Hidden;
            }
            visibleBrowser = null;
        }

        Grid browsersGrid;
        bool isMobile;
        System.Collections.Generic.List<BrowserControl> browsers;
        BrowserSnapshot browserSnapshot;
        /// <summary>
        /// The browser now shown, or null after HideAll or Clear; MakeVisible uses it to know which
        /// control to hide.
        /// </summary>
        BrowserControl visibleBrowser;
    }
}
