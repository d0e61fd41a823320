/*
 * A value converter that shows an element only when the last logged-in user's type ranks high
 * enough. It ignores the bound value. It compares the numeric value of
 * GalveLorUtils.GetLastUserInfo().UserType against a threshold list set through the
 * comma-separated Types property, and the list falls back to Vip.
 */
using DbModels;
using SOLVARIAPrism.Modles.Interfaces;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using GalveLor;

namespace CodeGeneration.Converts
{
    /// <summary>
    /// 会员显示转接器
    /// </summary>
    public class ConverterVipVisibility : IValueConverter
    {
        private UserTypes[] VisibilityUserTypes { get; set; }
        string types;
        public string Types
        {
            get { return types; }
            set
            {
                types = value;
                // Each comma-separated name goes through Enum.Parse, which throws on an unknown
                // name. Empty entries are dropped, and a null value clears the list.
                VisibilityUserTypes = value?.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(item => { return (UserTypes)Enum.Parse(typeof(UserTypes), item); }).ToArray();


            }
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var logus = GalveLorUtils.GetLastUserInfo();
            // When no Types were set, Vip becomes the threshold and is stored, so later calls keep
            // it.
            VisibilityUserTypes = VisibilityUserTypes == null ? new[] { UserTypes.Vip } : VisibilityUserTypes;
            // The result is Visible when the user's type value is at least any listed type's
            // value, so the smallest threshold decides. Otherwise it is Hidden, which keeps the
            // element's layout space.
            var rx = VisibilityUserTypes.Any(item => { var qw = (int)item; var qs = (int)logus.UserType; return qs >= qw; }) ? Visibility.Visible : Visibility.Hidden;
            return rx;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
