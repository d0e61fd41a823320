using System.Windows;
using System.Windows.Controls;
using DbModels;

namespace SqlServerDbInfo
{
    /// <summary>
    /// ConnectionEelement.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectionEelement : UserControl
    {
        /// <summary>
        /// Loads the radio button, password box and database list from XAML.
        /// </summary>
        public ConnectionEelement()
        {
            InitializeComponent();
        }
    }
}
