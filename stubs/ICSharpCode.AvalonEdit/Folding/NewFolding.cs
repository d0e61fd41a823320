// Stand-in for AvalonEdit's NewFolding (ICSharpCode.AvalonEdit.Folding); not the real library.
using System;

namespace ICSharpCode.AvalonEdit.Folding
{
    /// <summary>
    /// A foldable stretch of text, as made by a folding strategy.
    /// </summary>
    public class NewFolding
    {
        /// <summary>
        /// A folding from start to end (end not included).
        /// </summary>
        public NewFolding(int start, int end)
        {
            if (end < start)
            {
                throw new ArgumentException("end must not be before start");
            }
            StartOffset = start;
            EndOffset = end;
        }

        /// <summary>
        /// Where the folding starts.
        /// </summary>
        public int StartOffset { get; }

        /// <summary>
        /// Offset just past its end.
        /// </summary>
        public int EndOffset { get; }
    }
}
