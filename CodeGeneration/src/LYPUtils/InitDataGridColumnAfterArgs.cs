/*
 * Carries a grid, one of its columns and the reflected property for that column as a single
 * argument object holding just these three references.
 */
using System.Reflection;
using System.Windows.Controls;

namespace LYPUtils
{
    /// <summary>
    /// 表格列生成后的参数
    /// </summary>
    public class InitDataGridColumnAfterArgs
    {
        public DataGrid DataGrid { get; set; }

        public DataGridColumn Column { get; set; }

        public PropertyInfo Property { get; set; }
    }
}
