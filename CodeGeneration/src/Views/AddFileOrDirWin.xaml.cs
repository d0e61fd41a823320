/*
 * Window that creates its own AddFileOrDirWinViewModel and binds it to itself through SetView when
 * constructed.
 */
using MahApps.Metro.Controls;
using CodeGeneration.ViewModels;

namespace CodeGeneration.Views
{
    /// <summary>
    /// AddFileOrDirWin.xaml 的交互逻辑
    /// </summary>
    public partial class AddFileOrDirWin : MetroWindow
    {
        public AddFileOrDirWin()
        {
            InitializeComponent();
            new AddFileOrDirWinViewModel().SetView(this);
        }
    }
}
