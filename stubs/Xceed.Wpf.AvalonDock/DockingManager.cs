// Stand-in for Xceed AvalonDock's DockingManager (Xceed.Wpf.AvalonDock); not the real library.
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using Xceed.Wpf.AvalonDock.Layout;

namespace Xceed.Wpf.AvalonDock
{
    /// <summary>
    /// Shows the dock layout of a window as its child, so the contents sit in the window's tree: a panel
    /// is a grid with a column per child, a pane a tab control with a tab per content (header Title, with a
    /// close button for a document; body Content), a hidden pane is left out. The tree is built again when
    /// the layout changes.
    /// </summary>
    [ContentProperty(nameof(Layout))]
    public class DockingManager : Decorator
    {
        private readonly Dictionary<LayoutContent, TabItem> _tabs = new Dictionary<LayoutContent, TabItem>();
        private LayoutRoot _layout;

        /// <summary>
        /// Starts with an empty layout: one panel holding one document pane.
        /// </summary>
        public DockingManager()
        {
            Layout = new LayoutRoot();
        }

        /// <summary>
        /// The layout tree; setting it makes this manager the layout's Manager and shows it.
        /// </summary>
        public LayoutRoot Layout
        {
            get
            {
                return _layout;
            }
            set
            {
                if (_layout != null && _layout.Manager == this)
                {
                    _layout.Manager = null;
                }
                _layout = value;
                if (_layout != null)
                {
                    _layout.Manager = this;
                }
                Show();
            }
        }

        /// <summary>
        /// Builds the shown tree again; the contents leave their old tabs first.
        /// </summary>
        internal void Show()
        {
            foreach (var tab in _tabs.Values)
            {
                tab.Content = null;
            }
            _tabs.Clear();
            Child = Build(_layout?.RootPanel);
        }

        /// <summary>
        /// Makes the content's tab the selected one of its pane.
        /// </summary>
        internal void Select(LayoutContent content)
        {
            if (_tabs.TryGetValue(content, out var tab))
            {
                tab.IsSelected = true;
            }
        }

        private UIElement Build(LayoutElement element)
        {
            switch (element)
            {
                case LayoutPanel panel:
                    var grid = new Grid();
                    foreach (var child in panel.Children.Select(Build).Where(c => c != null))
                    {
                        Grid.SetColumn(child, grid.ColumnDefinitions.Count);
                        grid.ColumnDefinitions.Add(new ColumnDefinition());
                        grid.Children.Add(child);
                    }
                    return grid;
                case LayoutAnchorablePane anchorablePane when anchorablePane.IsHidden:
                    return null;
                case LayoutGroup<LayoutContent> pane:
                    var tabs = new TabControl();
                    tabs.SelectionChanged += OnSelectionChanged;
                    tabs.GotKeyboardFocus += OnGotKeyboardFocus;
                    foreach (var content in pane.Children)
                    {
                        _tabs[content] = new TabItem { Header = Header(content), Content = content.Content, Tag = content, IsSelected = content.IsSelected };
                        tabs.Items.Add(_tabs[content]);
                    }
                    return tabs;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A tab's header: the title, and for a document a button that closes it.
        /// </summary>
        private static object Header(LayoutContent content)
        {
            if (!(content is LayoutDocument))
            {
                return content.Title;
            }
            var close = new Button { Content = "×", Margin = new Thickness(6, 0, 0, 0), Padding = new Thickness(3, 0, 3, 0) };
            close.Click += (sender, e) => content.Close();
            var header = new StackPanel { Orientation = Orientation.Horizontal };
            header.Children.Add(new TextBlock { Text = content.Title });
            header.Children.Add(close);
            return header;
        }

        /// <summary>
        /// The pane's selected tab is its selected content.
        /// </summary>
        private static void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var tabs = (TabControl)sender;
            if (e.OriginalSource == tabs)
            {
                foreach (TabItem tab in tabs.Items)
                {
                    ((LayoutContent)tab.Tag).IsSelected = tab == tabs.SelectedItem;
                }
            }
        }

        /// <summary>
        /// Focus in a pane makes its selected content the active one.
        /// </summary>
        private static void OnGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (((TabControl)sender).SelectedItem is TabItem tab)
            {
                ((LayoutContent)tab.Tag).IsActive = true;
            }
        }
    }
}
