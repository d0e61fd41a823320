/*
 * About window. It links a fresh view model, lets the user drag the window by its body and opens
 * the licence file on request.
 */
using System.Windows;
using System.Windows.Input;
using MahApps.Metro.Controls;
using CodeGeneration.ViewModels.Helper;

namespace CodeGeneration.Views.Helper {
    /// <summary>
    /// AboutWin.xaml 的交互逻辑
    /// </summary>
    public partial class AboutWin : MetroWindow {
        public AboutWin() {
            InitializeComponent();
            // The view model is not kept in a field. SetView alone links it.
            new AboutWinViewModel().SetView(this);
        }

        public static AboutWin GetInstance() {
            return new AboutWin();
        }

        private void MetroWindow_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            DragMove();
        }

        private void LicenceClick(object sender, RoutedEventArgs e) {
            // With shell execute, the relative name resolves against the working directory and
            // opens in the associated program.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("licence.txt") { UseShellExecute = true });
        }
    }
}
