using System.IO;

namespace SOLVARIAUtils
{
    /// <summary>
    /// 文件的扩展
    /// </summary>
    public static class FileExtends
    {
        extension(File)
        {
            /// <summary>
            /// 存在的文件的完整路径（绝对路径或相对当前目录），不存在时为空
            /// </summary>
            public static string ExistsRelativeAbsolute(string path)
            {
                return !string.IsNullOrEmpty(path) && File.Exists(path) ? Path.GetFullPath(path) : null;
            }
        }
    }
}
