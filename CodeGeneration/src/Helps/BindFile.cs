namespace CodeGeneration.Helps
{
    /// <summary>
    /// 绑定要共享的一个文件：相对模板根目录的目录、文件名和内容
    /// </summary>
    public class BindFile
    {
        public string FilePath { get; set; }

        public string FileName { get; set; }

        public byte[] Content { get; set; }
    }
}
