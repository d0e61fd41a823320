using System.Windows;
using MahApps.Metro.Controls;

namespace CodeGeneration.Views.PLMoban {
    /// <summary>
    /// SavePlModelSetWin.xaml 的交互逻辑
    /// </summary>
    public partial class SavePlModelSetWin : MetroWindow {
        public SavePlModelSetWin() {
            InitializeComponent();

            // Window placement is saved while the window is closing, so the next open restores its
            // size and position.
            Closing += (sender, e) => {
                WindowSetting.Save(this);
            };
        }
    }

}
