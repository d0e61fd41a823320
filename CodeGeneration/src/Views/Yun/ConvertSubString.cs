using System;
using System.Windows.Data;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// Substring display converter: cuts the text to the parameter length; the way back gives null.
    /// </summary>
    public class ConvertSubString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // 超过参数给出的长度时截断并加省略号
            var text = value as string ?? "";
            var length = parameter == null ? 20 : System.Convert.ToInt32(parameter);
            return text.Length > length ? text.Substring(0, length) + "..." : text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
