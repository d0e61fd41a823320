// Stand-in for Xceed AvalonDock's LayoutAnchorable (Xceed.Wpf.AvalonDock.Layout); not the real library.
namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// A tool content of an anchorable pane.
    /// </summary>
    public class LayoutAnchorable : LayoutContent
    {
    }
}
