/*
 * Hands the tree view's newly selected item to the view model found in DataContext as its current
 * file, passing null when the item is not a FileInfomation.
 */
using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
using System.Windows;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// SelectDownloadPathWin.xaml 的交互逻辑
    /// </summary>
    public partial class SelectDownloadPathWin : MetroWindow
    {
        public SelectDownloadPathWin()
        {
            // All behaviour is in the XAML.
            InitializeComponent();
            // The created view model is not kept in a field; the selection handler reaches a view
            // model only through DataContext.
            new SelectDownloadPathWinViewModel().SetView(this);
        }

        /// <summary>
        /// 选中的目录交给视图模型
        /// </summary>
        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            ((SelectDownloadPathWinViewModel)DataContext).CurrentFileInfomation = e.NewValue as DbModels.TemplateInfos.FileInfomation;
        }
    }
}
