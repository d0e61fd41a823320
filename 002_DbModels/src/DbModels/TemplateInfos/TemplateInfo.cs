namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 模板信息
    /// </summary>
    public class TemplateInfo
    {
        /// <summary>
        /// 模板所在目录
        /// </summary>
        public string TempPath { get; set; }
    }
}
