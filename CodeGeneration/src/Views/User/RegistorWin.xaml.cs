/*
 * Code-behind that pairs the window with a RegistorWinViewModel. It copies both password boxes
 * into the view model's Model as the user types. It calls InitXYMImg when the window has loaded
 * and again whenever the image is clicked.
 */
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CodeGeneration.ViewModels.User;

namespace CodeGeneration.Views.User
{
    /// <summary>
    /// RegistorWin.xaml 的交互逻辑
    /// </summary>
    public partial class RegistorWin : MetroWindow
    {
        public RegistorWin()
        {
            InitializeComponent();
            ViewModel = new RegistorWinViewModel();
            ViewModel.SetView(this);
        }

        public static RegistorWin GetInstance()
        {
            return new RegistorWin();
        }

        /// <summary>
        /// 密码框不能绑定，输入时交给视图模型
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // One handler serves both boxes. A sender equal to txtPwd fills Pwd; any other sender
            // is treated as the repeat box and fills RepeatPwd from txtRepeatPwd.
            if (sender == txtPwd)
                ViewModel.Model.Pwd = txtPwd.Password;
            else
                ViewModel.Model.RepeatPwd = txtRepeatPwd.Password;
        }

        private CodeGeneration.ViewModels.User.RegistorWinViewModel ViewModel
        {
            get;
            set;
        }

        private void Registor_Loaded(object sender, RoutedEventArgs e)
        {
            ViewModel.InitXYMImg();
        }

        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModel.InitXYMImg();
        }

        private void fj()
        {
        }
    }
}
