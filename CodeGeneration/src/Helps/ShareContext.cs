namespace CodeGeneration.Helps
{
    /// <summary>
    /// 共享时的环境：选择的语言
    /// </summary>
    public class ShareContext
    {
        /// <summary>
        /// 语言代码，LanguagesHelp.Names中的位置
        /// </summary>
        public int language { get; set; } = -1;
    }
}
