// Stand-in for Xceed AvalonDock's LayoutDocumentPane (Xceed.Wpf.AvalonDock.Layout); not the real library.
namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// A pane of documents shown as tabs.
    /// </summary>
    public class LayoutDocumentPane : LayoutGroup<LayoutContent>
    {
    }
}
