// Stand-in for the editor's highlighting definitions (CSharp.WpfEdit.Highlighting, AvalonEdit's layout); not the real library.
namespace CSharp.WpfEdit.Highlighting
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
