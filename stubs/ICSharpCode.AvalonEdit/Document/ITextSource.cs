// Stand-in for AvalonEdit's ITextSource (ICSharpCode.AvalonEdit.Document); not the real library.
namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// Read access to a text.
    /// </summary>
    public interface ITextSource
    {
        /// <summary>
        /// The whole text.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Length of the text.
        /// </summary>
        int TextLength { get; }

        /// <summary>
        /// The text of length characters from offset.
        /// </summary>
        string GetText(int offset, int length);
    }
}
