/*
 * Window view model base that tracks a busy flag, shows error boxes on the UI thread, and runs
 * service calls through NetWorkHelper with the results sent back to the UI thread. UpStatusWarning
 * sets the busy flag before the call and hands SetBusy(false) to NetWorkHelper as the last
 * callback. It sorts results into the ok, noChanged and failed handlers, and codes 31 and 32 go to
 * NetWorkHelper instead of failed.
 */
using System;
using System.Windows;
using GalveLor.RetModels;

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
            // A given message goes before the exception text; for example, "Save" and "denied"
            // give "Save:denied".
            ShowErrorNotification(string.IsNullOrEmpty(message) ? ex.Message : message + ":" + ex.Message);
        }

        public void ShowErrorNotification(string message)
        {
            // Invoke blocks the caller until the modal box has been closed.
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
        /// 服务返回31（登录失效）或32（需要更高的用户级别）时，交给NetWorkHelper处理
        /// </summary>
        public void ProcessUserRetcode(RetCode retCode)
        {
            // A null retCode and any other code are ignored.
            if (retCode != null && (retCode.ResultCode == 31 || retCode.ResultCode == 32))
            {
                DbModels.NetWorks.NetWorkHelper.ProcessRetcode(retCode);
            }
        }

        /// <summary>
        /// 在后台调用服务（handle），结果在界面线程处理：失败时failed（31、32交给NetWorkHelper），
        /// 成功时ok；成功但返回改变的行数为0时noChanged
        /// </summary>
        public void UpStatusWarning(Func<RetCode> handle, Action<RetCode> failed, Action<RetCode> ok, Action<RetCode> noChanged)
        {
            SetBusy(true);
            // Success is split on Data: an int Data of 0 goes to noChanged, and any other value,
            // including a non-int, goes to ok.
            DbModels.NetWorks.NetWorkHelper.NetWrok(ViewFromView, handle,
                ret => Dispatcher.Invoke(() => { if (ret.Data is int count && count == 0) noChanged(ret); else ok(ret); }),
                ret => Dispatcher.Invoke(() => { if (ret.ResultCode == 31 || ret.ResultCode == 32) DbModels.NetWorks.NetWorkHelper.ProcessRetcode(ret); else failed(ret); }),
                ret => SetBusy(false), false);
        }

        /// <summary>
        /// 在界面线程执行
        /// </summary>
        public void dispatcherInUiThread<T>(Action<T> action, T arg)
        {
            // Blocks until the action has run on the UI thread.
            Dispatcher.Invoke(() => action(arg));
        }
    }
}
