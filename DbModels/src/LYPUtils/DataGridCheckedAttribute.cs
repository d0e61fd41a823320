using System;

namespace LYPUtils
{
    /// <summary>
    /// 数据表格的勾选列
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataGridCheckedAttribute : Attribute
    {
        /// <summary>
        /// 列头
        /// </summary>
        public string HeaderName { get; set; }

        /// <summary>
        /// 单元格样式的资源名
        /// </summary>
        public string ElementStyle { get; set; }
    }
}
