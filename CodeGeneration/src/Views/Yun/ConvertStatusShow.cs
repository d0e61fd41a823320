/*
 * Binding converter that maps a StartStus value to a Visibility. The two Visibility results and
 * the status to match are settable properties. A value that is not a StartStus, null included,
 * gets NotEqualVisibility, and ConvertBack always gives null.
 */
using CodeGeneration.ViewModels.FilesManage;
using CodeGeneration.ViewModels.Yun;
using System;
using System.Windows;
using System.Windows.Data;

namespace CodeGeneration.Views.Yun
{
    public class ConvertStatusShow : IValueConverter
    {
        /// <summary>
        /// Visibility.Visible is the enum's zero value, so any Visibility property left unset makes
        /// the converter return Visible for that case.
        /// </summary>
        public Visibility EqualVisibility
        {
            get;
            set;
        }

        public Visibility NotEqualVisibility
        {
            get;
            set;
        }

        public StartStus EqualStatus
        {
            get;
            set;
        }

        /// <summary>
        /// EqualVisibility when the bound status equals EqualStatus, otherwise NotEqualVisibility.
        /// </summary>
        public object Convert( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return value is StartStus status && status == EqualStatus ? EqualVisibility : NotEqualVisibility;
        }

        public object ConvertBack( object value, Type targetType, object parameter, System.Globalization.CultureInfo culture )
        {
            return null;
        }
    }
}
