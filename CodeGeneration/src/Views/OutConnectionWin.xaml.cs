/*
 * Window that makes a new OutConnectionWinViewModel on construction and binds it to itself with
 * SetView.
 */
using MahApps.Metro.Controls;
using CodeGeneration.ViewModels;

namespace CodeGeneration.Views
{
    /// <summary>
    /// OutConnectionWin.xaml 的交互逻辑
    /// </summary>
    public partial class OutConnectionWin : MetroWindow
    {
        public OutConnectionWin()
        {
            InitializeComponent();
            new OutConnectionWinViewModel().SetView(this);
        }
    }
}
