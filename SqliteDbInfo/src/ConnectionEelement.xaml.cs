/*
 * A WPF control for editing a connection: the file dialog puts the chosen path into tbPosition,
 * and typed passwords reach the ConnectoinBase held as DataContext.
 */
using DbModels.Connectoin;
using Microsoft.Win32;
using System.Windows;
using System.Windows.Controls;

namespace SqliteDbInfo
{
    /// <summary>
    /// ConnectionEelement.xaml 的交互逻辑
    /// </summary>
    public partial class ConnectionEelement : UserControl
    {
        public ConnectionEelement()
        {
            InitializeComponent();
        }

        private void btnOpenFileClick(object sender, RoutedEventArgs e)
        {
            var ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Filter = "Sqlite文件(*.sqlite)|*.sqlite";

            // ShowDialog returns a nullable bool; only true means a file was chosen, so cancelling
            // keeps the old path.
            var result = ofd.ShowDialog(Window.GetWindow(this));
            if (result == true)
            {
                this.tbPosition.Text = ofd.FileName;
            }
        }

        /// <summary>
        /// 密码框不能绑定，改动时写入连接的 Pwd
        /// </summary>
        private void pwdPasswordChanged(object sender, RoutedEventArgs e)
        {
            var connectoin = DataContext as ConnectoinBase;
            // When DataContext is null or not a ConnectoinBase, the password is not stored
            // anywhere.
            if (connectoin != null) connectoin.Pwd = this.pwd.Password;
        }
    }
}
