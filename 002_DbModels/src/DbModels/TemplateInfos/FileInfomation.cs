using LYPUtils;
using System.Collections.ObjectModel;
using System.IO;

namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 模板树中的文件
    /// </summary>
    public partial class FileInfomation : CanCheckTreeBase
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// 文件所在目录
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// 完整路径
        /// </summary>
        public string GetFullName
        {
            get { return FullPath ?? Path.Combine(FilePath ?? string.Empty, FileName); }
        }

        /// <summary>
        /// 完整路径
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// 文件或目录
        /// </summary>
        public FileType Type { get; set; }

        /// <summary>
        /// 所在目录的节点
        /// </summary>
        public FileInfomation ParentItem { get; set; }

        /// <summary>
        /// 子文件和子目录
        /// </summary>
        public ObservableCollection<FileInfomation> SubFileInfomations { get; set; } = new ObservableCollection<FileInfomation>();

        /// <summary>
        /// 名称
        /// </summary>
        public string Name
        {
            get { return Path.GetFileName(FullPath); }
        }
    }
}
