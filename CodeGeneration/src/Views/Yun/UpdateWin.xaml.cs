using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// UpdateWin.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateWin : MetroWindow
    {
        /// <summary>
        /// The XAML-defined content exists only after InitializeComponent has run.
        /// </summary>
        public UpdateWin()
        {
            InitializeComponent();
            var viewModel = new UpdateWinViewModel();
            viewModel.SetView(this);
            // 关闭后再次显示时重新检查
            IsVisibleChanged += (s, e) =>
            {
                if (IsVisible && IsLoaded)
                    viewModel.CheckAgain();
            };
        }

        /// <summary>
        /// Closing only hides the window, so the main window can show the same one again.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // 只隐藏，主窗体再次打开同一个窗体
            e.Cancel = true;
            Hide();
        }
    }
}
