// Stand-in for Xceed AvalonDock's LayoutExtensions (Xceed.Wpf.AvalonDock.Layout); not the real library.
using System.Collections.Generic;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// Walks layout trees.
    /// </summary>
    public static class LayoutExtensions
    {
        /// <summary>
        /// Every node below the element, depth first.
        /// </summary>
        public static IEnumerable<ILayoutElement> Descendents(this ILayoutElement element)
        {
            if (element is ILayoutContainer container)
            {
                foreach (var child in container.Children)
                {
                    yield return child;
                    foreach (var grandChild in child.Descendents())
                    {
                        yield return grandChild;
                    }
                }
            }
        }
    }
}
