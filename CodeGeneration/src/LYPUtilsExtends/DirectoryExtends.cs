/*
 * Visits every file under a folder and its subfolders, stopping as soon as the callback returns
 * false.
 */
using System;
using System.IO;

namespace LYPUtilsExtends
{
    /// <summary>
    /// 目录扩展
    /// </summary>
    public static class DirectoryExtends
    {
        /// <summary>
        /// 目录下（含子目录）的每个文件执行action，action返回false时停止
        /// </summary>
        public static void ForeachFiles(this DirectoryInfo dir, Func<FileInfo, bool> action)
        {
            // Files are enumerated lazily, so stopping early skips the rest of the scan; the order
            // is whatever the file system returns.
            foreach (var file in dir.EnumerateFiles("*", SearchOption.AllDirectories))
            {
                if (!action(file))
                {
                    return;
                }
            }
        }
    }
}
