// Stand-in for Xceed AvalonDock's ILayoutElement (Xceed.Wpf.AvalonDock.Layout); not the real library.
namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// A node of the layout tree.
    /// </summary>
    public interface ILayoutElement
    {
        /// <summary>
        /// The container holding this element, or null.
        /// </summary>
        ILayoutContainer Parent { get; }

        /// <summary>
        /// The root of the tree this element is in, or null.
        /// </summary>
        LayoutRoot Root { get; }
    }
}
