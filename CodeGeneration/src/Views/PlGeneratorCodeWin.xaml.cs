/*
 * Only loads its XAML in the constructor; it creates no view model of its own.
 */
using MahApps.Metro.Controls;

namespace CodeGeneration.Views
{
    /// <summary>
    /// PlGeneratorCodeWin.xaml 的交互逻辑，视图模型由 PlGeneratorCodeWinViewModel.GetInstance 交给窗口
    /// </summary>
    public partial class PlGeneratorCodeWin : MetroWindow
    {
        public PlGeneratorCodeWin()
        {
            InitializeComponent();
        }
    }
}
