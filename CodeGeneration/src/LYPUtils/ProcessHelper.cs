/*
 * Starts a file or folder with the program the system associates with it.
 */
using System.Diagnostics;

namespace LYPUtils
{
    /// <summary>
    /// 启动进程
    /// </summary>
    public static class ProcessHelper
    {
        /// <summary>
        /// 用系统关联的程序打开文件或目录
        /// </summary>
        public static void DoStart(string path)
        {
            // UseShellExecute lets the shell resolve documents and folders instead of requiring an
            // executable.
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }
    }
}
