using System.Windows.Controls;
using DbModels.Connectoin;
using System.Windows;
namespace OracleDbInfo
{
    /// <summary>
    /// ConnectionEelement.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectionEelement : UserControl
    {
        /// <summary>
        /// Editor for an Oracle connection; the owner sets DataContext to the connection info
        /// before showing it.
        /// </summary>
        public ConnectionEelement()
        {
            InitializeComponent();
        }
    }
}
