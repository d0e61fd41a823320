using System;
using System.Windows.Controls;
using System.Windows.Data;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// Binding converter for column widths: a share of the list width; the way back gives null.
    /// </summary>
    public class ConvertColumnsWidth : IValueConverter
    {
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // 宽度乘以参数给出的比例（默认1），减去滚动条等的边距
            var width = value is double d && !double.IsNaN(d) ? d : 0;
            var ratio = parameter == null ? 1 : System.Convert.ToDouble(parameter, System.Globalization.CultureInfo.InvariantCulture);
            return Math.Max(20, width * ratio - 10);
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }
    }
}
