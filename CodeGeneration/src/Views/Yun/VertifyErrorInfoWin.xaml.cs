/*
 * Code-behind that creates a VertifyErrorInfoWinViewModel and passes it this window without
 * keeping any field for it.
 */
using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// VertifyErrorInfoWin.xaml 的交互逻辑
    /// </summary>
    public partial class VertifyErrorInfoWin : MetroWindow
    {
        public VertifyErrorInfoWin()
        {
            this.InitializeComponent();
            new VertifyErrorInfoWinViewModel().SetView(this);
        }
    }
}
