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
            // The password box cannot bind, so the saved password is shown when the connection
            // is set.
            DataContextChanged += (o, e) =>
            {
                ConnectoinBase conn = DataContext as ConnectoinBase;
                if (conn != null) pwd.Password = conn.Pwd ?? string.Empty;
            };
        }

        /// <summary>
        /// 密码框不能绑定，输入的密码写入连接信息
        /// </summary>
        private void pwd_PasswordChanged(object sender, RoutedEventArgs e)
        {
            ConnectoinBase conn = DataContext as ConnectoinBase;
            if (conn != null) conn.Pwd = pwd.Password;
        }
    }
}
