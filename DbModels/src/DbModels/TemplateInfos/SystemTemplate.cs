namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 系统模板
    /// </summary>
    public static class SystemTemplate
    {
        /// <summary>
        /// 没有生成器时保存全局参数的本地配置
        /// </summary>
        public static GenerateModel LocalConfig { get; } = new GenerateModel();
    }
}
