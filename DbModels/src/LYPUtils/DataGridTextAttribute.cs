using System;
using System.Windows;

namespace LYPUtils
{
    /// <summary>
    /// 数据表格的文本列
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class DataGridTextAttribute : Attribute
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
        /// 导出Excel时的水平对齐
        /// </summary>
        public HorizontalAlignment ExcelHorizontalAlignment { get; set; }
    }
}
