// Stand-in for Xceed AvalonDock's LayoutPanel (Xceed.Wpf.AvalonDock.Layout); not the real library.
namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// Lays out panes and other panels side by side.
    /// </summary>
    public class LayoutPanel : LayoutGroup<LayoutElement>
    {
    }
}
