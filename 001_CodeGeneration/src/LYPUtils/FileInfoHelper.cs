using System.IO;

namespace LYPUtils
{
    /// <summary>
    /// 目录
    /// </summary>
    public static class FileInfoHelper
    {
        public static class FileHelpers
        {
            /// <summary>
            /// 建立目录（含上级）
            /// </summary>
            public static void CreateDirs(string path)
            {
                Directory.CreateDirectory(path);
            }
        }
    }
}
