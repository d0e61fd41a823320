using DbModels;
using DbModels.Connectoin;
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
        /// Hosts the connection inputs, the pwd password box and cbDbs combo box from XAML.
        /// </summary>
        public ConnectionEelement()
        {
            InitializeComponent();
            // The password box cannot bind, so it is copied to and from the connection here.
            DataContextChanged += (o, e) =>
            {
                ConnectoinBase conn = DataContext as ConnectoinBase;
                if (conn != null) pwd.Password = conn.Pwd ?? string.Empty;
            };
            pwd.PasswordChanged += (o, e) =>
            {
                ConnectoinBase conn = DataContext as ConnectoinBase;
                if (conn != null) conn.Pwd = pwd.Password;
            };
        }

    }
}
