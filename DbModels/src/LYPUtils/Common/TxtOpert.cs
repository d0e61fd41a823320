/*
 * Reads and writes whole text files as UTF-8.
 */
using System.IO;
using System.Text;

namespace LYPUtils.Common
{
    /// <summary>
    /// 文本文件读写
    /// </summary>
    public static class TxtOpert
    {
        /// <summary>
        /// 读取全部文本
        /// </summary>
        public static string ReadTxtAll(string path)
        {
            return File.ReadAllText(path, Encoding.UTF8);
        }

        /// <summary>
        /// 写入文本，目录不存在时创建
        /// </summary>
        public static void WriteToFile(string path, string content)
        {
            // GetFullPath lets a bare file name resolve against the current directory.
            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllText(path, content, Encoding.UTF8);
        }
    }
}
