using System.IO;

namespace CodeGeneration.Servers
{
    /// <summary>
    /// 文件路径
    /// </summary>
    public static class FileInfoHelper
    {
        /// <summary>
        /// 连接目录和相对路径，相对路径为空时为目录本身
        /// </summary>
        public static string CombinePath(string dir, string relativePath)
        {
            return string.IsNullOrEmpty(relativePath) ? dir : Path.Combine(dir, relativePath);
        }

        /// <summary>
        /// 建立文件所在的目录
        /// </summary>
        public static void CreateFilePath(string filePath)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
        }
    }
}
