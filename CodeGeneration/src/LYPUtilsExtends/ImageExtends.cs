/*
 * Decodes image bytes into a frozen BitmapImage that WPF can display.
 */
using System.IO;
using System.Windows.Media.Imaging;

namespace LYPUtilsExtends
{
    /// <summary>
    /// 图片扩展
    /// </summary>
    public static class ImageExtends
    {
        /// <summary>
        /// 图片的字节转为界面可显示的图片
        /// </summary>
        public static BitmapImage ToBitmapImage(this byte[] bytes)
        {
            var image = new BitmapImage();
            image.BeginInit();
            // OnLoad decodes the whole image during EndInit, so the memory stream is not needed
            // afterwards; bad data throws there.
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = new MemoryStream(bytes);
            image.EndInit();
            // Freezing makes the image read-only and usable from any thread.
            image.Freeze();
            return image;
        }
    }
}
