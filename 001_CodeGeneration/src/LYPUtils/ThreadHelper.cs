using System;
using System.Windows;

namespace LYPUtils
{
    /// <summary>
    /// 线程
    /// </summary>
    public static class ThreadHelper
    {
        /// <summary>
        /// 在界面线程执行（等待执行完）
        /// </summary>
        public static void Send(Action<object> action, object state = null)
        {
            Application.Current.Dispatcher.Invoke(() => action(state));
        }
    }
}
