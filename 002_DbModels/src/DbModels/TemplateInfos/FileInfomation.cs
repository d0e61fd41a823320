using System.IO;

namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 模板树中的文件
    /// </summary>
    public class FileInfomation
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
            get { return Path.Combine(FilePath ?? string.Empty, FileName); }
        }
    }
}
