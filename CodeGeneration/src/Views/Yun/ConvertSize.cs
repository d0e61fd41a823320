/*
 * Turns a bound byte count into display text through FilesOperate.convertFileSize; conversion back
 * is not supported and yields null.
 */
using System;
using System.Windows.Data;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// Size display converter; the way back gives null.
    /// </summary>
    public class ConvertSize : IValueConverter
    {
        /// <summary>
        /// Null shows as empty text; ToInt64 rounds fractions to even, so 2.5 becomes 2.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            // 字节数显示为B、KB、MB、GB
            return value == null ? "" : CodeGeneration.FilesOP.FilesOperate.convertFileSize(System.Convert.ToInt64(value));
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }
    }
}
