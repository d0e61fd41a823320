/*
 * String helpers for empty checks, taking a tail, images, opening a browser and the clipboard.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LYPUtils
{
    /// <summary>
    /// 字符串扩展
    /// </summary>
    public static class StringExtends
    {
        /// <summary>
        /// 不为null也不为空
        /// </summary>
        public static bool HasValue(this string str)
        {
            return !string.IsNullOrEmpty(str);
        }

        /// <summary>
        /// 从start起的部分，不比start长时为整个字符串
        /// </summary>
        public static string SubTool(this string text, int start)
        {
            // Worked example: "abc".SubTool(1) gives "bc", while "abc".SubTool(3) and null come
            // back unchanged.
            if (text == null || text.Length <= start)
                return text;
            return text.Substring(start);
        }

        /// <summary>
        /// 资源路径转为图片
        /// </summary>
        public static ImageSource ToImageSource(this string uri)
        {
            // RelativeOrAbsolute accepts both pack or relative resource paths and full URIs.
            return new BitmapImage(new Uri(uri, UriKind.RelativeOrAbsolute));
        }

        /// <summary>
        /// 用系统浏览器打开网址
        /// </summary>
        public static void GoToWebBrowser(this string url)
        {
            // UseShellExecute makes the shell open the URL with its default handler instead of
            // treating it as a program path.
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }

        /// <summary>
        /// 复制到剪贴板
        /// </summary>
        public static void ToClipboard(this string text)
        {
            // The WPF clipboard needs an STA thread, normally the UI thread.
            Clipboard.SetText(text);
        }
    }
}
