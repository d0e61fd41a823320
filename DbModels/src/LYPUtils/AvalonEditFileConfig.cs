namespace LYPUtils
{
    /// <summary>
    /// 文本文件的编辑设置
    /// </summary>
    public class AvalonEditFileConfig : FileConfigBase
    {
    }
}
