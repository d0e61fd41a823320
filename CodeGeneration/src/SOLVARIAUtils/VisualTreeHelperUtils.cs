using System.Windows;
using System.Windows.Media;

namespace SOLVARIAUtils
{
    /// <summary>
    /// 可视树
    /// </summary>
    public static class VisualTreeHelperUtils
    {
        /// <summary>
        /// 可视树中的上级，没有时为空
        /// </summary>
        public static DependencyObject FindParent(Visual visual)
        {
            return visual == null ? null : VisualTreeHelper.GetParent(visual);
        }
    }
}
