// Stand-in for Xceed AvalonDock's LayoutContent (Xceed.Wpf.AvalonDock.Layout); not the real library.
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// A content of the layout (a document or a tool) with the object it shows.
    /// </summary>
    [ContentProperty(nameof(Content))]
    public abstract class LayoutContent : LayoutElement
    {
        private bool _isActive;
        private bool _isSelected;

        /// <summary>
        /// The object shown.
        /// </summary>
        public object Content { get; set; }

        /// <summary>
        /// Names the content, so a saved layout finds it again.
        /// </summary>
        public string ContentId { get; set; }

        /// <summary>
        /// Tab title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Whether this is the shown tab of its pane; setting it true selects the tab.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                if (value)
                {
                    Root?.Manager?.Select(this);
                }
            }
        }

        /// <summary>
        /// Whether this is the layout's active content; setting it true makes it the root's ActiveContent
        /// and the shown tab of its pane.
        /// </summary>
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                if (_isActive == value)
                {
                    return;
                }
                _isActive = value;
                var root = Root;
                if (root == null)
                {
                    return;
                }
                if (value)
                {
                    IsSelected = true;
                    root.ActiveContent = this;
                }
                else if (root.ActiveContent == this)
                {
                    root.ActiveContent = null;
                }
            }
        }

        /// <summary>
        /// Takes the content out of the layout.
        /// </summary>
        public void Close()
        {
            IsActive = false;
            RemoveFromParent();
        }
    }
}
