/*
 * Dialog window whose constructor builds a new AddOrModifyYunDirWinViewModel and hands it this
 * window through SetView.
 */
using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;


namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// AddOrModifyYunDirWin.xaml 的交互逻辑
    /// </summary>
    public partial class AddOrModifyYunDirWin : MetroWindow
    {
        public AddOrModifyYunDirWin()
        {
            InitializeComponent();
            new AddOrModifyYunDirWinViewModel().SetView(this);
        }
    }
}
