// Stand-in for AvalonEdit's CompletionList (ICSharpCode.AvalonEdit.CodeCompletion); not the real library.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    /// <summary>
    /// The list of a completion window; Enter or a double click asks for the selected entry.
    /// </summary>
    public class CompletionList : ListBox
    {
        private readonly ObservableCollection<ICompletionData> _completionData = new ObservableCollection<ICompletionData>();

        internal CompletionList()
        {
            ItemsSource = _completionData;
            DisplayMemberPath = nameof(ICompletionData.Content);
        }

        /// <summary>
        /// Raised when the selected entry is to be inserted.
        /// </summary>
        internal event EventHandler<EventArgs> InsertionRequested;

        /// <summary>
        /// The entries shown.
        /// </summary>
        public IList<ICompletionData> CompletionData
        {
            get
            {
                return _completionData;
            }
        }

        /// <summary>
        /// Enter or Tab asks for the selected entry.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                e.Handled = true;
                InsertionRequested?.Invoke(this, e);
            }
        }

        /// <summary>
        /// A double click asks for the selected entry.
        /// </summary>
        protected override void OnMouseDoubleClick(MouseButtonEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            InsertionRequested?.Invoke(this, e);
        }
    }
}
