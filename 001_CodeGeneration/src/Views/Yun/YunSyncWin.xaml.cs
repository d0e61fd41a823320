using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// YunSyncWin.xaml 的交互逻辑
    /// </summary>
    public partial class YunSyncWin : MetroWindow
    {
        /// <summary>
        /// Builds the template sync window; no XAML content is loaded here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public YunSyncWin()
        {

        }
        /// <summary>
        /// View model for the sync window; it stays null until something assigns it.
        /// </summary>
        private CodeGeneration.ViewModels.Yun.YunSyncWinViewModel ViewModel
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            set; [MethodImpl(MethodImplOptions.NoInlining)]
            get;
        }

        /// <summary>
        /// Meant to fill the service-side tree; it does nothing as written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitSeviceTreeView()
        {

        }

        /// <summary>
        /// Fires whenever the selected file tree node changes, with e.OldValue and e.NewValue
        /// holding the nodes involved.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TreeViewFiles_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {

        }

        /// <summary>
        /// Tunnelling right-button handler, so it runs before the tree's own handling of the press.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void treeViewConns_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {

        }

        /// <summary>
        /// Key handler on the service file tree, run before the tree reacts to the key.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void TreeViewServiceFiles_PreviewKeyUp(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Double-click on the current directory list.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LisCurrentDir_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Right-button release on the current directory list, the usual point to open a context
        /// menu.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LisCurrentDir_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {

        }
    }
}
