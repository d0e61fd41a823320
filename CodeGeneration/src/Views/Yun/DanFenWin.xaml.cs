/*
 * Window whose constructor creates a new DanFenWinViewModel and attaches it to this window through
 * SetView.
 */
using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// DanFenWin.xaml 的交互逻辑
    /// </summary>
    public partial class DanFenWin : MetroWindow
    {
        public DanFenWin()
        {
            InitializeComponent();
            new DanFenWinViewModel().SetView(this);
        }
    }
}
