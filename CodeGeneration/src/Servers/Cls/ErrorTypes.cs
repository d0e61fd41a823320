using System.ComponentModel;

namespace CodeGeneration.Servers.Cls
{
    /// <summary>
    /// 生成错误的类型
    /// </summary>
    public enum ErrorTypes
    {
        /// <summary>
        /// 模板无法编译
        /// </summary>
        [Description("模板编译错误")]
        Compile,

        /// <summary>
        /// 模板执行出错
        /// </summary>
        [Description("生成错误")]
        Generate,

        /// <summary>
        /// 输出目录未设置或无法写入
        /// </summary>
        [Description("输出错误")]
        Output
    }
}
