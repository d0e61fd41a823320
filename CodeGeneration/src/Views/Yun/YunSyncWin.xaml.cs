/*
 * Code-behind for the template sync window, which joins a local file tree and a cloud tree to a
 * YunSyncWinViewModel. Selection in both trees is pushed into the view model by event handlers.
 * Keys, double-clicks and right-clicks on the cloud side become view model calls or commands.
 */
using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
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
        /// Builds the template sync window with its view model.
        /// </summary>
        public YunSyncWin()
        {
            InitializeComponent();
            ViewModel = new YunSyncWinViewModel();
            ViewModel.SetView(this);
            InitSeviceTreeView();
        }
        private CodeGeneration.ViewModels.Yun.YunSyncWinViewModel ViewModel
        {
            get;
            set;
        }

        /// <summary>
        /// Hands the service-side tree's selection to the view model.
        /// </summary>
        private void InitSeviceTreeView()
        {
            // 云目录树的选择交给视图模型（TreeView的SelectedItem不能绑定）
            TreeViewServiceFiles.SelectedItemChanged += (s, e) => ViewModel.SelectServiceFileinfo = e.NewValue as DbModels.ServiceFileinfo;
        }

        private void TreeViewFiles_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // A cleared selection, or one that is not a FileInfomation, sets CurrentFileInfomation
            // to null.
            ViewModel.CurrentFileInfomation = e.NewValue as DbModels.TemplateInfos.FileInfomation;
        }

        private void treeViewConns_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // 右键先选中鼠标下的节点
            var item = e.OriginalSource as DependencyObject;
            // Starts from the element that was hit and walks up its visual parents until it finds
            // a TreeViewItem or runs out of parents; if none is found, nothing gets selected.
            while (item != null && !(item is TreeViewItem))
                item = System.Windows.Media.VisualTreeHelper.GetParent(item);
            if (item is TreeViewItem treeViewItem)
                treeViewItem.IsSelected = true;
        }

        private void TreeViewServiceFiles_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // F2改名，Delete删除
            var current = ViewModel.CurrentSeviceDir;
            // F2 ignores a node with no Parent, so top-level nodes are never passed to
            // AddOrModifyYunDir. For Delete, CanExecute is checked with "Yun" first, because
            // calling Execute directly skips the command's enabled state.
            if (e.Key == Key.F2 && current != null && current.Parent != null)
                ViewModel.AddOrModifyYunDir(current, true);
            else if (e.Key == Key.Delete && ((ICommand)ViewModel.CmdDelete).CanExecute("Yun"))
                ((ICommand)ViewModel.CmdDelete).Execute("Yun");
        }

        private void LisCurrentDir_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // 双击进入目录
            if (LisCurrentDir.SelectedItem is DbModels.ServiceFileinfo item && item.IsDir)
            {
                // Only directories react to a double-click. The item's Parent is expanded and the
                // item's own IsSelected flag is set.
                item.Parent.IsExpanded = true;
                item.IsSelected = true;
            }
        }

        private void LisCurrentDir_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A new menu is built on every right-click, with the list as PlacementTarget. Delete
            // passes "Yun", the same parameter the Delete key uses.
            var menu = new ContextMenu();
            menu.Items.Add(new MenuItem { Header = "下载", Command = ViewModel.CmdDownloadSelect });
            menu.Items.Add(new MenuItem { Header = "新建目录", Command = ViewModel.CmdNewDir, CommandParameter = "RandomNumber" });
            menu.Items.Add(new MenuItem { Header = "删除", Command = ViewModel.CmdDelete, CommandParameter = "Yun" });
            menu.PlacementTarget = LisCurrentDir;
            menu.IsOpen = true;
        }
    }
}
