namespace GalveLor.Entity
{
    /// <summary>
    /// 云目录对应的本地目录下的一个文件或目录
    /// </summary>
    public class LocalFileinfo
    {
        /// <summary>
        /// 完整路径
        /// </summary>
        public string Path { get; set; }

        /// <summary>
        /// 是目录
        /// </summary>
        public bool IsDir { get; set; }
    }
}
