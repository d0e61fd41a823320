/*
 * Holds process-wide static state for the WPF application: the main window, the saved connection
 * info, the version, the executable path and the process name. It also has helpers that run code
 * on the main window's dispatcher. All three helpers call Dispatcher.Invoke, which runs the action
 * on the UI thread and blocks the caller until it has finished. MainWin must be set before
 * WmInvoke or the one-argument WmInvokeAndWait is used.
 */
using System;

namespace DbModels
{
    using System.Windows;
    using System.Windows.Controls;

    public static class Commons
    {
        private static Window mainWin;

        public static Window MainWin
        {
            get { return mainWin; }
            set { mainWin = value; }
        }

        private static SaveConnInfo _SaveInfo;

        public static SaveConnInfo SaveInfo
        {
            get { return _SaveInfo; }
            set { _SaveInfo = value; }
        }

        private static string _Ver;

        public static string Ver
        {
            get { return _Ver; }
            set { _Ver = value; }
        }

        private static string _ExePath;

        public static string ExePath
        {
            get { return _ExePath; }
            set { _ExePath = value; }
        }

        private static string _ProcessName;

        public static string ProcessName
        {
            get { return _ProcessName; }
            set { _ProcessName = value; }
        }

        public static void WmInvokeAndWait(Action action)
        {
            MainWin.WmInvokeAndWait(action);
        }

        public static void WmInvoke(Action action)
        {
            MainWin.Dispatcher.Invoke(action);
        }

        public static void WmInvokeAndWait(this Window win, Action action)
        {
            win.Dispatcher.Invoke(action);
        }
    }

}
