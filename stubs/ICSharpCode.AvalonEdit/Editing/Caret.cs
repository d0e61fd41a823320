// Stand-in for AvalonEdit's Caret (ICSharpCode.AvalonEdit.Editing); not the real library.
using System;

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>
    /// The insertion point of a text area: the caret of its text box.
    /// </summary>
    public class Caret
    {
        private readonly TextArea _textArea;

        internal Caret(TextArea textArea)
        {
            _textArea = textArea;
        }

        /// <summary>
        /// Offset of the caret in the document, kept between 0 and the text length.
        /// </summary>
        public int Offset
        {
            get
            {
                return _textArea.CaretIndex;
            }
            set
            {
                _textArea.CaretIndex = Math.Max(0, Math.Min(value, _textArea.Document.TextLength));
            }
        }
    }
}
