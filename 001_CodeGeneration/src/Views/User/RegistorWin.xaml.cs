using MahApps.Metro.Controls;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CodeGeneration.ViewModels.User;

namespace CodeGeneration.Views.User
{
    /// <summary>
    /// RegistorWin.xaml 的交互逻辑
    /// </summary>
    public partial class RegistorWin : MetroWindow
    {
        /// <summary>
        /// Registration window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegistorWin()
        {

        }

        /// <summary>
        /// View model for registration; null unless assigned.
        /// </summary>
        private CodeGeneration.ViewModels.User.RegistorWinViewModel ViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get; [MethodImpl(MethodImplOptions.NoInlining)]
            set;
        }

        /// <summary>
        /// Runs when the registration window has loaded.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Registor_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Left-button release on an image in the registration window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Private helper with no callers in this class.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void fj()
        {
        }
    }
}
