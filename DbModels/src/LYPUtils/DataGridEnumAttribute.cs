using System;

namespace LYPUtils
{
    /// <summary>
    /// 数据表格的枚举列，EnumString 形如 "0#否|1#是"
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataGridEnumAttribute : Attribute
    {
        /// <summary>
        /// 列头
        /// </summary>
        public string HeaderName { get; set; }

        /// <summary>
        /// 单元格样式的资源名
        /// </summary>
        public string ElementStyle { get; set; }

        /// <summary>
        /// 值和显示文字
        /// </summary>
        public string EnumString { get; set; }
    }
}
