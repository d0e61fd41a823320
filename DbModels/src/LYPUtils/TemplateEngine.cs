namespace LYPUtils
{
    /// <summary>
    /// 模板引擎
    /// </summary>
    public static class TemplateEngine
    {
        /// <summary>
        /// 模板文件的编辑设置：编辑器可生成代码
        /// </summary>
        public class TemplateConfig : FileConfigBase
        {
        }
    }
}
