using DbModels;
using SOLVARIAUtils;
using System.Windows;
using System.Windows.Controls;

namespace MysqlDbInfo
{
    /// <summary>
    /// ConnectionEelement.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectionEelement : UserControl
    {
        /// <summary>
        /// Hosts the pwd password box and cbDbs combo box from XAML.
        /// </summary>
        public ConnectionEelement()
        {
            InitializeComponent();

        }

    }
}
