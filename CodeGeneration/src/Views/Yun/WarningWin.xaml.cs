/*
 * Window that binds the view model it is given; that view model supplies the text and the confirm
 * command.
 */
using CodeGeneration.ViewModels.Yun;
using MahApps.Metro.Controls;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// 警告提示，确定为去处理
    /// </summary>
    public partial class WarningWin : MetroWindow
    {
        public WarningWin(WarningWinViewModel viewModel)
        {
            InitializeComponent();
            viewModel.SetView(this);
        }
    }
}
