// Stand-in for Xceed AvalonDock's LayoutDocument (Xceed.Wpf.AvalonDock.Layout); not the real library.
namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// A document of the layout.
    /// </summary>
    public class LayoutDocument : LayoutContent
    {
    }
}
