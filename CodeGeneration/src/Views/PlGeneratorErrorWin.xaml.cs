/*
 * Window that creates and binds its PlGeneratorErrorWinViewModel at construction and exposes it,
 * so callers can fill it between creating and showing the window.
 */
using CodeGeneration.ViewModels;
using MahApps.Metro.Controls;

namespace CodeGeneration.Views
{
    /// <summary>
    /// PlGeneratorErrorWin.xaml 的交互逻辑
    /// </summary>
    public partial class PlGeneratorErrorWin : MetroWindow
    {
        public PlGeneratorErrorWin()
        {
            InitializeComponent();
            ViewModel = new PlGeneratorErrorWinViewModel();
            ViewModel.SetView(this);
        }

        /// <summary>
        /// 视图模型，打开前设置错误列表
        /// </summary>
        internal PlGeneratorErrorWinViewModel ViewModel { get; }
    }
}
