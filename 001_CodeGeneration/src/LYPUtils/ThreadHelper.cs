using System;
using System.Threading.Tasks;
using System.Windows;

namespace LYPUtils
{
    /// <summary>
    /// 界面线程上执行
    /// </summary>
    public static class ThreadHelper
    {
        /// <summary>
        /// 在界面线程上执行并等待完成
        /// </summary>
        public static void Send(Action<object> action, object state = null)
        {
            Application.Current.Dispatcher.Invoke(() => action(state));
        }

        /// <summary>
        /// 过milliseconds毫秒后在界面线程上执行
        /// </summary>
        public static void SomeTime(Action action, int milliseconds)
        {
            Task.Delay(milliseconds).ContinueWith(t => Application.Current.Dispatcher.Invoke(action));
        }
    }
}
