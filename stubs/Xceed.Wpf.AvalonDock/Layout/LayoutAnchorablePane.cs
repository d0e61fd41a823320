// Stand-in for Xceed AvalonDock's LayoutAnchorablePane (Xceed.Wpf.AvalonDock.Layout); not the real library.
namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// A pane of tool contents that can be docked or hidden.
    /// </summary>
    public class LayoutAnchorablePane : LayoutGroup<LayoutContent>
    {
        /// <summary>
        /// Whether Hide was called.
        /// </summary>
        public bool IsHidden { get; private set; }

        /// <summary>
        /// Hides the pane; it stays in the layout, marked IsHidden, and is no longer shown.
        /// </summary>
        public void Hide()
        {
            IsHidden = true;
            Root?.Manager?.Show();
        }
    }
}
