namespace LYPUtils
{
    /// <summary>
    /// 文件或目录
    /// </summary>
    public enum FileType
    {
        File,
        Directory
    }
}
