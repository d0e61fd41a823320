/*
 * Shows a modal prompt about a required UserTypes value and, once it closes, opens login,
 * registration or purchase according to the command the view model stored in PressedCmd.
 * ShowBuyDialog does all the wiring: it picks the owner, fills the view model from
 * LYPrism.VipHelper.User, and chooses which buttons are visible.
 */
using CodeGeneration.ViewModels.User;
using GalveLor;
using LYPUtils;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;

namespace CodeGeneration.Views.User
{
    /// <summary>
    /// WaringUserToBuyWin.xaml 的交互逻辑
    /// </summary>
    public partial class WaringUserToBuyWin : MetroWindow
    {
        public WaringUserToBuyWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Static entry point that takes an owner window, the prompt text and the target membership
        /// type; after the window closes it opens what was pressed (log in, register, buy).
        /// </summary>
        internal static void ShowBuyDialog(Window win, string TxContent, UserTypes toUserTypes)
        {
            var buyWin = new WaringUserToBuyWin();
            // Owner is set only for a non-null window that is currently visible; otherwise the
            // prompt opens without an owner.
            if (win != null && win != buyWin && win.IsVisible)
            {
                buyWin.Owner = win;
            }
            var viewModel = new WaringUserToBuyWinViewModel();
            viewModel.SetView(buyWin);
            viewModel.TxContent = TxContent;
            viewModel.NeedUserTypes = toUserTypes;
            viewModel.User = LYPrism.VipHelper.User;
            // 未登录时可以登录或注册，已登录时可以购买
            viewModel.LoginVisibility = viewModel.User == null ? Visibility.Visible : Visibility.Collapsed;
            viewModel.RegistorVisibility = viewModel.LoginVisibility;
            viewModel.TobuyVisibility = viewModel.User == null ? Visibility.Collapsed : Visibility.Visible;
            // Any result other than true, either false or null, returns here without opening
            // another window.
            if (buyWin.ShowDialog() != true)
            {
                return;
            }
            if (viewModel.PressedCmd == viewModel.CmdLogin)
            {
                LoginWin.GetInstance().ShowD();
            }
            else if (viewModel.PressedCmd == viewModel.CmdRegistor)
            {
                RegistorWin.GetInstance().ShowD();
            }
            else if (viewModel.PressedCmd == viewModel.CmdToBuy)
            {
                // Only a logged-in user can reach this branch. ToBuy runs for the requested type,
                // and its Message is shown as a warning.
                MsgBox.Warn(LYPrism.VipHelper.ToBuy(toUserTypes).Message);
            }
        }
    }
}
