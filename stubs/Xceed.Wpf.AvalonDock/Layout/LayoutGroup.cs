// Stand-in for Xceed AvalonDock's LayoutGroup<T> (Xceed.Wpf.AvalonDock.Layout); not the real library.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Markup;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>
    /// A layout node holding a list of nodes of type T; it sets their Parent as they come and go, and
    /// the docking manager showing the layout shows each change.
    /// </summary>
    [ContentProperty(nameof(Children))]
    public abstract class LayoutGroup<T> : LayoutElement, ILayoutContainer where T : LayoutElement
    {
        /// <summary>
        /// Creates an empty group.
        /// </summary>
        protected LayoutGroup()
        {
            Children = new ChildCollection(this);
        }

        /// <summary>
        /// The nodes held. A node added here leaves the container it was in.
        /// </summary>
        public ObservableCollection<T> Children { get; }

        /// <summary>
        /// How many nodes are held.
        /// </summary>
        public int ChildrenCount
        {
            get
            {
                return Children.Count;
            }
        }

        IEnumerable<ILayoutElement> ILayoutContainer.Children
        {
            get
            {
                return Children.Cast<ILayoutElement>();
            }
        }

        internal override void RemoveChild(LayoutElement child)
        {
            if (child is T item)
            {
                Children.Remove(item);
            }
        }

        /// <summary>
        /// List of children that keeps each child's Parent.
        /// </summary>
        private sealed class ChildCollection : ObservableCollection<T>
        {
            private readonly LayoutGroup<T> _owner;

            public ChildCollection(LayoutGroup<T> owner)
            {
                _owner = owner;
            }

            protected override void InsertItem(int index, T item)
            {
                Attach(item);
                base.InsertItem(index, item);
            }

            protected override void SetItem(int index, T item)
            {
                this[index].Parent = null;
                Attach(item);
                base.SetItem(index, item);
            }

            protected override void RemoveItem(int index)
            {
                this[index].Parent = null;
                base.RemoveItem(index);
            }

            protected override void ClearItems()
            {
                foreach (var item in this)
                {
                    item.Parent = null;
                }
                base.ClearItems();
            }

            protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
            {
                base.OnCollectionChanged(e);
                _owner.Root?.Manager?.Show();
            }

            private void Attach(T item)
            {
                if (item.Parent != null && item.Parent != _owner)
                {
                    item.RemoveFromParent();
                }
                item.Parent = _owner;
            }
        }
    }
}
