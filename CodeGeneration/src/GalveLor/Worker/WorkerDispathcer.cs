using System;
using System.Windows;

namespace GalveLor.Worker
{
    /// <summary>
    /// 在界面线程执行工作
    /// </summary>
    public class WorkerDispathcer
    {
        static readonly WorkerDispathcer _Instance = new WorkerDispathcer();

        /// <summary>
        /// 在界面线程执行回调并等它结束
        /// </summary>
        public static WorkerDispathcer GetSingletTon(Action<object> callback)
        {
            Application.Current.Dispatcher.Invoke(() => callback(_Instance));
            return _Instance;
        }
    }
}
