// Stand-in for the CefSharp.Wpf package's browser control: see Cef.cs. It renders nothing; Load
// only reports the load as ended, so that the code around it can run.
using System;
using System.Windows.Controls;

namespace CefSharp
{
    public interface IWindowInfo
    {
    }

    public class LoadingStateChangedEventArgs : EventArgs
    {
        public LoadingStateChangedEventArgs(bool isLoading)
        {
            IsLoading = isLoading;
        }

        public bool IsLoading { get; private set; }
    }

    public interface IWebBrowser : IDisposable
    {
        event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;
        bool IsBrowserInitialized { get; }
        bool IsDisposed { get; }
        void Load(string url);
    }

    public static class WebBrowserExtensions
    {
        public static bool LoadHtml(this IWebBrowser browser, string html, string url)
        {
            // The html argument is ignored here, unlike CefSharp, which serves that html at the
            // url before loading it.
            browser.Load(url);
            return true;
        }

        public static void ShowDevTools(this IWebBrowser browser, IWindowInfo windowInfo = null, int inspectElementAtX = 0, int inspectElementAtY = 0)
        {
        }
    }
}

namespace CefSharp.Wpf
{
    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        public event EventHandler<LoadingStateChangedEventArgs> LoadingStateChanged;

        public bool IsBrowserInitialized { get { return !IsDisposed; } }

        public bool IsDisposed { get; private set; }

        public void Load(string url)
        {
            // Only raises the event at once with loading ended and navigates nowhere, unlike
            // CefSharp, which loads the page and reports progress later.
            LoadingStateChanged?.Invoke(this, new LoadingStateChangedEventArgs(false));
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
