/*
 * Pairs a property name with the column header shown for it.
 */
namespace LYPUtils
{
    /// <summary>
    /// 表格列名：属性名与显示的列头
    /// </summary>
    public class XHeaderName
    {
        public string Name { get; set; }

        public string HeaderName { get; set; }
    }
}
