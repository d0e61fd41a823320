// Stand-in for the editor's IHighlightingDefinition (CSharp.WpfEdit.Highlighting, AvalonEdit's layout); not the real library.
namespace CSharp.WpfEdit.Highlighting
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
