using DbModels.Connectoin;
using SOLVARIAUtils;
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

            // ShowDialog returns a nullable bool, and only true means a file was picked, so
            // cancelling or closing keeps the current path.
            var result = ofd.ShowDialog(this.GetWindow());
            if (result == true)
            {
                this.tbPosition.Text = ofd.FileName;
            }
        }
    }
}
