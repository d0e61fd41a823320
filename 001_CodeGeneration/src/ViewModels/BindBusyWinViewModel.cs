using System;
using System.Windows;

namespace CodeGeneration.ViewModels
{
    /// <summary>
    /// 可显示忙碌状态的窗体视图模型
    /// </summary>
    public class BindBusyWinViewModel : WindowBindBase
    {
        /// <summary>
        /// 是否忙碌
        /// </summary>
        public bool IsBusy { get; set; }

        public void SetBusy(bool isBusy)
        {
            IsBusy = isBusy;
        }

        /// <summary>
        /// 在界面线程提示错误
        /// </summary>
        public void ShowErrorNotification(Exception ex, string message = null)
        {
            ShowErrorNotification(string.IsNullOrEmpty(message) ? ex.Message : message + ":" + ex.Message);
        }

        public void ShowErrorNotification(string message)
        {
            Dispatcher.Invoke(() => MessageBox.Show(message, "错误", MessageBoxButton.OK, MessageBoxImage.Error));
        }

        /// <summary>
        /// 所属窗体，即ViewFromView
        /// </summary>
        public Window Window
        {
            get { return ViewFromView; }
        }

        /// <summary>
        /// 在界面线程执行
        /// </summary>
        public void dispatcherInUiThread<T>(Action<T> action, T arg)
        {
            Dispatcher.Invoke(() => action(arg));
        }
    }
}
