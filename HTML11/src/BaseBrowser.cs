using System;
using System.Threading.Tasks;
using CefSharp;
using CefSharp.Wpf;

namespace HTML11 {
    /// <summary>
    /// A Chromium browser made for one page path. A static page is loaded from its editor text under its
    /// file's address, so that its relative stylesheets, scripts and images load; a server page by its URL.
    /// </summary>
    abstract class BaseBrowser {
        public delegate void EventHandler();
        public event EventHandler LoadEnd;

        public string url;
        public ChromiumWebBrowser browser;

        protected BaseBrowser(MemoryPage page) {
            url = page.path;
            browser = new ChromiumWebBrowser();
            browser.LoadingStateChanged += OnLoadingStateChanged;
        }

        public bool IsInitialized() {
            return browser.IsBrowserInitialized;
        }

        public void Reload(MemoryPage page) {
            Load(page);
        }

        /// <summary>
        /// Waits for the page that is loading, so that DevTools open on it rather than on the one before.
        /// </summary>
        public async Task ShowDevToolsAsync() {
            await pageLoaded.Task;
            browser.ShowDevTools();
        }

        protected void Load(MemoryPage page) {
            if (pageLoaded.Task.IsCompleted) {
                pageLoaded = new TaskCompletionSource<bool>();
            }
            if (page.IsStatic()) {
                browser.LoadHtml(page.data, new Uri(page.path).AbsoluteUri);
            }
            else {
                browser.Load(page.path);
            }
        }

        protected virtual void OnLoadEnd() {
        }

        void OnLoadingStateChanged(object sender, LoadingStateChangedEventArgs e) {
            if (!e.IsLoading) {
                // CEF reports on its own thread; the handlers run on the browser's.
                VSServices.BackgroundInvoke(() => {
                    pageLoaded.TrySetResult(true);
                    LoadEnd?.Invoke();
                    OnLoadEnd();
                }, browser.Dispatcher);
            }
        }

        TaskCompletionSource<bool> pageLoaded = new TaskCompletionSource<bool>();
    }
}
