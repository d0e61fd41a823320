/*
 * Window whose view model is not created in code but looked up as the "ViewModels" resource, and
 * attached to the window in the constructor.
 */
using CodeGeneration.Common;
using CodeGeneration.MyEnums;
using CodeGeneration.ViewModels.Yun;
using DbModels.MyEnums;
using MahApps.Metro.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// DownloadByStroeWin.xaml 的交互逻辑
    /// </summary>
    public partial class DownloadByStroeWin : MetroWindow
    {
        public DownloadByStroeWin()
        {
            // The view model is the window's "ViewModels" resource.
            InitializeComponent();
            // This runs after InitializeComponent because the resource exists only once the XAML
            // has loaded.
            ViewModels.SetView(this);
        }

        
        /// <summary>
        /// The resource is looked up again on every read; if it is not a
        /// DownloadByStroeWinViewModel, the as cast yields null.
        /// </summary>
        internal CodeGeneration.ViewModels.Yun.DownloadByStroeWinViewModel ViewModels => this.FindResource("ViewModels") as CodeGeneration.ViewModels.Yun.DownloadByStroeWinViewModel;
    }
}
