// Stand-in for Xceed AvalonDock's ILayoutContainer (Xceed.Wpf.AvalonDock.Layout); not the real library.
using System.Collections.Generic;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// A layout node that holds other nodes.
    /// </summary>
    public interface ILayoutContainer : ILayoutElement
    {
        /// <summary>
        /// The nodes held.
        /// </summary>
        IEnumerable<ILayoutElement> Children { get; }

        /// <summary>
        /// How many nodes are held.
        /// </summary>
        int ChildrenCount { get; }
    }
}
