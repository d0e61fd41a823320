namespace LYPUtils
{
    /// <summary>
    /// 映射文件（JSON）的编辑设置
    /// </summary>
    public class LmdMap_Config_Class : FileConfigBase
    {
        /// <summary>
        /// 映射文件的内容，UTF-8
        /// </summary>
        public byte[] InTextLmd { get; set; }
    }
}
