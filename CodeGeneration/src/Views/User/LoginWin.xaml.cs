/*
 * Code-behind for the login window. It builds a LoginWinViewModel, passes itself to it and calls
 * InitXYMImg. After that it only forwards input: typed passwords and image clicks go to the view
 * model, and a text click opens a FindPwdWin dialog.
 */
using CodeGeneration.ViewModels.Config;
using CodeGeneration.ViewModels.User;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CodeGeneration.Views.User
{
    /// <summary>
    /// LoginWin.xaml 的交互逻辑
    /// </summary>
    public partial class LoginWin : MetroWindow
    {
        public LoginWin()
        {
            InitializeComponent();
            ViewModel = new LoginWinViewModel();
            ViewModel.SetView(this);
            ViewModel.InitXYMImg();
        }

        /// <summary>
        /// Returns a new window on each call instead of a shared instance.
        /// </summary>
        public static LoginWin GetInstance()
        {
            return new LoginWin();
        }

        /// <summary>
        /// 密码框不能绑定，输入时交给视图模型
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ViewModel.Pwd = ((PasswordBox)sender).Password;
        }
        private CodeGeneration.ViewModels.User.LoginWinViewModel ViewModel
        {
            get;
            set;
        }

        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModel.InitXYMImg();
        }



        private void TextBlock_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The dialog is modal and owned by this login window, so the login window stays
            // blocked until the password window closes.
            new FindPwdWin { Owner = this }.ShowDialog();
        }
    }
}
