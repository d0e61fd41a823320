using System.Windows;
using MahApps.Metro.Controls;

namespace CodeGeneration.Views.Maps {
    /// <summary>
    /// EidtorMapWin.xaml 的交互逻辑
    /// </summary>
    public partial class EidtorMapWin : MetroWindow {
        /// <summary>
        /// Only loads the XAML; all behaviour comes from bindings.
        /// </summary>
        public EidtorMapWin() {
            InitializeComponent();
        }

    }
}
