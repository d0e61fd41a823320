// Stand-in for AvalonEdit's highlighting definitions (ICSharpCode.AvalonEdit.Highlighting); not the real library.
namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>
    /// A named highlighting with no colouring rules.
    /// </summary>
    internal sealed class HighlightingDefinition : IHighlightingDefinition
    {
        public HighlightingDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
