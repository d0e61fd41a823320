namespace DbModels.TemplateInfos
{
    /// <summary>
    /// 模板树中文件的种类
    /// </summary>
    public enum FileTypeEnum
    {
        /// <summary>
        /// 可以新建的普通文件
        /// </summary>
        Add,

        /// <summary>
        /// 不能新建的文件，编辑器总显示生成按钮
        /// </summary>
        NoAdd
    }
}
