using CodeGeneration.ViewModels.Config;
using CodeGeneration.ViewModels.FilesManage;
using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;
using System.Windows;
using System.Windows.Controls;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// SharedYunWin.xaml 的交互逻辑
    /// </summary>
    public partial class SharedYunWin : MetroWindow
    {
        /// <summary>
        /// Builds the template sharing window with its view model.
        /// </summary>
        public SharedYunWin()
        {
            InitializeComponent();
            ViewModel = new SharedYunWinViewModel();
            ViewModel.SetView(this);
        }

        /// <summary>
        /// 共享窗体视图模型
        /// </summary>
        private SharedYunWinViewModel ViewModel { get; }

        /// <summary>
        /// Run before a tree item's check takes effect; returning true allows every check.
        /// </summary>
        private bool SelectFileinfomationTreeViewUserControl_CanCheckRunAfter()
        {
            return true ;
        }

        /// <summary>
        /// Receives the item that was just checked; it joins the upload list.
        /// </summary>
        private void SelectFileinfomationTreeViewUserControl_CheckAfter(DbModels.TemplateInfos.FileInfomation obj)
        {
            if (!ViewModel.ObsUploads.Contains(obj))
                ViewModel.ObsUploads.Add(obj);
        }

        /// <summary>
        /// Receives the item that was just unchecked; checking and unchecking are handled
        /// separately.
        /// </summary>
        private void SelectFileinfomationTreeViewUserControl_UnCheckAfter(DbModels.TemplateInfos.FileInfomation obj)
        {
            ViewModel.ObsUploads.Remove(obj);
            ViewModel.RefreshBindFiles();
        }



        private void MetroWindow_Checked(object sender, RoutedEventArgs e)
        {
            // 勾选的文件已加入上传列表后，重新绑定要上传的内容
            ViewModel.RefreshBindFiles();
        }
    }
}
