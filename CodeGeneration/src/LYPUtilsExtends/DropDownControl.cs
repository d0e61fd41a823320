/*
 * A button that opens its own context menu directly below itself when clicked.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace LYPUtilsExtends
{
    /// <summary>
    /// 下拉按钮：点击时在按钮下方弹出DropDownHost菜单
    /// </summary>
    public class DropDownControl : Button
    {
        public DropDownControl()
        {
            // Each button gets its own menu instance.
            DropDownHost = new ContextMenu();
        }

        /// <summary>
        /// 下拉的菜单
        /// </summary>
        public ContextMenu DropDownHost { get; }

        protected override void OnClick()
        {
            // Click handlers run before the menu opens.
            base.OnClick();
            // Target and placement are set on every click, so the menu always anchors to this
            // button.
            DropDownHost.PlacementTarget = this;
            DropDownHost.Placement = PlacementMode.Bottom;
            DropDownHost.IsOpen = true;
        }
    }
}
