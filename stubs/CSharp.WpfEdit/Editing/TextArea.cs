// Stand-in for the editor's TextArea (CSharp.WpfEdit.Editing, AvalonEdit's layout); not the real library.
using System.Windows.Controls;
using System.Windows.Input;
using CSharp.WpfEdit.Document;

namespace CSharp.WpfEdit.Editing
{
    /// <summary>
    /// The editing part of a text editor: its document and caret.
    /// </summary>
    public class TextArea : Control
    {
        internal TextArea(TextDocument document)
        {
            Document = document;
            Caret = new Caret(document);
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

        internal void RaiseTextEntered(TextCompositionEventArgs e)
        {
            TextEntered?.Invoke(this, e);
        }
    }
}
