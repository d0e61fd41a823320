/*
 * A TreeView subclass paired with XAML markup. Its constructor only loads that markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
namespace CodeGeneration.UserControls
{
    /// <summary>
    /// ServiceTreeView.xaml 的交互逻辑
    /// </summary>
    public partial class ServiceTreeView : TreeView
    {
        public ServiceTreeView()
        {
            InitializeComponent();
        }
    }
}
