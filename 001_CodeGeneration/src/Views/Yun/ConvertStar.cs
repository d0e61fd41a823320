using System;
using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// Star display converter; both directions return null.
    /// </summary>
    public class ConvertStar : IValueConverter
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
