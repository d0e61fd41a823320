using System;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Data;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// Binding converter for column widths; any binding that uses it gets null in both directions.
    /// </summary>
    public class ConvertColumnsWidth : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }
    }
}
