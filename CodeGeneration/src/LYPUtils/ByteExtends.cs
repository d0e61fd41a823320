using System.Text;

namespace LYPUtils
{
    /// <summary>
    /// 文字与UTF-8字节
    /// </summary>
    public static class ByteExtends
    {
        public static byte[] To_UTF8_ByteArray(this string text)
        {
            return Encoding.UTF8.GetBytes(text ?? string.Empty);
        }

        /// <summary>
        /// 字节作为UTF-8文字重新编码，去掉文字前的BOM
        /// </summary>
        public static byte[] ToUTF8Encoding(this byte[] bytes)
        {
            return Encoding.UTF8.GetBytes(bytes.ToStringByUTF8());
        }

        public static string ToStringByUTF8(this byte[] bytes)
        {
            return bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }
    }
}
