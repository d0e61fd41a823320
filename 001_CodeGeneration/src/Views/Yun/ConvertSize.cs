using System;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// Size display converter; both directions return null.
    /// </summary>
    public class ConvertSize : IValueConverter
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
