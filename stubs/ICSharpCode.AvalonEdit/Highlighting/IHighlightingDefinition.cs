// Stand-in for AvalonEdit's IHighlightingDefinition (ICSharpCode.AvalonEdit.Highlighting); not the real library.
namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>
    /// A syntax highlighting, known by its name.
    /// </summary>
    public interface IHighlightingDefinition
    {
        /// <summary>
        /// Name of the highlighting, e.g. "CSharp".
        /// </summary>
        string Name { get; }
    }
}
