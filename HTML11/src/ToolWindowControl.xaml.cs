/*
 * User control behind each preview tool window. It keeps the current page and loads it into its
 * Browsers. On refresh, static pages reload at once, while dynamic ones wait for a one-tick timer
 * of 1000. Loading a different path or clearing the control stops that pending delayed reload.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace HTML11 {
    public partial class ToolWindowControl : UserControl {
        public ToolWindowControl(bool isMobile) {
            InitializeComponent();
            browsers = new Browsers(snapshotImage, browsersGrid, isMobile);
            dynamicPageLoadDelayTimer = new OneTickTimer(1000);
            dynamicPageLoadDelayTimer.Tick += OnDynamicPageLoadDelayTimer;
        }

        public async Task LoadAsync(MemoryPage page) {
            if (currentPage != null) {
                // A pending delayed reload is stopped only when a different path is loaded;
                // loading the same path again leaves it running.
                if (currentPage.path != page.path) {
                    dynamicPageLoadDelayTimer.Stop();
                }
            }
            currentPage = page;
            await browsers.LoadAsync(page);
        }

        public async Task RefreshCurrentDocumentAsync() {
            if (currentPage != null) {
                if (currentPage.IsStatic()) {
                    await LoadAsync(currentPage);
                }
                else {
                    dynamicPageLoadDelayTimer.Restart();    // optimization: delayed dynamic page reload
                }
            }
        }

        public async Task ShowDevToolsAsync() {
            if (currentPage != null) {
                await browsers.ShowDevToolsAsync(currentPage.path);
            }
        }

        public void Clear() {
            browsers.Clear();
            dynamicPageLoadDelayTimer.Stop();
        }

        async void OnDynamicPageLoadDelayTimer() { // 'async void' because of the need to use 'await'
            try {
                if (currentPage != null) {
                    await LoadAsync(currentPage);
                }
            }
            catch (Exception) { }
        }

        Browsers browsers;
        MemoryPage currentPage;
        OneTickTimer dynamicPageLoadDelayTimer;
    }
}
