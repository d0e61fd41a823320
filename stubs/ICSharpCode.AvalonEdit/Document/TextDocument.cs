// Stand-in for AvalonEdit's TextDocument (ICSharpCode.AvalonEdit.Document); not the real library.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// The text an editor shows, with offset-based reading and editing.
    /// </summary>
    public class TextDocument : ITextSource
    {
        private string _text = string.Empty;

        /// <summary>
        /// Raised after each change, for the caret and the editor.
        /// </summary>
        internal event EventHandler<DocumentChangeEventArgs> Changed;

        /// <summary>
        /// The whole text; setting it replaces all of it.
        /// </summary>
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                Change(0, _text.Length, value ?? string.Empty);
            }
        }

        /// <summary>
        /// Length of the text.
        /// </summary>
        public int TextLength
        {
            get
            {
                return _text.Length;
            }
        }

        /// <summary>
        /// The text of length characters from offset.
        /// </summary>
        public string GetText(int offset, int length)
        {
            CheckRange(offset, length);
            return _text.Substring(offset, length);
        }

        /// <summary>
        /// Inserts text at offset.
        /// </summary>
        public void Insert(int offset, string text)
        {
            Change(offset, 0, text ?? string.Empty);
        }

        /// <summary>
        /// Removes length characters from offset.
        /// </summary>
        public void Remove(int offset, int length)
        {
            Change(offset, length, string.Empty);
        }

        /// <summary>
        /// Replaces the segment's characters with text.
        /// </summary>
        public void Replace(ISegment segment, string text)
        {
            if (segment == null)
            {
                throw new ArgumentNullException(nameof(segment));
            }
            Change(segment.Offset, segment.Length, text ?? string.Empty);
        }

        private void Change(int offset, int removalLength, string insertion)
        {
            CheckRange(offset, removalLength);
            _text = _text.Substring(0, offset) + insertion + _text.Substring(offset + removalLength);
            Changed?.Invoke(this, new DocumentChangeEventArgs(offset, removalLength, insertion.Length));
        }

        private void CheckRange(int offset, int length)
        {
            if (offset < 0 || offset > _text.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(offset), offset, "0 <= offset <= " + _text.Length);
            }
            if (length < 0 || offset + length > _text.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(length), length, "0 <= length, offset + length <= " + _text.Length);
            }
        }
    }
}
