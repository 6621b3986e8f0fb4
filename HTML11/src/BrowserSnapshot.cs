using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Core;

namespace HTML11 {
    /// <summary>
    /// Covers the browsers' grid with a still image of what it shows while a browser reloads, so that
    /// the pane does not flash.
    /// </summary>
    class BrowserSnapshot {
        public BrowserSnapshot(Image snapshotImage, Grid browsersGrid) {
            this.snapshotImage = snapshotImage;
            this.browsersGrid = browsersGrid;
            snapshotImage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the image until the reloading browser's load ends.
        /// </summary>
        public void Activate(BrowserControl reloading, BrowserControl visible) {
            BitmapSource bitmap = Capture(visible);
            if (bitmap == null) {
                return;
            }
            snapshotImage.Source = bitmap;
            snapshotImage.Visibility = Visibility.Visible;
            if (reloadingBrowser != null) {
                reloadingBrowser.LoadEnd -= Deactivate;
            }
            reloadingBrowser = reloading.GetBrowser();
            reloadingBrowser.LoadEnd += Deactivate;
        }

        void Deactivate() {
            reloadingBrowser.LoadEnd -= Deactivate;
            reloadingBrowser = null;
            snapshotImage.Visibility = Visibility.Hidden;
            snapshotImage.Source = null;
        }

        /// <summary>
        /// Returns null when the visible browser has painted nothing yet (its middle pixel is
        /// transparent), so that no blank image covers the pane.
        /// </summary>
        BitmapSource Capture(BrowserControl visible) {
            int width = (int)browsersGrid.ActualWidth;
            int height = (int)browsersGrid.ActualHeight;
            if (width == 0 || height == 0) {
                return null;
            }
            RenderTargetBitmap bitmap = new RenderTargetBitmap(width, height, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(browsersGrid);
            FrameworkElement control = visible.GetControl();
            Point middle = control.TranslatePoint(new Point(control.ActualWidth / 2, control.ActualHeight / 2), browsersGrid);
            int x = Math.Max(0, Math.Min(width - 1, (int)middle.X));
            int y = Math.Max(0, Math.Min(height - 1, (int)middle.Y));
            if (!BitmapUtils.IsFormatSupported(bitmap) || BitmapUtils.IsPixelTransparent(bitmap, x, y)) {
                return null;
            }
            return bitmap;
        }

        Image snapshotImage;
        Grid browsersGrid;
        BaseBrowser reloadingBrowser;
    }
}
