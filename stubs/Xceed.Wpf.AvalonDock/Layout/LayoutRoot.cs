// Stand-in for Xceed AvalonDock's LayoutRoot (Xceed.Wpf.AvalonDock.Layout); not the real library.
using System.Collections.Generic;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// Top of a layout tree: the root panel and the content that is active.
    /// </summary>
    [ContentProperty(nameof(RootPanel))]
    public class LayoutRoot : LayoutElement, ILayoutContainer
    {
        private LayoutPanel _rootPanel;
        private LayoutContent _activeContent;

        /// <summary>
        /// Starts with one panel holding one empty document pane.
        /// </summary>
        public LayoutRoot()
        {
            var panel = new LayoutPanel();
            panel.Children.Add(new LayoutDocumentPane());
            RootPanel = panel;
        }

        /// <summary>
        /// The panel all panes are laid out in.
        /// </summary>
        public LayoutPanel RootPanel
        {
            get
            {
                return _rootPanel;
            }
            set
            {
                if (_rootPanel == value)
                {
                    return;
                }
                if (_rootPanel != null)
                {
                    _rootPanel.Parent = null;
                }
                if (value != null && value.Parent != null)
                {
                    value.RemoveFromParent();
                }
                _rootPanel = value;
                if (_rootPanel != null)
                {
                    _rootPanel.Parent = this;
                }
            }
        }

        /// <summary>
        /// The docking manager showing this layout.
        /// </summary>
        public DockingManager Manager { get; internal set; }

        /// <summary>
        /// The content that is active; setting it makes the content IsActive and the previous one not.
        /// </summary>
        public LayoutContent ActiveContent
        {
            get
            {
                return _activeContent;
            }
            set
            {
                if (_activeContent == value)
                {
                    return;
                }
                var previous = _activeContent;
                _activeContent = value;
                if (previous != null)
                {
                    previous.IsActive = false;
                }
                if (value != null)
                {
                    value.IsActive = true;
                }
            }
        }

        /// <summary>
        /// The root panel, as the one child.
        /// </summary>
        public IEnumerable<ILayoutElement> Children
        {
            get
            {
                if (RootPanel != null)
                {
                    yield return RootPanel;
                }
            }
        }

        /// <summary>
        /// 1 with a root panel, else 0.
        /// </summary>
        public int ChildrenCount
        {
            get
            {
                return RootPanel == null ? 0 : 1;
            }
        }

        internal override void RemoveChild(LayoutElement child)
        {
            if (child == RootPanel)
            {
                RootPanel = null;
            }
        }
    }
}
