// Stand-in for Xceed AvalonDock's LayoutElement (Xceed.Wpf.AvalonDock.Layout); not the real library.
namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// Base of the layout nodes.
    /// </summary>
    public abstract class LayoutElement : ILayoutElement
    {
        /// <summary>
        /// The container holding this element, or null; kept by the container.
        /// </summary>
        public ILayoutContainer Parent { get; internal set; }

        /// <summary>
        /// The root of the tree this element is in, or null.
        /// </summary>
        public LayoutRoot Root
        {
            get
            {
                ILayoutElement element = this;
                while (element != null && !(element is LayoutRoot))
                {
                    element = element.Parent;
                }
                return element as LayoutRoot;
            }
        }

        /// <summary>
        /// Takes this element out of its container.
        /// </summary>
        internal void RemoveFromParent()
        {
            (Parent as LayoutElement)?.RemoveChild(this);
        }

        /// <summary>
        /// Takes the child out of this element, for containers.
        /// </summary>
        internal virtual void RemoveChild(LayoutElement child)
        {
        }
    }
}
