/*
 * Adds top-of-window notices, login checks and navigation between cloud windows to the busy view
 * model. Each notice helper sets the message, type and direction together on the UI thread.
 * NavigationYun looks up the target window type and reuses an open window of that type or creates
 * a new one. It closes the current window when that window is visible and is not the target, and a
 * target window that already exists gets OnNavigated.
 */
using GalveLor;
using Nav;
using Notifications.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace CodeGeneration.ViewModels
{
    /// <summary>
    /// 可在窗体顶部显示通知消息的视图模型
    /// </summary>
    public class BindCanNitoficationBusyWinViewModelBase : BindBusyWinViewModel
    {
        /// <summary>
        /// 顶部通知消息
        /// </summary>
        public string TopMsg { get; set; }

        /// <summary>
        /// 顶部通知的类型
        /// </summary>
        public NotificationType TopMsgType { get; set; }

        /// <summary>
        /// 顶部通知的位置
        /// </summary>
        public Direction TopMsgDirection { get; set; }

        /// <summary>
        /// 进行中的提示
        /// </summary>
        public void TopMsgNotices(string msg, Direction direction = Direction.Right)
        {
            ShowTopMsg(msg, NotificationType.Information, direction);
        }

        /// <summary>
        /// 成功的提示，level为消息的级别（不用）
        /// </summary>
        public void TopMsgSuccess(string msg, int level = 0)
        {
            // level is ignored; success, warning and error notices always appear on the right.
            ShowTopMsg(msg, NotificationType.Success, Direction.Right);
        }

        public void TopMsgWarnings(string msg, int level = 0)
        {
            ShowTopMsg(msg, NotificationType.Warning, Direction.Right);
        }

        public void TopMsgError(string msg, int level = 0)
        {
            ShowTopMsg(msg, NotificationType.Error, Direction.Right);
        }

        void ShowTopMsg(string msg, NotificationType type, Direction direction)
        {
            // All three values are set in one dispatched call, so bindings see a consistent
            // notice; the call blocks until the UI thread has run it.
            Dispatcher.Invoke(() =>
            {
                TopMsg = msg;
                TopMsgType = type;
                TopMsgDirection = direction;
            });
        }

        /// <summary>
        /// 是否已经登录
        /// </summary>
        public bool IsLogin()
        {
            return LYPrism.VipHelper.User != null;
        }

        /// <summary>
        /// 当前用户是否是注册用户（可使用云同步）
        /// </summary>
        public bool IsRoleRight()
        {
            // Users whose UserType is Normal or above count as registered; a logged-out user gives
            // false before UserType is read.
            return IsLogin() && LYPrism.VipHelper.User.UserType >= UserTypes.Normal;
        }

        /// <summary>
        /// 导航到云窗体：已经打开就激活它，否则打开；当前窗体不是目标时关闭
        /// </summary>
        public void NavigationYun(List<Navigation> navigations, Navigation navigation)
        {
            // The entry is looked up by Title in the list, falling back to the given navigation;
            // if both are null, nothing happens.
            var nav = navigations.FirstOrDefault(n => n.Title == navigation?.Title) ?? navigation;
            if (nav == null)
            {
                return;
            }
            // Only the first open window of exactly the target type is used; a subclass of that
            // type does not match.
            var opened = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.GetType() == nav.WinType);
            // If no target window is open and this view model has no window, both sides are null,
            // so the method refreshes instead of opening a window.
            if (opened == ViewFromView)
            {
                OnNavigated();
                return;
            }
            // The current window closes before the target is activated or shown.
            if (ViewFromView != null && ViewFromView.IsVisible)
            {
                Close();
            }
            if (opened != null)
            {
                opened.Activate();
                (opened.DataContext as BindCanNitoficationBusyWinViewModelBase)?.OnNavigated();
            }
            else
            {
                // A new window is created from the navigation entry and shown through ShowD;
                // OnNavigated is not called for it here.
                LYPUtils.WindowExtends.ShowD(nav.CreateWin());
            }
        }

        /// <summary>
        /// 导航到此窗体后刷新
        /// </summary>
        public virtual void OnNavigated()
        {
        }
    }
}
