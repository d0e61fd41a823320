using System.IO;
using Microsoft.Win32;

namespace SOLVARIAUtils
{
    /// <summary>
    /// 打开文件、文件夹的对话框
    /// </summary>
    public static class DialogHelper
    {
        /// <summary>
        /// 选择文件，从给出的文件所在目录开始
        /// </summary>
        public static bool? OpenFileDialog(out string path, string initialFile)
        {
            var dialog = new OpenFileDialog { CheckFileExists = true };
            if (!string.IsNullOrEmpty(initialFile))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(initialFile);
                dialog.FileName = Path.GetFileName(initialFile);
            }
            var ret = dialog.ShowDialog();
            path = dialog.FileName;
            return ret;
        }

        /// <summary>
        /// 选择文件夹，从给出的文件夹开始
        /// </summary>
        public static bool? OpenFolderDialog(out string path, string initialFolder)
        {
            var dialog = new OpenFolderDialog();
            if (!string.IsNullOrEmpty(initialFolder) && Directory.Exists(initialFolder))
            {
                dialog.InitialDirectory = initialFolder;
            }
            var ret = dialog.ShowDialog();
            path = dialog.FolderName;
            return ret;
        }
    }
}
