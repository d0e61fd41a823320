/*
 * StartAsyncs runs work on a thread-pool thread, logs and forwards any exception, then runs onEnd
 * on the UI thread. PopInfo shows an OK box on the UI thread, with its caption and icon chosen by
 * isSuccess.
 */
using System;
using System.Threading.Tasks;
using System.Windows;

namespace LYPUtils
{
    /// <summary>
    /// 界面的后台任务与提示
    /// </summary>
    public static class LYPUIUtils
    {
        /// <summary>
        /// 在后台线程执行work；出错时交给onError，结束后（无论成败）在界面线程执行onEnd
        /// </summary>
        public static Task StartAsyncs(Action work, Action<Exception> onError, Action onEnd)
        {
            // The returned task completes only after onEnd has run. Exceptions from work are
            // caught below, so they do not fault it.
            return Task.Run(() =>
            {
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog(ex.ToString(), LogHelper.MessageType.ERROR);
                    // onError runs on the background thread, so it must dispatch any UI work
                    // itself.
                    onError?.Invoke(ex);
                }
                finally
                {
                    if (onEnd != null)
                    {
                        // Invoke waits for onEnd, which runs whether work succeeded or failed.
                        Application.Current.Dispatcher.Invoke(onEnd);
                    }
                }
            });
        }

        /// <summary>
        /// 在界面线程弹出提示
        /// </summary>
        public static void PopInfo(string message, bool isSuccess)
        {
            Application.Current.Dispatcher.Invoke(() => MessageBox.Show(message, isSuccess ? "成功" : "提示", MessageBoxButton.OK, isSuccess ? MessageBoxImage.Information : MessageBoxImage.Warning));
        }
    }
}
