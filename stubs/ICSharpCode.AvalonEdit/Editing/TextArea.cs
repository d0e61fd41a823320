// Stand-in for AvalonEdit's TextArea (ICSharpCode.AvalonEdit.Editing); not the real library.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>
    /// The editing part of a text editor: a text box showing its document and kept in step with it,
    /// and its caret.
    /// </summary>
    public class TextArea : TextBox
    {
        private bool _syncing;

        internal TextArea(TextDocument document)
        {
            Document = document;
            Caret = new Caret(this);
            AcceptsReturn = true;
            AcceptsTab = true;
            HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
            document.Changed += OnDocumentChanged;
        }

        /// <summary>
        /// Raised after typed text was put into the document.
        /// </summary>
        public event TextCompositionEventHandler TextEntered;

        /// <summary>
        /// The document edited.
        /// </summary>
        public TextDocument Document { get; }

        /// <summary>
        /// The insertion point.
        /// </summary>
        public Caret Caret { get; }

        /// <summary>
        /// The text box puts typed text in (and so into the document), then TextEntered is raised.
        /// </summary>
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);
            if (!IsReadOnly && !string.IsNullOrEmpty(e.Text))
            {
                TextEntered?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Text edited in the box becomes the document's text.
        /// </summary>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            Sync(() => Document.Text = Text);
        }

        /// <summary>
        /// The box's selection passes through the start while it takes the document's text; only where
        /// it ends up is told.
        /// </summary>
        protected override void OnSelectionChanged(RoutedEventArgs e)
        {
            if (!_syncing)
            {
                base.OnSelectionChanged(e);
            }
        }

        /// <summary>
        /// The box shows the document's new text; a change before the caret shifts it, a change over
        /// it puts it after the new text.
        /// </summary>
        private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            if (_syncing)
            {
                return;
            }
            var caret = CaretIndex;
            if (caret >= e.Offset + e.RemovalLength)
            {
                caret += e.InsertionLength - e.RemovalLength;
            }
            else if (caret >= e.Offset)
            {
                caret = e.Offset + e.InsertionLength;
            }
            Sync(() => Text = Document.Text);
            CaretIndex = caret;
        }

        /// <summary>
        /// Runs one side's change on the other, unless that change came from the other side.
        /// </summary>
        private void Sync(Action change)
        {
            if (_syncing)
            {
                return;
            }
            _syncing = true;
            try
            {
                change();
            }
            finally
            {
                _syncing = false;
            }
        }
    }
}
