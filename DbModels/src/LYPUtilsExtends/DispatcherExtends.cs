/*
 * Runs an action on a dispatcher's thread.
 */
using System;
using System.Windows.Threading;

namespace LYPUtilsExtends
{
    /// <summary>
    /// 调度器扩展
    /// </summary>
    public static class DispatcherExtends
    {
        /// <summary>
        /// 在调度器的线程上执行，已在该线程上时直接执行
        /// </summary>
        public static void InvokeIfRequired(this Dispatcher dispatcher, Action action)
        {
            // Calling the action directly on the owning thread avoids a needless queued call.
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                // Invoke is synchronous, so the caller waits until the action finishes.
                dispatcher.Invoke(action);
            }
        }
    }
}
