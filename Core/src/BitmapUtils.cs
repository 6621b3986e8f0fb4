/*
 * Reads alpha from 32-bit BGRA bitmaps. IsFormatSupported confirms the four-byte layout that
 * IsPixelTransparent assumes, so callers should check it first.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace Core
{
    public class BitmapUtils
    {
        public static bool IsFormatSupported(BitmapSource bitmap)
        {
            return bitmap.Format == System.Windows.Media.PixelFormats.Bgra32 ||
                   bitmap.Format == System.Windows.Media.PixelFormats.Pbgra32;
        }

        public static bool IsPixelTransparent(BitmapSource bitmap, int x, int y)
        {
            int BYTES_PER_PIXEL = 4;
                
            var stride = BYTES_PER_PIXEL * bitmap.PixelWidth;
            var pixels = new byte[BYTES_PER_PIXEL];
            var sourceRect = new Int32Rect(x, y, 1, 1);
            bitmap.CopyPixels(sourceRect, pixels, stride, 0);
            // Bytes arrive as blue, green, red, alpha, so index 3 is alpha, and zero means fully
            // transparent.
            return pixels[3] == 0;
        }
    }
}
