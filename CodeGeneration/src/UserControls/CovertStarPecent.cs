/*
 * Turns two bound values into a Thickness for a multi-binding, reading both as integers after a
 * null check. Every path, including a null in either slot and either result of the comparison,
 * returns a zero Thickness. Converting back returns null.
 */
namespace CodeGeneration.UserControls
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class CovertStarPecent : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The values array needs at least two entries, or indexing it throws before any
            // Thickness is built.
            if (values[0] == null || values[1]==null )
            {
                return new Thickness(0.0d, 0.0d, 0.0d, 0.0d);
            }
            var size = System.Convert.ToInt32(values[0]);
            var iindex = System.Convert.ToInt32(values[1]);
            if (iindex<=size)
            {
                return new Thickness(0.0d, 0.0d, 0.0d, 0.0d);
            }
            return new Thickness(0.0d, 0.0d, 0.0d, 0.0d);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
