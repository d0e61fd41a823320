/*
 * Window that creates and binds its SaveToDirWinViewModel at construction and exposes it, so
 * callers fill it before showing.
 */
using CodeGeneration.ViewModels;
using MahApps.Metro.Controls;

namespace CodeGeneration.Views
{
    /// <summary>
    /// SaveToDirWin.xaml 的交互逻辑
    /// </summary>
    public partial class SaveToDirWin : MetroWindow
    {
        public SaveToDirWin()
        {
            InitializeComponent();
            ViewModel = new SaveToDirWinViewModel();
            ViewModel.SetView(this);
        }

        /// <summary>
        /// 视图模型，打开前设置连接、模板文件和编辑器
        /// </summary>
        internal SaveToDirWinViewModel ViewModel { get; }
    }
}
