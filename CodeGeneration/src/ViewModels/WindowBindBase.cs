/*
 * Base for view models that own their window. SetView binds the window by making this its
 * DataContext and hooking its load and close events, and the window-facing properties then forward
 * to it. Most of them read ViewFromView directly, so SetView must be called first; only Dispatcher
 * falls back to the application dispatcher.
 */
using Prism.Mvvm;
using System.Windows;
using System.Windows.Threading;

namespace CodeGeneration.ViewModels
{
    /// <summary>
    /// 窗体视图模型基类，由窗体交给视图模型自己
    /// </summary>
    public class WindowBindBase : BindableBase
    {
        /// <summary>
        /// 所属窗体
        /// </summary>
        public Window ViewFromView { get; private set; }

        /// <summary>
        /// 界面线程
        /// </summary>
        public Dispatcher Dispatcher
        {
            // Before SetView, the application dispatcher is used.
            get { return ViewFromView?.Dispatcher ?? Application.Current.Dispatcher; }
        }

        /// <summary>
        /// 把窗体交给视图模型：设为窗体的DataContext，窗体加载、关闭时调用OnViewLoaded、OnViewClosing
        /// </summary>
        public void SetView(Window win)
        {
            ViewFromView = win;
            win.DataContext = this;
            // OnViewClosing runs on every Closing event, including one that is later cancelled.
            win.Closing += (s, e) => OnViewClosing();
            // A window that has already loaded gets OnViewLoaded at once, because its Loaded event
            // would not fire again.
            if (win.IsLoaded)
                OnViewLoaded();
            else
                win.Loaded += (s, e) => OnViewLoaded();
        }

        protected virtual void OnViewLoaded()
        {
        }

        protected virtual void OnViewClosing()
        {
        }

        /// <summary>
        /// 对话框结果，设置后对话框关闭
        /// </summary>
        public bool? DialogResult
        {
            // Setting DialogResult closes a window shown with ShowDialog; WPF throws an exception
            // for a window not shown as a dialog.
            get { return ViewFromView.DialogResult; }
            set { ViewFromView.DialogResult = value; }
        }

        public WindowState WindowState
        {
            get { return ViewFromView.WindowState; }
            set { ViewFromView.WindowState = value; }
        }

        public WindowStartupLocation WindowStartupLocation
        {
            get { return ViewFromView.WindowStartupLocation; }
            set { ViewFromView.WindowStartupLocation = value; }
        }

        public void Close()
        {
            ViewFromView.Close();
        }

        /// <summary>
        /// 取消并关闭
        /// </summary>
        public void Cancel()
        {
            // Cancel and CloseWinByOk therefore work only for windows shown as dialogs.
            DialogResult = false;
        }

        /// <summary>
        /// 确定并关闭
        /// </summary>
        public void CloseWinByOk()
        {
            DialogResult = true;
        }
    }
}
