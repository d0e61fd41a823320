/*
 * A multi-binding converter that turns two bool inputs into a brush: green when they differ and
 * black when they match.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace CodeGeneration.Converts
{
    class ConverterNotManualBackground : IMultiValueConverter
    {
        /// <summary>
        /// These static brushes are created once and shared by every binding that uses this
        /// converter.
        /// </summary>
        static SolidColorBrush Green = new SolidColorBrush(Colors.Green);
        static SolidColorBrush Black = new SolidColorBrush(Colors.Black);
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // For example, (true, false) gives Green and (true, true) gives Black. Both values
            // must be bools, or the cast throws.
            return (bool)values[0] != (bool)values[1] ? Green : Black;

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
