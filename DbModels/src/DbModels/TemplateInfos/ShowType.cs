namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 模板编辑器的显示方式
    /// </summary>
    public enum ShowType
    {
        /// <summary>
        /// 生成器：编辑模板并生成
        /// </summary>
        Generaror,
        /// <summary>
        /// 只显示结果
        /// </summary>
        Single
    }
}
