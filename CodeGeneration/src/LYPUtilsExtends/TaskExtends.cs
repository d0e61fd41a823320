using System;
using System.Threading.Tasks;
using System.Windows;

namespace LYPUtilsExtends
{
    /// <summary>
    /// 后台任务扩展
    /// </summary>
    public static class TaskExtends
    {
        /// <summary>
        /// 在后台线程执行，完成或出错后在界面线程回调
        /// </summary>
        public static Task GoTaskInvokeInBeginInvoke(this Action action, Action<object> okCallBack, Action<object> errCallBack)
        {
            return Task.Run(() =>
            {
                try
                {
                    action();
                    // BeginInvoke does not wait, so the task can complete before the callback
                    // runs.
                    Application.Current.Dispatcher.BeginInvoke(okCallBack, (object)null);
                }
                catch (Exception ex)
                {
                    // Only exceptions from action reach errCallBack; one in okCallBack is raised
                    // on the UI thread.
                    Application.Current.Dispatcher.BeginInvoke(errCallBack, ex);
                }
            });
        }
    }
}
