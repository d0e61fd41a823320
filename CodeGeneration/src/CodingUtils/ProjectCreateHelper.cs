using Microsoft.Win32;

namespace CodingUtils
{
    /// <summary>
    /// 项目目录
    /// </summary>
    public static class ProjectCreateHelper
    {
        /// <summary>
        /// 选择目录，取消时为空
        /// </summary>
        public static string DialogDir()
        {
            var dialog = new OpenFolderDialog();
            return dialog.ShowDialog() == true ? dialog.FolderName : null;
        }
    }
}
