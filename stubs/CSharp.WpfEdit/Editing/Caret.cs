// Stand-in for the editor's Caret (CSharp.WpfEdit.Editing, AvalonEdit's layout); not the real library.
using System;
using CSharp.WpfEdit.Document;

namespace CSharp.WpfEdit.Editing
{
    /// <summary>
    /// The insertion point of a text area; it moves with the text when the document changes.
    /// </summary>
    public class Caret
    {
        private readonly TextDocument _document;
        private int _offset;

        internal Caret(TextDocument document)
        {
            _document = document;
            _document.Changed += OnDocumentChanged;
        }

        /// <summary>
        /// Offset of the caret in the document, kept between 0 and the text length.
        /// </summary>
        public int Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                _offset = Math.Max(0, Math.Min(value, _document.TextLength));
            }
        }

        /// <summary>
        /// A change before the caret shifts it; a change over it puts it after the new text.
        /// </summary>
        private void OnDocumentChanged(object sender, DocumentChangeEventArgs e)
        {
            if (_offset < e.Offset)
            {
                return;
            }
            if (_offset >= e.Offset + e.RemovalLength)
            {
                _offset += e.InsertionLength - e.RemovalLength;
            }
            else
            {
                _offset = e.Offset + e.InsertionLength;
            }
        }
    }
}
