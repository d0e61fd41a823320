/*
 * Shows a bound rating with one decimal and a 分 suffix; converting back yields null.
 */
using System;
using System.Windows.Data;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// Star display converter; the way back gives null.
    /// </summary>
    public class ConvertStar : IValueConverter
    {
        /// <summary>
        /// Null gives empty text; 4.26 shows as 4.3分, formatted with the current culture rather
        /// than the culture argument.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // 评分显示为一位小数
            return value == null ? "" : $"{System.Convert.ToDouble(value):0.0}分";
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }
    }
}
