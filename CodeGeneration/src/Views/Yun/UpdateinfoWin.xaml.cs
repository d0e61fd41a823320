/*
 * Dialog comparing the local version with the server's and showing the update notes. Only the OK
 * button sets a true dialog result, so any other way of closing counts as declining.
 */
using System.Windows;
using DbModels;
using GalveLor;
using MahApps.Metro.Controls;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// 新版本的提示：授权的版本和服务上的新版本，确定为更新
    /// </summary>
    public partial class UpdateinfoWin : MetroWindow
    {
        public UpdateinfoWin(UserModel local, UpdateinfoModel remote)
        {
            InitializeComponent();
            txtVer.Text = $"当前版本：{local.Ver}    新版本：{remote.Ver}";
            txtInfo.Text = remote.VUpdateInfoStr;
        }

        private void OkClick(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
