/*
 * Keeps a SqlConnectionInfo data context in step with a password box and two authentication radio
 * buttons that are not bound. A new data context copies its password and authentication choice
 * into these controls; the Checked and PasswordChanged handlers then write user changes back to
 * that same connection. Every handler does nothing when the data context is not a
 * SqlConnectionInfo.
 */
using System.Windows;
using System.Windows.Controls;
using DbModels;
using DbModels.Connectoin;

namespace SqlServerDbInfo
{
    /// <summary>
    /// ConnectionEelement.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectionEelement : UserControl
    {
        /// <summary>
        /// Loads the server, authentication, user, password and database inputs from XAML.
        /// </summary>
        public ConnectionEelement()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent, so pwd and the radio buttons already exist
            // when the handler fills them.
            DataContextChanged += ConnectionEelement_DataContextChanged;
        }

        /// <summary>
        /// 密码框和身份验证按钮不绑定，换连接时按连接填入
        /// </summary>
        private void ConnectionEelement_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SqlConnectionInfo con = DataContext as SqlConnectionInfo;
            if (con != null)
            {
                // A null Pwd shows as an empty box.
                pwd.Password = con.Pwd ?? string.Empty;
                radSqlValid.IsChecked = con.IsSqlValid;
                // Both buttons are set from the one flag, so true checks only the SQL option and
                // false only the Windows one.
                radWinValid.IsChecked = !con.IsSqlValid;
            }
        }

        /// <summary>
        /// 选择SQL Server身份验证
        /// </summary>
        private void radSqlValid_Checked(object sender, RoutedEventArgs e)
        {
            SqlConnectionInfo con = DataContext as SqlConnectionInfo;
            if (con != null)
            {
                con.IsSqlValid = true;
            }
        }

        /// <summary>
        /// 选择Windows身份验证
        /// </summary>
        private void radWinValid_Checked(object sender, RoutedEventArgs e)
        {
            SqlConnectionInfo con = DataContext as SqlConnectionInfo;
            if (con != null)
            {
                con.IsSqlValid = false;
            }
        }

        /// <summary>
        /// 密码改变时写回连接
        /// </summary>
        private void pwd_PasswordChanged(object sender, RoutedEventArgs e)
        {
            SqlConnectionInfo con = DataContext as SqlConnectionInfo;
            if (con != null)
            {
                // Copied on every change, so the connection always holds the box's current text.
                con.Pwd = pwd.Password;
            }
        }
    }
}
