/*
 * Extension methods that move a file or folder through one call, and copy a whole folder by
 * handing both full paths to DirUtils.CopyFolder.
 */
using System.IO;

namespace LYPUtils
{
    /// <summary>
    /// 文件和目录的移动、复制
    /// </summary>
    public static class FileSystemInfoExtends
    {
        /// <summary>
        /// 移动文件或目录
        /// </summary>
        public static void MoveTo(this FileSystemInfo info, string target)
        {
            // Anything that is not a DirectoryInfo is cast to FileInfo, so the matching MoveTo
            // runs for either kind.
            if (info is DirectoryInfo dir)
                dir.MoveTo(target);
            else
                ((FileInfo)info).MoveTo(target);
        }

        /// <summary>
        /// 复制目录和它的全部内容
        /// </summary>
        public static void CopyTo(this DirectoryInfo source, DirectoryInfo target)
        {
            DirUtils.CopyFolder(source.FullName, target.FullName, false);
        }
    }
}
