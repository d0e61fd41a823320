/*
 * Code-behind for the cloud template store window. It pairs itself with a YunStoreWinViewModel and
 * feeds it two inputs: the sort choice from radio buttons and the Enter key in the search box.
 */
using CodeGeneration.ViewModels.Config;
using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// YunStoreWin.xaml 的交互逻辑
    /// </summary>
    public partial class YunStoreWin : MetroWindow
    {
        /// <summary>
        /// Builds the cloud template store window with its view model.
        /// </summary>
        public YunStoreWin()
        {
            InitializeComponent();
            ViewModel = new YunStoreWinViewModel();
            ViewModel.SetView(this);
        }

        private CodeGeneration.ViewModels.Yun.YunStoreWinViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// The null test covers Checked events raised while InitializeComponent is still running,
        /// before ViewModel is assigned. The Tag of the RadioButton that changed goes through
        /// Convert.ToInt32, which throws on a non-numeric Tag.
        /// </summary>
        private void StackPanel_Checked(object sender, RoutedEventArgs e)
        {
            // 排序按钮的Tag为排序
            if (ViewModel != null && e.OriginalSource is RadioButton radio && radio.Tag != null)
                ViewModel.OrderBy = System.Convert.ToInt32(radio.Tag);
        }

        private void WatermarkTextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
                ViewModel.CmdSearch.Execute();
        }

    }
}
