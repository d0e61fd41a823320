/*
 * Small file helpers. They detect encoding from a BOM, read lengths and text with -1 or an empty
 * string for missing files, and create, overwrite or append to files.
 */
using System.IO;
using System.Text;

namespace LYPUtils
{
    /// <summary>
    /// 文件读写
    /// </summary>
    public static class FileHelper
    {
        /// <summary>
        /// 由文件开头的BOM得到编码，没有BOM时为null
        /// </summary>
        public static Encoding GetEncoding(string path)
        {
            // The buffer starts zeroed, so bytes missing from a file shorter than four bytes
            // compare as 0, and an empty file returns null.
            var head = new byte[4];
            using (var stream = File.OpenRead(path))
            {
                stream.Read(head, 0, 4);
            }
            if (head[0] == 0xEF && head[1] == 0xBB && head[2] == 0xBF) return Encoding.UTF8;
            // FF FE marks little-endian UTF-16, which is Encoding.Unicode; FE FF below marks
            // big-endian.
            if (head[0] == 0xFF && head[1] == 0xFE) return Encoding.Unicode;
            if (head[0] == 0xFE && head[1] == 0xFF) return Encoding.BigEndianUnicode;
            return null;
        }

        public static long GetFileBytesLength(string path)
        {
            return File.Exists(path) ? new FileInfo(path).Length : -1;
        }

        public static string ReadText(string path)
        {
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>
        /// 建立空文件（已有时清空）
        /// </summary>
        public static void CreateNewFile(string path)
        {
            // GetFullPath lets a bare file name still yield its folder, and CreateDirectory does
            // nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, new byte[0]);
        }

        public static void WriteTxt(string path, string text)
        {
            // A null text writes an empty file.
            File.WriteAllText(path, text ?? "");
        }

        /// <summary>
        /// 追加写入
        /// </summary>
        public static void WriteBuffer(string path, byte[] buffer)
        {
            // Append mode creates the file when missing, and the file is opened and closed on
            // every call.
            using (var stream = new FileStream(path, FileMode.Append))
            {
                stream.Write(buffer, 0, buffer.Length);
            }
        }
    }
}
