/*
 * Map editor window. The constructor creates one view model per window and links it, and the
 * ViewModel property exposes it read-only.
 */
using System.Windows;
using MahApps.Metro.Controls;
using CodeGeneration.ViewModels.Maps;

namespace CodeGeneration.Views.Maps {
    /// <summary>
    /// EidtorMapWin.xaml 的交互逻辑
    /// </summary>
    public partial class EidtorMapWin : MetroWindow {
        public EidtorMapWin() {
            InitializeComponent();
            ViewModel = new EidtorMapWinViewModel();
            ViewModel.SetView(this);
        }

        /// <summary>
        /// 视图模型，打开前设置要编辑的映射文件（MapFileInfomation）
        /// </summary>
        internal EidtorMapWinViewModel ViewModel { get; }

    }
}
