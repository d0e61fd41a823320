/*
 * Code-behind that creates a FindPwdWinViewModel, hands it this window, and then calls InitXYMImg;
 * the view model does the rest of the window's work.
 */
using CodeGeneration.ViewModels.User;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CodeGeneration.Views.User
{
    /// <summary>
    /// FindPwdWin.xaml 的交互逻辑
    /// </summary>
    public partial class FindPwdWin : MetroWindow
    {
        public FindPwdWin()
        {
            InitializeComponent();
            ViewModel = new FindPwdWinViewModel();
            ViewModel.SetView(this);
            ViewModel.InitXYMImg();
        }

        private CodeGeneration.ViewModels.User.FindPwdWinViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Runs on mouse-up over the image and repeats the same InitXYMImg call the constructor
        /// made.
        /// </summary>
        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ViewModel.InitXYMImg();
        }
    }
}
