using MahApps.Metro.Controls;
using System.Windows;

namespace CodeGeneration.Views.Yun
{
    /// <summary>
    /// SelectDownloadPathWin.xaml 的交互逻辑
    /// </summary>
    public partial class SelectDownloadPathWin : MetroWindow
    {
        public SelectDownloadPathWin()
        {
            // All behaviour is in the XAML.
            InitializeComponent();
        }
    }
}
