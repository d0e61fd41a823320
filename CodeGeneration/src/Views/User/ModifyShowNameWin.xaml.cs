/*
 * Code-behind for a window that edits the shown name. The constructor pairs it with a
 * ModifyShowNameWinViewModel and hands over the TxtShowName box. On load it copies the current
 * user's ShowName into the view model and puts focus in the box.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CodeGeneration.Common;
using CodeGeneration.ViewModels.User;
using MahApps.Metro.Controls;

namespace CodeGeneration.Views.User
{
    public partial class ModifyShowNameWin : MetroWindow
    {
        public ModifyShowNameWin()
        {
            InitializeComponent();
            ViewModel = new ModifyShowNameWinViewModel();
            ViewModel.SetView(this);
            ViewModel.TxtShowName = TxtShowName;
        }

        public static ModifyShowNameWin GetInstance()
        {
            return new ModifyShowNameWin();
        }

        private void ModifyShowNameWin_Loaded(object sender, RoutedEventArgs e)
        {
            // When no user is logged in, the null-conditional yields null, so ShowName starts out
            // null.
            ViewModel.ShowName = LYPrism.VipHelper.User?.ShowName;
            TxtShowName.Focus();
        }

        private ModifyShowNameWinViewModel ViewModel
        {
            get;
            set;
        }

        private void ff()
        {
        }
    }
}
