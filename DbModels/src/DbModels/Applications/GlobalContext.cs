/*
 * Gives shared access to the WPF dispatcher and the default task factory. The dispatcher getter
 * needs a running Application and throws NullReferenceException without one.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace DbModels.Applications
{
    /// <summary>
    /// 程序共用的界面线程和任务工厂
    /// </summary>
    public static class GlobalContext
    {
        /// <summary>
        /// 界面线程的调度器
        /// </summary>
        public static Dispatcher GlobalDisPatcher
        {
            get { return Application.Current.Dispatcher; }
        }

        /// <summary>
        /// 后台任务工厂
        /// </summary>
        public static TaskFactory TaskFactory
        {
            get { return Task.Factory; }
        }
    }
}
