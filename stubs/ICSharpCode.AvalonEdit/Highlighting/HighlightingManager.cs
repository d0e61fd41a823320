// Stand-in for AvalonEdit's HighlightingManager (ICSharpCode.AvalonEdit.Highlighting); not the real library.
using System.Collections.ObjectModel;
using System.Linq;

namespace ICSharpCode.AvalonEdit.Highlighting
{
    /// <summary>
    /// The known syntax highlightings. The stand-in knows the names of the program's
    /// DbModels.Languages, without colouring rules.
    /// </summary>
    public class HighlightingManager
    {
        private static readonly string[] Names =
        {
            "CSharp", "XmlDoc", "JavaScript", "HTML", "AspXhtml", "Boo", "Coco", "CSS", "C", "Java",
            "Patch", "PowerShell", "PHP", "Python", "TeX", "TSQL", "VB", "XML", "MarkDown"
        };

        private HighlightingManager()
        {
            HighlightingDefinitions = new ReadOnlyCollection<IHighlightingDefinition>(
                Names.Select(n => (IHighlightingDefinition)new HighlightingDefinition(n)).ToList());
        }

        /// <summary>
        /// The one manager.
        /// </summary>
        public static HighlightingManager Instance { get; } = new HighlightingManager();

        /// <summary>
        /// Every known highlighting.
        /// </summary>
        public ReadOnlyCollection<IHighlightingDefinition> HighlightingDefinitions { get; }
    }
}
