/*
 * Window for saving a plan set. It creates and links its view model, restores the stored window
 * settings on construction and saves them when the window closes.
 */
using System.Windows;
using MahApps.Metro.Controls;
using CodeGeneration.ViewModels.PLMoban;

namespace CodeGeneration.Views.PLMoban {
    /// <summary>
    /// SavePlModelSetWin.xaml 的交互逻辑
    /// </summary>
    public partial class SavePlModelSetWin : MetroWindow {
        public SavePlModelSetWin() {
            InitializeComponent();
            ViewModel = new SavePlModelSetWinViewModel();
            ViewModel.SetView(this);
            WindowSetting.Restore(this);

            Closing += (sender, e) => {
                // The settings are saved on every close, whatever the dialog's outcome.
                WindowSetting.Save(this);
            };
        }

        /// <summary>
        /// 视图模型，打开前设置要保存的输出项、连接和是否项目方案
        /// </summary>
        internal SavePlModelSetWinViewModel ViewModel { get; }
    }

}
