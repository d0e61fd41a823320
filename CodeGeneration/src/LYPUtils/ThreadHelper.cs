/*
 * Runs actions on the UI thread, either at once while waiting for them, or after a delay without
 * waiting.
 */
using System;
using System.Threading.Tasks;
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
            // Blocks until action finishes, and its exceptions reach the caller.
            Application.Current.Dispatcher.Invoke(() => action(state));
        }

        /// <summary>
        /// 过delay毫秒后在界面线程执行（不等待）；出错时写日志
        /// </summary>
        public static void SomeTime(Action action, int delay = 0)
        {
            // Task.Delay treats -1 as waiting forever and throws for other negative values.
            Task.Delay(delay).ContinueWith(t => Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    // Exceptions are logged and not rethrown, since no caller waits for this work.
                    LogHelper.WriteLog(ex.ToString(), LogHelper.MessageType.ERROR);
                }
            }));
        }
    }
}
