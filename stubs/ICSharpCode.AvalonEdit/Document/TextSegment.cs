// Stand-in for AvalonEdit's TextSegment (ICSharpCode.AvalonEdit.Document); not the real library.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// A fixed stretch of text, as handed to completion data.
    /// </summary>
    internal sealed class TextSegment : ISegment
    {
        public TextSegment(int offset, int length)
        {
            Offset = offset;
            Length = length;
        }

        public int Offset { get; }

        public int Length { get; }

        public int EndOffset
        {
            get
            {
                return Offset + Length;
            }
        }
    }
}
