// Stand-in for AvalonEdit's ISegment (ICSharpCode.AvalonEdit.Document); not the real library.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// A stretch of a document's text.
    /// </summary>
    public interface ISegment
    {
        /// <summary>
        /// Where the stretch starts.
        /// </summary>
        int Offset { get; }

        /// <summary>
        /// How many characters it has.
        /// </summary>
        int Length { get; }

        /// <summary>
        /// Offset just past its end.
        /// </summary>
        int EndOffset { get; }
    }
}
