// Stand-in for AvalonEdit's DocumentChangeEventArgs (ICSharpCode.AvalonEdit.Document); not the real library.
using System;

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// One change of a document: at Offset, RemovalLength characters became InsertionLength characters.
    /// </summary>
    internal sealed class DocumentChangeEventArgs : EventArgs
    {
        public DocumentChangeEventArgs(int offset, int removalLength, int insertionLength)
        {
            Offset = offset;
            RemovalLength = removalLength;
            InsertionLength = insertionLength;
        }

        public int Offset { get; }

        public int RemovalLength { get; }

        public int InsertionLength { get; }
    }
}
