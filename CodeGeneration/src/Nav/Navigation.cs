using System;
using System.Windows;

namespace Nav
{
    /// <summary>
    /// 云窗体之间的导航：标题和要打开的窗体
    /// </summary>
    public class Navigation
    {
        /// <summary>
        /// 标题
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// 窗体类型
        /// </summary>
        public Type WinType { get; set; }

        /// <summary>
        /// 新建窗体
        /// </summary>
        public Window CreateWin()
        {
            return (Window)Activator.CreateInstance(WinType);
        }
    }
}
