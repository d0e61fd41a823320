/*
 * Small path helpers for copying folders, joining paths and creating a file's parent folder.
 */
using System.IO;
using LYPUtils;

namespace CodeGeneration.ViewModels
{
    /// <summary>
    /// 文件和目录的路径操作
    /// </summary>
    public static class FileInfoHelper
    {
        /// <summary>
        /// 所在目录
        /// </summary>
        public static string GetDirParent(string path)
        {
            return Path.GetDirectoryName(path);
        }

        /// <summary>
        /// 把目录sourceDirName复制为destDirName所在目录下名为newName的目录
        /// </summary>
        public static void DirectoryCopy(string sourceDirName, string destDirName, string newName)
        {
            // The copy lands beside destDirName, not inside it; for example, destDirName C:\a\b
            // with newName c gives C:\a\c.
            new DirectoryInfo(sourceDirName).CopyTo(new DirectoryInfo(Path.Combine(GetDirParent(destDirName), newName)));
        }

        /// <summary>
        /// 连接目录和相对路径，相对路径为空时为目录本身
        /// </summary>
        public static string CombinePath(string dir, string relativePath)
        {
            // A null or empty relativePath returns dir unchanged; for example, ("out", "") gives
            // "out".
            return string.IsNullOrEmpty(relativePath) ? dir : Path.Combine(dir, relativePath);
        }

        /// <summary>
        /// 建立文件所在的目录
        /// </summary>
        public static void CreateFilePath(string filePath)
        {
            // GetFullPath runs first, so a bare file name still resolves to the current directory;
            // a folder that already exists is left as it is.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
        }
    }
}
