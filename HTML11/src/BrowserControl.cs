using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace HTML11 {
    /// <summary>
    /// The element that holds a browser in the pane's grid, with a notice over it while the page's
    /// server does not answer.
    /// </summary>
    class BrowserControl {
        public BrowserControl(BaseBrowser browser) {
            this.browser = browser;
            notLiveNotice = new TextBlock() {
                Text = "The server does not answer. This is the last page it served.",
                Background = Brushes.LightYellow,
                Padding = new Thickness(4),
                TextWrapping = TextWrapping.Wrap,
                VerticalAlignment = VerticalAlignment.Top,
                Visibility = Visibility.Collapsed
            };
            // A mobile browser has the device's size, and so has its control; a desktop one fills the pane.
            control = new Grid() { Width = browser.browser.Width, Height = browser.browser.Height };
            control.Children.Add(browser.browser);
            control.Children.Add(notLiveNotice);
        }

        public BaseBrowser GetBrowser() {
            return browser;
        }

        public FrameworkElement GetControl() {
            return control;
        }

        public void SetLive(bool live) {
            notLiveNotice.Visibility = live ? Visibility.Collapsed : Visibility.Visible;
        }

        BaseBrowser browser;
        Grid control;
        TextBlock notLiveNotice;
    }
}
