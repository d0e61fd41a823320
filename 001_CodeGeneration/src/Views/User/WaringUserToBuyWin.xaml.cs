using CodeGeneration.ViewModels.User;
using GalveLor;
using MahApps.Metro.Controls;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace CodeGeneration.Views.User
{
    /// <summary>
    /// WaringUserToBuyWin.xaml 的交互逻辑
    /// </summary>
    public partial class WaringUserToBuyWin : MetroWindow
    {
        /// <summary>
        /// XAML content is loaded before any use of the window.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public WaringUserToBuyWin()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Static entry point that takes an owner window, the prompt text and the target membership
        /// type; it shows nothing as written.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ShowBuyDialog(Window win, string TxContent, UserTypes toUserTypes)
        {
        }
    }
}
