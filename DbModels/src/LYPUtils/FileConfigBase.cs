namespace LYPUtils
{
    /// <summary>
    /// 文件在编辑器中的设置
    /// </summary>
    public abstract class FileConfigBase
    {
        /// <summary>
        /// 编辑器字号
        /// </summary>
        public double FontSize { get; set; }
    }
}
