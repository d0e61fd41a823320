namespace DbModels.MainWinCls.Models
{
    /// <summary>
    /// 共享模板里的一个文件
    /// </summary>
    public class TempTpl_Info_Entity
    {
        /// <summary>
        /// 远程路径，相对路径
        /// </summary>
        public string FilePath { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// 上传时的压缩文件
        /// </summary>
        public byte[] FileBytes { get; set; }
    }
}
