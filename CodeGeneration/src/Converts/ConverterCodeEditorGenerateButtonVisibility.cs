/*
 * A multi-binding converter that returns the string "Visible" or "Collapsed" from a bool flag and
 * a FileInfomation's file type.
 */
using DbModels;
using DbModels.TemplateInfos;
using System;

namespace CodeGeneration.Converts
{
    public class ConverterCodeEditorGenerateButtonVisibility : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // values[0] must be a FileInfomation and values[1] a bool. The flag is tested first,
            // so when it is true values[0] is never read; otherwise only a NoAdd file type yields
            // "Visible".
            return ((bool)values[1] || (values[0] as FileInfomation).FileType == FileTypeEnum.NoAdd) ? "Visible" : "Collapsed";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
