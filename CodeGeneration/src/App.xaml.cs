using CodeGeneration.Views;
using System.Windows;

namespace CodeGeneration
{
    /// <summary>
    /// 程序入口：创建主窗体
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 当前程序
        /// </summary>
        public static App I
        {
            get { return (App)Current; }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            MainWindow = new MainWindow();
            MainWindow.Show();
        }
    }
}
