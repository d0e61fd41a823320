/*
 * Adds a Path property to FileInfomation through a C# extension block. It stores nothing itself;
 * it reads and writes FullPath, so both names show the same value.
 */
using DbModels.TemplateInfos;

namespace LYPUtils
{
    /// <summary>
    /// 云同步窗体使用的模板文件成员
    /// </summary>
    public static class FileInfomationExtends
    {
        extension(FileInfomation fileInfomation)
        {
            /// <summary>
            /// 完整路径，即FullPath
            /// </summary>
            public string Path
            {
                get { return fileInfomation.FullPath; }
                set { fileInfomation.FullPath = value; }
            }
        }
    }
}
