// Stand-in for Xceed AvalonDock's DockingManager (Xceed.Wpf.AvalonDock); not the real library.
using System.Windows.Controls;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    /// <summary>
    /// Holds the dock layout of a window. A plain control: it keeps the layout tree but draws none of it.
    /// </summary>
    [ContentProperty(nameof(Layout))]
    public class DockingManager : Control
    {
        private LayoutRoot _layout;

        /// <summary>
        /// Starts with an empty layout: one panel holding one document pane.
        /// </summary>
        public DockingManager()
        {
            Layout = new LayoutRoot();
        }

        /// <summary>
        /// The layout tree; setting it makes this manager the layout's Manager.
        /// </summary>
        public LayoutRoot Layout
        {
            get
            {
                return _layout;
            }
            set
            {
                if (_layout != null && _layout.Manager == this)
                {
                    _layout.Manager = null;
                }
                _layout = value;
                if (_layout != null)
                {
                    _layout.Manager = this;
                }
            }
        }
    }
}
